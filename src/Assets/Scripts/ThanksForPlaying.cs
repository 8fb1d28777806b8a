/*
 * On Start, shows the thanks panel once. The progress map must have at least ultimateLevel
 * entries, the entry at ultimateLevel minus one must be above zero, and the backend must report it
 * not yet shown. After showing the panel, it records 1 so the panel is not shown again.
 */
using UnityEngine;

public class ThanksForPlaying : MonoBehaviour
{
    public int ultimateLevel;
    public GameObject thanksForPlaying;

    UserProgressInfo progressInfo;

    void Start()
    {
        // An unset level of 0 falls back to 19, so index 18 is checked.
        if (ultimateLevel == 0)
            ultimateLevel = 19;

        progressInfo = InfoContainer.Instance.GetUserProgressInfo();

        if (progressInfo.GetBabiesCount(ProgressMapManager.ProgresMapSelectorType.ProgressMap) >= ultimateLevel &&
        progressInfo.GetBabiesByIndex(ProgressMapManager.ProgresMapSelectorType.ProgressMap, ultimateLevel - 1) > 0
        && Backend.Instance.GetShowThanks() == 0)
        {
            thanksForPlaying.SetActive(true);
            Backend.Instance.SetShowThanks(1);
        }
    }

    public void OffThanksForPlaying()
    {
        thanksForPlaying.SetActive(false);
    }
}
