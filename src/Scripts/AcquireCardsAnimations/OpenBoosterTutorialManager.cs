/*
 * Tracks the booster-opening tutorial: Awake registers the latest instance as Instance and asks
 * Backend whether the tutorial already ran, PlayTutorial shows the hand animation, and EndTuTorial
 * hides it and records completion in Backend.
 */
using UnityEngine;

public class OpenBoosterTutorialManager : MonoBehaviour
{
    private static OpenBoosterTutorialManager instance;
    public static OpenBoosterTutorialManager Instance { get { return instance; } }

    public GameObject handAnimation;

    bool played;
    public bool WantToPlayTutorial => !played;

    bool playingTutorial;
    public bool PlayingTutorial => playingTutorial;

    void Awake()
    {
        instance = this;
        played = !Backend.Instance.IsTutorialBoosterAvailable();
    }

    public void PlayTutorial()
    {
        handAnimation.SetActive(true);
        playingTutorial = true;
    }

    public void EndTuTorial()
    {
        playingTutorial = false;
        handAnimation.SetActive(false);
        Backend.Instance.SetTutorialBooster(false);
        played = true;
    }
}
