/*
 * Shows the envelopes tutorial once at start. It needs the Backend flag available, the user's
 * progress to have babies, and no playable video. The flag is cleared so the tutorial won't show
 * again.
 */
using UnityEngine;

public class EnvelopesTutorial : MonoBehaviour
{
    public GameObject tutorial;
    
    private void Start()
    {
        var userProgressInfo = InfoContainer.Instance.GetUserProgressInfo();

        if (Backend.Instance.IsTutorialEvelopesAvailable() && userProgressInfo.HasBabies() && !PlayVideoManager.Instance.CanPlayVideo())
        {
            Backend.Instance.SetTutorialEnvelopes(false);
            tutorial.SetActive(true);
        }
    }
    
    public void OffTutorial()
    {
        tutorial.SetActive(false);
    }
}
