using UnityEngine;

[System.Serializable]
public class ShopWindowOptions {

    // Type of texts the shopwindow will have
    public PlayerElements shopType;

    /// <summary>
    /// Convert a string with the name of the shop type to the PlayerElement
    /// </summary>
    public static PlayerElements ConvertStringToPlayerElements(string shopOption) {
        switch (shopOption)
        {
            case "GoldenCandy":
                return PlayerElements.GoldenCandy;
            case "Lives":
                return PlayerElements.Lives;
            case "Gems":
                return PlayerElements.Gems;
            default:
                Debug.LogWarning("Shop Window called with wrong string!");
                return PlayerElements.None;
        }
    }
}
