/*
 * Keeps the player's deck as a list of card types, loads it from the backend once login settles,
 * and builds ParserDeck entries from it. One live instance is exposed through Instance and
 * survives scene loads. Load replaces playerDeck and trims defaultDeck to the types in cardList,
 * and both the PlayerDeck getter and GetDeck fall back to defaultDeck's types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DeckConfigurer : MonoBehaviour
{
    private static DeckConfigurer instance;
    public List<ParserDeck> cardList;

    private List<PlayerState.PlayerInventory.Card.AllCards> playerDeck;

    public List<ParserDeck> defaultDeck;
    public bool played = true;

    public static DeckConfigurer Instance
    {
        get { return instance; }
    }

    public List<PlayerState.PlayerInventory.Card.AllCards> PlayerDeck
    {
        get
        {
            // An empty deck is replaced by the default types, and that list is kept for later
            // reads.
            if (playerDeck.Count == 0)
            {
                playerDeck = defaultDeck
                    .Select(a => a.type)
                    .ToList();
                return playerDeck;
            }
            else
            {
                return playerDeck;
            }
        }
        set { playerDeck = value; }
    }

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
        StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        // Waits for a completed login with the restore check clear, a failed login, or a currency
        // reset.
        yield return new WaitUntil(()
            => (Backend.Instance.isLoggedIn && !BackendChecker.Instance.checkRestorePFTOPP) || Backend.Instance.logginFailed ||
               PlayFabLogin.Instance.resetCurrency);
        playerDeck = Backend.Instance.LoadLastDeck();
        // Drops none and gems entries from the saved deck and keeps the rest in their order.
        playerDeck = playerDeck
            .Aggregate(new List<PlayerState.PlayerInventory.Card.AllCards>(), (acu, curr) =>
            {
                switch (curr)
                {
                    case PlayerState.PlayerInventory.Card.AllCards.none:
                    case PlayerState.PlayerInventory.Card.AllCards.gems:
                        break;
                    default:
                        acu.Add(curr);
                        break;
                }

                return acu;
            });
        // Keeps default entries whose type is in cardList and stamps each with its index in the
        // untrimmed list, because defaultDeck is reassigned only after Aggregate ends.
        defaultDeck = defaultDeck.Aggregate(new List<ParserDeck>(),
            (acu, curr) =>
            {
                foreach (ParserDeck parserDeck in cardList.Where(parserDeck => curr.type == parserDeck.type))
                {
                    curr.order = defaultDeck.IndexOf(curr);
                    acu.Add(curr);
                }

                return acu;
            });
    }


    public float GetMyDuration(PlayerState.PlayerInventory.Card.AllCards mytype)
    {
        return cardList.FirstOrDefault(a => a.type == mytype).durationInSeconds;
    }

    public List<ParserDeck> GetDeck()
    {
        // A deck with fewer than five cards is discarded and replaced by the default types.
        if (playerDeck.Count < 5)
            playerDeck = defaultDeck
                .Select(a => a.type)
                .ToList();

        playerDeck = playerDeck
            .Aggregate(new List<PlayerState.PlayerInventory.Card.AllCards>(), (acu, curr) =>
            {
                // A none slot is replaced only when cardList holds an owned type that is neither
                // in the deck nor already placed; otherwise it stays none.
                if (curr == PlayerState.PlayerInventory.Card.AllCards.none && cardList.Any(card => !playerDeck.Contains(card.type) && PlayerState.Instance.inventory.HaveThisCard(card.type) && !acu.Contains(card.type)))
                {
                    var random = cardList[UnityEngine.Random.Range(0, cardList.Count)].type;
                    while (playerDeck.Contains(random) ||!PlayerState.Instance.inventory.HaveThisCard(random) || acu.Contains(random))
                    {
                        random = cardList[UnityEngine.Random.Range(0, cardList.Count)].type;
                    }
                    curr = random;
                }

                acu.Add(curr);
                return acu;
            });
        // The result follows cardList order, not deck order, and order carries the deck position.
        // For example, deck [B, A] with cardList [A, B, C] gives A with order 1, then B with order
        // 0.
        return cardList
            .Aggregate(new List<ParserDeck>(), (acu, curr) =>
            {
                foreach (PlayerState.PlayerInventory.Card.AllCards card in playerDeck)
                {
                    if (curr.type == card)
                    {
                        curr.order = playerDeck.IndexOf(card);
                        acu.Add(curr);
                    }
                }

                return acu;
            });
    }

    public void Save()
    {
        Backend.Instance.SaveDeck(playerDeck);
    }
}

[Serializable]
public class ParserDeck
{
    public PlayerState.PlayerInventory.Card.AllCards type;
    public string name;
    public Sprite card;
    public float durationInSeconds;
    [HideInInspector] public int order;
}
