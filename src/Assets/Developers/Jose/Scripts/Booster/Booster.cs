/*
 * Configures one booster slot button from a status, setting its image and label colours and
 * storing a numeric code (1 open, 2 locked, 3 empty). A click then either shows the manager's
 * unlock panel for a locked slot or passes the code to the manager's OpenBooster.
 */
using UnityEngine;
using UnityEngine.UI;

public class Booster : MonoBehaviour
{

    public BoosterManager boosterManager;

    public BoosterStatusEnum status;
    private Color openColor = new Color(0, 1, 0, 1);
    private Color lockedColor = new Color(1, 1, 0, 1);
    private Color emptyColor = new Color(.5f, .5f, .5f, 1);
    public int statusValue;
    public Image boosterTypeImage;
    public Image boosterStatusImage;
    public Text boosterStatusText;

    /// <summary>
    /// Safe to call again on the same slot. The type image is made opaque first because the Empty
    /// case makes it transparent. The click listener is removed before it is added, so repeated
    /// builds leave a single OpenBooster handler.
    /// </summary>
    public void BoosterBuilder(BoosterManager boosterManager, BoosterStatusEnum status, Sprite boosterType, string hrs, string mins)
    {

        this.boosterManager = boosterManager;
        boosterTypeImage.color = new Color(1, 1, 1, 1);
        switch (status)
        {
            case BoosterStatusEnum.Open:
                boosterStatusImage.color = openColor;
                boosterStatusText.text = "Open";
                boosterStatusText.color = openColor;
                boosterTypeImage.sprite = boosterType;
                statusValue = 1;
                break;

            case BoosterStatusEnum.Locked:
                boosterStatusImage.color = lockedColor;
                // With hrs "00" the label reads "Locked - 00 mins", the exact text OpenBooster
                // checks for.
                boosterStatusText.text = "Locked - " + hrs + " mins";
                boosterStatusText.color = lockedColor;
                boosterTypeImage.sprite = boosterType;
                statusValue = 2;
                break;

            case BoosterStatusEnum.Empty:
                boosterStatusImage.color = emptyColor;
                boosterStatusText.text = "Empty Slot";
                boosterStatusText.color = emptyColor;
                boosterTypeImage.color = new Color(1, 1, 1, 0);
                statusValue = 3;
                break;

        }
        GetComponent<Button>().onClick.RemoveListener(OpenBooster);
        GetComponent<Button>().onClick.AddListener(OpenBooster);

    }

    public void OpenBooster()
    {
        // A locked slot whose label shows zero remaining is treated as open (code 1), so it skips
        // the unlock panel and goes straight to the manager.
        if (boosterStatusText.text.Equals("Locked - 00 mins"))
            statusValue = 1;
        if (statusValue == 2)
        {

            boosterManager.unlockBoosterPanel.SetActive(true);
        }
        else
        {
            boosterManager.OpenBooster(statusValue);
        }
    }
}
