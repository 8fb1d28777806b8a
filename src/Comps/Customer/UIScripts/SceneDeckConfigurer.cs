using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Clase encargada de recibir componentes tanto en back como en move y sprites de cartas para asignar a la deck de blackjack
/// </summary>
public class SceneDeckConfigurer : MonoBehaviour {

    [Serializable]
    public class ImageAndName
    {
        public Image stayImageComponent;
        public Image moveImageComponent;
        public DragHero cardName;
    }

    public List<ImageAndName> cardsComponents;

    void Awake () {
        //obtener cartas que entran por partida y asignarlas a la deck
        List<ParserDeck> deck = DeckConfigurer.Instance.GetDeck();

        DeckConfigurer.Instance.played = true;

        for (int i = 0; i < cardsComponents.Count; i++) {
            cardsComponents[i].cardName.defender = (PlayerState.PlayerInventory.Card.AllCards)Enum.Parse(typeof(PlayerState.PlayerInventory.Card.AllCards), deck.FirstOrDefault(a => a.order == i).name);
            cardsComponents[i].moveImageComponent.sprite = cardsComponents[i].stayImageComponent.sprite = deck.FirstOrDefault(a => a.order == i).card;
        }
	}
}
