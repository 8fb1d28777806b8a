/*
 * Pauses level two of the progress map for two tutorials by setting the local time scale of every
 * GlobalClock on clockContainer to 0. Load waits for the stage manager, then freezes the clocks if
 * the backend reports the comic trip available. It also subscribes NewWave if the fast-forward
 * tutorial is pending. On the chosen wave, NewWave freezes the clocks, blinks the fast-forward
 * image and shows its container. OnDeactivated restores the fast-forward button's last time scale
 * and hides this object.
 */
using System.Collections;
using System.Linq;
using Chronos;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class FastForwardTutorial : MonoBehaviour
{
    public GameObject fastFowardContainer;
    public GameController gameController;
    public FastForwardBtnController fastFowardBtn;
    public Image fastForwardImage;
    public Color startColor;
    public Color endColor;
    public GameObject comicTrip;
    public Button comicTripGeneralButton;
    public Button comicTripButton;
    public GameObject clockContainer;
    public int waveToShowTutorial = 3;
    
    private System.Collections.Generic.List<GlobalClock> _clocks;
    
    private void Awake()
    {
        StartCoroutine(Load());
    }

    private void RegisterButton()
    {
        foreach (var clock in _clocks)
        {
            clock.localTimeScale = fastFowardBtn.GetLasTimeScale();
        }   
    }

    private IEnumerator Load()
    {
        yield return new WaitUntil(() => gameController.stageManager != null);
        
        _clocks = clockContainer.GetComponents<GlobalClock>().ToList();
        
        // GetCurrentLevel() returning 1 matches here. Either comic button restores the last time
        // scale, undoing the freeze below.
        if (gameController.GetCurrentLevel() + 1 == 2 && ProgressMapManager.CurrentMapSelector == ProgressMapManager.ProgresMapSelectorType.ProgressMap && Backend.Instance.IsComicTripLevelTwoAvailable())
        {
           Backend.Instance.SetComicTripLevelTwo(0);
            
            comicTripButton.onClick.AddListener(RegisterButton);
            comicTripGeneralButton.onClick.AddListener(RegisterButton);

            foreach (var clock in _clocks)
            {
                clock.localTimeScale = 0;
            }   
        }
        if (Backend.Instance.IsFastFowardTutorialAvailable() &&
            gameController.GetCurrentLevel() + 1 == 2 && ProgressMapManager.CurrentMapSelector == ProgressMapManager.ProgresMapSelectorType.ProgressMap)
        {
            gameController.onNewWave += NewWave;
        }
    }

    private void OnDisable()
    {
        // This also stops Load if it is still waiting, and the ColorLerp loop.
        StopAllCoroutines();
    }
    
    IEnumerator ColorLerp()
    {
        while (true)
        {
            yield return null;
            // PingPong over Time.time moves the colour from startColor to endColor and back every
            // two seconds.
            fastForwardImage.color = Color.Lerp(startColor, endColor, Mathf.PingPong(Time.time, 1f));
        }
    }
    
    private void NewWave(int currentWave)
    {
        // The wave is shifted by one before comparing, so with waveToShowTutorial at 3 an event
        // value of 2 triggers. The handler then unsubscribes itself and fires only once.
        currentWave += 1;
        print("NewWave #: " + currentWave);
        print(currentWave != waveToShowTutorial);
        
        if (currentWave != waveToShowTutorial)
            return;
        
        Backend.Instance.SetFastFowardTutorial(0);

        StartCoroutine(ColorLerp());
        fastFowardContainer.SetActive(true);
        
        foreach (var clock in _clocks)
        {
            clock.localTimeScale = 0;
        }

        gameController.onNewWave -= NewWave;
    }
    
    public void OnDeactivated()
    {
        StopAllCoroutines();
        
        foreach (var clock in _clocks)
        {
            clock.localTimeScale = fastFowardBtn.GetLasTimeScale();
        }

        gameObject.SetActive(false);
    }
}
