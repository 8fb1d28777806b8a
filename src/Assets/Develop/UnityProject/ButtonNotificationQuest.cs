/*
 * Shows a notification circle on a quest button, rechecked each frame, while any of three booster
 * actions is available.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonNotificationQuest : MonoBehaviour
{
    #region Fields

    public BoosterV2 booster;
    public RewardedVideoEnvelope booster3;
    public BoosterV2 booster2;
    
    
    private Image _circle;
    private List<CardDeckController> cardsInDeck;
    private PlayerState playerState;
    #endregion

    #region MonoBehaviourCallbacks
    
    private void Awake()
    {
        _circle = transform.Find("Circle").GetComponent<Image>();
        // Needs a GameObject tagged GlobalManager with a PlayerState component when Awake runs.
        playerState = GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<PlayerState>();
    }
    
    private void Update()
    {
        // Gems must strictly exceed the booster cost; an equal amount keeps the circle hidden
        // unless another condition holds.
        _circle.gameObject.SetActive(booster3.allowToInteract || playerState.GetGems() > booster.cost || booster2.activateBoost);
    }

    #endregion
}
