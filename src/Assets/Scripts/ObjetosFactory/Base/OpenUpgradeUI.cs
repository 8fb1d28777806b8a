/*
 * Opens the upgrade menu found by tag, passing it this object's position and the object itself;
 * does nothing when no active object has that tag.
 */
using UnityEngine;

public class OpenUpgradeUI :Command
{
    public string tagUpgradeUI = "UpgradeUI";


    #region implemented abstract members of Command

    public override void Excecute ()
    {
        GameObject _upgrade_menu = GameObject.FindGameObjectWithTag (tagUpgradeUI);

        if (_upgrade_menu == null) {
            return;
        }

		_upgrade_menu.GetComponent<UpgradeAnimationController>().OpenMenuUpgrade(gameObject.transform.position, gameObject);
    }

    #endregion
}
