/*
 * Lights a notification circle on a deck button each frame while any hero card in the deck window
 * can be upgraded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ButtonNotification : MonoBehaviour
{
    #region Fields

    public DeckWindowController deckController;
    
    private Image _circle;
    private List<CardDeckController> cardsInDeck;
    private PlayerState playerState;
    #endregion

    #region MonoBehaviourCallbacks
    
    private void Awake()
    {
        _circle = transform.Find("Circle").GetComponent<Image>();
    }
    
    private void Update()
    {
        // An empty heroesCard list makes Any return false, hiding the circle.
        _circle.gameObject.SetActive(deckController.heroesCard.Any(x => x.CanBeUpdated));
    }

    #endregion
}
