/*
 * Blocks input on the child cards' BoxCollider2D components while paused. Pause records each
 * collider's enabled flag and then disables it. Update disables them again every frame, which
 * overrides anything that turns them back on. UnPause restores the flags by index, so Pause must
 * run before it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CardPause : MonoBehaviour
{
    private List<BoxCollider2D> cardsCollider;
    
    private List<bool> oldEnable;

    private bool pause;

    private void Awake()
    {
        cardsCollider = GetComponentsInChildren<BoxCollider2D>().ToList();
    }

    public void Pause()
    {
        pause = true;
        oldEnable = new List<bool>();
        for (var i = 0; i < cardsCollider.Count; i++)
        {
            oldEnable.Add(cardsCollider[i].enabled);
            cardsCollider[i].enabled = false;
        }
    }

    private void Update()
    {
        if (pause)
        {
            for (var i = 0; i < cardsCollider.Count; i++)
            {
                cardsCollider[i].enabled = false;
            }
        }
    }

    public void UnPause()
    {
        pause = false;
        for (var i = 0; i < cardsCollider.Count; i++)
        {
            cardsCollider[i].enabled = oldEnable[i];
        }
    }
}
