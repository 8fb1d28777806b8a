/*
 * Hides the upgrade menu found by tag; does nothing if no active object has that tag.
 */
using UnityEngine;

public class CloseUpgradeUI : Command
{
    public string tagUpgradeUI = "UpgradeUI";

    #region implemented abstract members of Command

    public override void Excecute()
    {
        Debug.Log("Closing " + tagUpgradeUI);

        GameObject _upgrade_menu = GameObject.FindGameObjectWithTag(tagUpgradeUI);

        if (_upgrade_menu == null)
        {
            return;
        }

        // Moving the menu away instead of deactivating it keeps it findable, because
        // FindGameObjectWithTag skips inactive objects and OpenUpgradeUI looks it up that way.
        _upgrade_menu.transform.position = new Vector3(10000, 10000, 0);

        Debug.Log("Closed: " + _upgrade_menu.name);
    }

    #endregion
}
