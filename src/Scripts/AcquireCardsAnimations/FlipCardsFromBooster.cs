/*
 * Lays out a booster's cards for flipping. Start indexes each position container's children by
 * child count, and StartToWork instantiates that many card prefabs at those positions, each wired
 * to report back through CardFlipped. Update watches the remaining-flip counter to show the
 * continue button and keep the battle button hidden, and OffFlipCards destroys the cards and
 * restores the UI. On the Halloween map the object also hides and restores extra objects on enable
 * and disable, and when isOpen is set it waits for the booster to be ready before triggering its
 * first click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;

public class FlipCardsFromBooster : MonoBehaviour
{
    public ProgressMapManager.ProgresMapSelectorType selectMapType;

    public int minCardDrop = 1;
    public int maxCardDrop = 4;

    public List<GameObject> positionsContainer;
    /// <summary>
    /// Maps a card count to the child transforms of the first container that has that many
    /// children; a later container with the same count is ignored.
    /// </summary>
    Dictionary<int, List<Transform>> positionHelper;

    int count;

    public GameObject swipeObject;
    public GameObject battleButton;
    public GameObject continueButton;
    public List<GameObject> thingsToActive;

    public GameObject redCard;
    public GameObject purpleCard;

    //Halloween Booster
    public GameObject halloweenContainer;
    public List<Button> halloweenEnvelopes;
    public List<GameObject> thingsToDeactivate;
    public List<GameObject> thingsToActiveOnDisable;
    public Button continueHalloweenButton;

    public bool isOpen;
    public BoosterV2 booster;




    private List<GameObject> cardsToUse;
    public float camvasScale;
    /// <summary>
    /// Decremented by each FlipCard through CardFlipped; reaching zero while working shows the
    /// continue button.
    /// </summary>
    int cardsLeftToFlick;
    bool working;


    private void OnEnable()
    {
        if (selectMapType != ProgressMapManager.ProgresMapSelectorType.HalloweenMap) return;

        for (int i = 0; i < thingsToDeactivate.Count; i++)
            thingsToDeactivate[i].SetActive(false);

        if (isOpen)
            StartCoroutine(WaitToOpenPanel());
    }

    IEnumerator WaitToOpenPanel()
    {
        // Polls every frame until the booster reports ready, then marks the opening as a reward
        // before simulating the first click.
        yield return new WaitUntil(() => booster.isReady);
        booster.reward = true;
        booster.FirstClick();
    }


    private void OnDisable()
    {
        if (selectMapType != ProgressMapManager.ProgresMapSelectorType.HalloweenMap) return;

        for (int i = 0; i < thingsToActiveOnDisable.Count; i++)
            thingsToActiveOnDisable[i].SetActive(true);

        // When more than one object was restored, the thingsToDeactivate list is left hidden.
        if (thingsToActiveOnDisable.Count > 1)
            return;

        for (int i = 0; i < thingsToDeactivate.Count; i++)
            thingsToDeactivate[i].SetActive(true);
    }

    void Start()
    {



        positionHelper = new Dictionary<int, List<Transform>>();

        foreach (var containers in positionsContainer)
        {
            var childCount = containers.transform.childCount;

            if (!positionHelper.ContainsKey(childCount))
            {
                var cont = new List<Transform>();
                for (int i = 0; i < childCount; i++)
                    cont.Add(containers.transform.GetChild(i));

                positionHelper[childCount] = cont;
            }
        }
    }

    public void CardFlipped()
    {
        cardsLeftToFlick--;

    }

    /// <summary>
    /// cantCards must equal the child count of some container in positionsContainer, or the
    /// dictionary lookup throws KeyNotFoundException. When logged in, the drop range is overwritten
    /// from title data: paid uses the premium pair, systemTime the timer pair, and any other method
    /// the ads pair.
    /// </summary>
    public void StartToWork(int cantCards, BoosterV2.ObtantionMethod method)
    {
        if (Backend.Instance.isLoggedIn)
        {
            if (method == BoosterV2.ObtantionMethod.paid)
            {
                minCardDrop = PlayFabLogin.Instance.globalTitleData.PremiumMinCards;
                maxCardDrop = PlayFabLogin.Instance.globalTitleData.PremiumMaxCards;
            }

            else if (method == BoosterV2.ObtantionMethod.systemTime)
            {
                minCardDrop = PlayFabLogin.Instance.globalTitleData.TimerMinCards;
                maxCardDrop = PlayFabLogin.Instance.globalTitleData.TimerMaxCards;
            }

            else
            {
                minCardDrop = PlayFabLogin.Instance.globalTitleData.AdsMinCards;
                maxCardDrop = PlayFabLogin.Instance.globalTitleData.AdsMaxCards;
            }
        }

        working = true;
        cardsToUse = new List<GameObject>();
        cardsLeftToFlick = cantCards;
        var listPositions = positionHelper[cantCards];
        var hmGemCards = 2;

        for (int i = 0; i < cantCards; i++)
        {
            GameObject createdCard;

            // Integer Random.Range excludes its upper bound, so the roll is 0 to 100 and only 0 to
            // 7 (8 chances in 101) gives a gem card, capped at two per booster; for example, four
            // cards never yield more than two purple ones.
            if (UnityEngine.Random.Range(0, 101) < 8 && hmGemCards > 0)
            {
                createdCard = Instantiate(purpleCard);
                createdCard.GetComponent<FlipCard>().GemCard();
                hmGemCards--;
            }
            else
            {
                createdCard = Instantiate(redCard);
            }

            createdCard.GetComponent<FlipCard>().flipCardsFromBooster = this;
            cardsToUse.Add(createdCard);
            // The card is parented first and then placed at the slot's world position; its prefab
            // scale is multiplied by camvasScale.
            createdCard.transform.parent = transform;
            createdCard.transform.position = listPositions[i].position;
            createdCard.transform.localScale *= camvasScale;
        }
    }




    private void Update()
    {
        // Checked every frame, so the continue button stays shown until OffFlipCards clears
        // working.
        if (cardsLeftToFlick == 0 && working)
        {
            continueButton.SetActive(true);
        }
        // The battle button is also kept hidden while the swipe object is active, even after all
        // cards are flipped.
        if (cardsLeftToFlick > 0 || ((swipeObject != null) && swipeObject.activeSelf))
        {
            if (battleButton != null)
            {
                battleButton.SetActive(false);
            }
        }
    }

    public void OffFlipCards()
    {
        // Clearing working first stops Update from showing the continue button again.
        working = false;
        CardsOff();
        continueButton.SetActive(false);
        if (battleButton != null)
        {
            battleButton.SetActive(true);
        }
    }

    void CardsOff()
    {
        // cardsToUse is null until the first StartToWork, hence the guard.
        if (cardsToUse != null)
            foreach (var cards in cardsToUse)
            {
                Destroy(cards);
            }

        if (thingsToActive != null)
            foreach (var toActive in thingsToActive)
            {
                toActive.SetActive(true);
            }
    }
}
