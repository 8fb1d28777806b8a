/*
 * Shows a one-time time tutorial alert on the first level of the progress map, pausing the Chronos
 * global clocks and disabling card colliders while it is open. Deactivate undoes both and takes
 * the clock speed from the fast-forward button.
 */
using System.Collections.Generic;
using System.Linq;
using Chronos;
using UnityEngine;

public class AlertController : MonoBehaviour
{
    #region Fields
    public GameObject panelAlert;
    public GameObject clockContainer;
    public FastForwardBtnController fastFowardBtn;
    
    [Header("[CardsToDeactivate]")]
    public BoxCollider2D[] cardsCollider = null;

    private bool _allowAlert;
    private bool _alertAlreadyShowed;
    private List<GlobalClock> _clocks;
    private int _currentLevel;
    #endregion

    #region Monobehavior Callbacks
    private void Awake()
    {
        _clocks = clockContainer.GetComponents<GlobalClock>().ToList();
        _allowAlert = true;
    }
    #endregion

    #region Public Methods
    public void Alert(int currentLevel)
    {
        if (!Backend.Instance.IsAlertTimeTutorialAvailable())
        {
            return;
        }

        if (_alertAlreadyShowed)
        {
            return;
        }
        
        // Recomputed on every call, so the true set in Awake never matters; only level 0 with the
        // ProgressMap selector passes.
        _allowAlert = currentLevel == 0 && ProgressMapManager.CurrentMapSelector == ProgressMapManager.ProgresMapSelectorType.ProgressMap;
        if (_allowAlert)
        {
            // Marks the tutorial as used in the backend, and _alertAlreadyShowed blocks repeats
            // within this instance.
            Backend.Instance.SetAlertTimeTutorial(0);
            _allowAlert = false;
            panelAlert.SetActive(true);
            _alertAlreadyShowed = true;
        
            foreach (var clock in _clocks)
            {
                // A time scale of 0 freezes everything these clocks drive.
                clock.localTimeScale = 0f;
            }

            foreach (var card in cardsCollider)
            {
                card.enabled = false;
            }
        }
    }

    public void Deactivate()
    {
        // Runs every step whether or not Alert paused anything.
        foreach (var card in cardsCollider)
        {
            card.enabled = true;
        }
        
        panelAlert.SetActive(false);
        foreach (var clock in _clocks)
        {
            clock.localTimeScale = fastFowardBtn.GetLasTimeScale();
        }
    }
    #endregion
}
