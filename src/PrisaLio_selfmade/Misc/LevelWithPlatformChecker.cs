/*
 * Hides its own GameObject when the backend reports, for the ProgressMap selector, an
 * unlocked-level count of 8, 13, 18 or 23. Other counts and other selectors leave it as it is.
 */
using UnityEngine;


public class LevelWithPlatformChecker : MonoBehaviour
{
    private void Start()
    {
        // The visibility check happens only inside the callback handed to the backend here.
        Backend.Instance.playerPrefsBackend.GetLevelsUnblocked(GetLevelsUnblocked);
    }

    private void GetLevelsUnblocked(ProgressMapManager.ProgresMapSelectorType mapSelector, int levelsUnblocked)
    {

        switch (mapSelector)
        {
            case ProgressMapManager.ProgresMapSelectorType.ProgressMap:
                // Only these exact counts hide it. For example, 9 or 22 unlocked levels keep the
                // object active.
                switch (levelsUnblocked)
                {
                    case 8:
                    case 13:
                    case 18:
                    case 23: this.gameObject.SetActive(false);
                        break;
                    default: break;
                }
                break;
            default:
                break;
        }
    }

}
