/*
 * Animation-event hooks: one shows the first card object, the other forwards to the scene's
 * BoosterManager.ShowButton.
 */
using UnityEngine;

public class BoosterOpenedHelper : MonoBehaviour
{

    public GameObject card1;

    public void ActivateCard1()
    {
        card1.SetActive(true);
    }

    public void ActiveButton()
    {
        FindObjectOfType<BoosterManager>().ShowButton();
    }


}
