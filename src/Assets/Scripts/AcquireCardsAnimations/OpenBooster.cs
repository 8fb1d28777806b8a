/*
 * Forwards a button press to the booster's own opening, then hides this object.
 */
using UnityEngine;

public class OpenBooster : MonoBehaviour
{
    public BoosterV2 booster;

    public void Open()
    {
        booster.ExternOpenBooster();
        gameObject.SetActive(false);
    }
}
