/*
 * Keeps the HeroCard children of this object in a fixed sibling order: owned cards first, then
 * unowned cards that can be played, then unowned cards that cannot, each group sorted by
 * LevelToUnlock. SetChildrens does the first sort and snapshots every card's HaveCard flag. Only
 * after that does Update compare the live flags with the snapshot each frame and sort again when
 * any differ.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CardOrder : MonoBehaviour
{
    List<bool> comparerList;
    List<Transform> childrens;

    /// <summary>
    /// Stays false until SetChildrens has run, so Update never reads childrens, comparerList or
    /// myTransform before they are set.
    /// </summary>
    bool set;

    RectTransform myTransform;

    public void SetChildrens()
    {
        childrens = new List<Transform>();

        myTransform = GetComponent<RectTransform>();

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<HeroCard>() != null)
            {
                childrens.Add(transform.GetChild(i));
            }
        }



        var heroCards = (from x in childrens select x.GetComponent<HeroCard>()).ToList();

        // orderby is a stable sort, so cards with the same LevelToUnlock keep their current
        // sibling order. For example, owned cards at levels 3 and 1 and a playable card at level 0
        // end up in the order level 1, level 3, level 0.
        var ownedCards = (from x in (from card in heroCards where card.HaveCard == true orderby card.LevelToUnlock select card) select x.transform).ToList();
        var playableCards = (from x in (from card in heroCards where card.HaveCard == false && card.CanPlayThisCard == true orderby card.LevelToUnlock select card) select x.transform).ToList();
        var unplayableCards = (from x in (from card in heroCards where card.HaveCard == false && card.CanPlayThisCard == false orderby card.LevelToUnlock select card) select x.transform).ToList();

        
        // Detaching every card and attaching them again in group order appends each one as the
        // last child, and that is what sets the new order. Children without a HeroCard keep their
        // places ahead of the cards.
        foreach (var child in childrens)
        {
            child.parent = null;
        }

        foreach (var child in ownedCards)
        {
            child.transform.parent = myTransform;
        }
        foreach (var child in playableCards)
        {
            child.transform.parent = myTransform;
        }
        foreach (var child in unplayableCards)
        {
            child.transform.parent = myTransform;
        }



        // Rebuilt from the new child order so that each comparerList index matches the sorted card
        // at the same position.
        childrens = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<HeroCard>() != null)
            {
                childrens.Add(transform.GetChild(i));
            }
        }
        comparerList = (from c in childrens select c.GetComponent<HeroCard>().HaveCard).ToList();
        set = true;
    }

    void Update()
    {
        
        if (set)
        {
            bool ready = true;

            List<bool> newOrder = (from c in childrens select c.GetComponent<HeroCard>().HaveCard).ToList();
            // Only HaveCard changes start a new sort. A change to CanPlayThisCard or LevelToUnlock
            // alone leaves the order as it is. Cards added as children later are not in childrens
            // and are not checked.
            for (int i = 0; i < comparerList.Count; i++)
            {
                ready = ready && comparerList[i] == newOrder[i];
            }

            if (!ready)
            {
                var heroCards = (from x in childrens select x.GetComponent<HeroCard>()).ToList();

                var ownedCards = (from x in (from card in heroCards where card.HaveCard == true orderby card.LevelToUnlock select card) select x.transform).ToList();
                var playableCards = (from x in (from card in heroCards where card.HaveCard == false && card.CanPlayThisCard == true orderby card.LevelToUnlock select card) select x.transform).ToList();
                var unplayableCards = (from x in (from card in heroCards where card.HaveCard == false && card.CanPlayThisCard == false orderby card.LevelToUnlock select card) select x.transform).ToList();


                foreach (var child in childrens)
                {
                    child.parent = null;
                }
                foreach (var child in ownedCards)
                {
                    child.transform.parent = myTransform;
                }
                foreach (var child in playableCards)
                {
                    child.transform.parent = myTransform;
                }
                foreach (var child in unplayableCards)
                {
                    child.transform.parent = myTransform;
                }


                childrens = new List<Transform>();
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).GetComponent<HeroCard>() != null)
                    {
                        childrens.Add(transform.GetChild(i));
                    }
                }

                comparerList = (from c in childrens select c.GetComponent<HeroCard>().HaveCard).ToList();
            }
        }
    }
}
