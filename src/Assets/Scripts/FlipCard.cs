/*
 * Plays a card flip and, halfway through the spin animation, swaps in the revealed card and grants
 * its reward. The reward is a random 1 or 2 gems when GemCard was called, and otherwise a random
 * number of copies of a card the player may receive. Flip starts two coroutines timed from the
 * clip's length: ChangeSprite runs at the midpoint, and FlipNotification runs at the end.
 * FlipNotification tells flipCardsFromBooster that the card has flipped and shows the drop count
 * and the card name. The fliping flag limits each enable to a single flip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;
using PlayFab.ClientModels;

public class FlipCard : MonoBehaviour
{
    Animator animator;
    public AnimationClip clip;
    public GameObject TextPrefab;
    public RectTransform posToInstanciate;
    public float canvasScale;
    public List<PlayerState.PlayerInventory.Card.AllCards> lockedOnes;
    public FlipCardsFromBooster flipCardsFromBooster;
    public Text cardNameText;
    /// <summary>
    /// Reset in OnEnable so that a reused card can flip again.
    /// </summary>
    bool fliping;
    int cardDrop;

    bool gemCard;

    void Start()
    {
        animator = GetComponent<Animator>();
        TextPrefab.gameObject.SetActive(false);
        cardNameText.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        TextPrefab.gameObject.SetActive(false);
        cardNameText.gameObject.SetActive(false);
        fliping = false;
    }

    public void GemCard()
    {
        gemCard = true;
    }

    public void Flip()
    {
        if (!fliping)
        {
            animator.SetBool("Spin", true);
            StartCoroutine(ChangeSprite());
            StartCoroutine(FlipNotification());
            fliping = true;
        }
    }

    IEnumerator ChangeSprite()
    {

        yield return new WaitForSeconds(clip.length / 2);
        var myInventory = PlayerState.Instance.inventory;
        GetComponent<SpriteRenderer>().flipX = true;

        if (gemCard == true)
        {
            var gemCard = myInventory.allCards.FirstOrDefault(a => a.myCard == PlayerState.PlayerInventory.Card.AllCards.gems);
            GetComponent<SpriteRenderer>().sprite = gemCard.image;
            // Integer Random.Range excludes its upper bound, so this gives 1 or 2.
            cardDrop = UnityEngine.Random.Range(1, 3);
            PlayerState.Instance.BuyGems(cardDrop);
        }
        else
        {
            var randomCard = myInventory.allCards[UnityEngine.Random.Range(0, myInventory.allCards.Count)];
            // Redraws until the card is unlocked by the current map progress and is not in
            // lockedOnes. At least one card must meet both conditions, or the loop does not end.
            do
            {
                randomCard = myInventory.allCards[UnityEngine.Random.Range(0, myInventory.allCards.Count)];
            }
            while (randomCard.unlockedInLevel > InfoContainer.currentLevelsUnlockedProgressMap || lockedOnes.Contains(randomCard.myCard));

            if (randomCard.myCard.ToString() != "gems")
                cardNameText.text = DFTGames.Localization.LocalizeBase.GetLocalizedString(randomCard.myCard.ToString());
            else
                cardNameText.text = "";

            while (lockedOnes.Contains(randomCard.myCard))
                randomCard = myInventory.allCards[UnityEngine.Random.Range(0, myInventory.allCards.Count)];
            GetComponent<SpriteRenderer>().sprite = randomCard.image;
            // The +1 makes maxCardDrop inclusive: with a min of 2 and a max of 4, the drop is 2, 3
            // or 4.
            cardDrop = UnityEngine.Random.Range(flipCardsFromBooster.minCardDrop, flipCardsFromBooster.maxCardDrop + 1);
            myInventory.AddCards(cardDrop, randomCard.myCard);
        }
    }

    public PlayerState.PlayerInventory.Card GetRandomCard()
    {
        var myInventory = PlayerState.Instance.inventory;
        return myInventory.allCards[UnityEngine.Random.Range(0, myInventory.allCards.Count)];
    }

    IEnumerator FlipNotification()
    {
        yield return new WaitForSeconds(clip.length);
        flipCardsFromBooster.CardFlipped();
        TextPrefab.gameObject.SetActive(true);
        // cardDrop was set by ChangeSprite, which finished half a clip earlier.
        TextPrefab.GetComponentInChildren<Text>().text = "X" + cardDrop.ToString();
        cardNameText.gameObject.SetActive(true);
    }
}
