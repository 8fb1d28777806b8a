/*
 * A button that starts an IAPManager purchase of a chosen product and, if a price label is
 * assigned, keeps that label showing the store price for PurchaseItemID.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuySomeThingButton : MonoBehaviour
{
    public GameObject objectCallBack;
    public IAPManager.AvailableProducts objtToBuy;
    public Text priceTag;
    public string PurchaseItemID;

	void Update ()
	{
        if (priceTag != null)
        {
            priceTag.text = IAPManager.Instance.GetPrice(PurchaseItemID);
        }
    }
 
    /// <summary>
    /// Called when the user buy something
    /// </summary>
    public void Buy()
    {
        // With no callback object, the overload without a callback is used.
        if (objectCallBack == null)
        {
			IAPManager.Instance.BuySomething(objtToBuy);
			return;
        }

		IAPManager.Instance.BuySomething(objtToBuy, objectCallBack);
    }
}
