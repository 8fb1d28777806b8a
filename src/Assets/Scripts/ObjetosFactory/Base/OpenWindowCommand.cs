/*
 * Opens the target window through the scene's WindowManager and tells its PreviewPanelManager
 * which stage platform this is. Start looks up the managers, so Excecute must not run before
 * Start.
 */
using UnityEngine;

public class OpenWindowCommand : Command
{
    #region implemented abstract members of Command

    private WindowManager windowManager;
    public GameObject target;

    private ProgressMapManager progressMapManager;
    private GlobalInfos infos;

    void Start()
    {
        windowManager = FindObjectOfType<WindowManager>();
        progressMapManager = GetComponentInParent<ProgressMapManager>();
        infos = GameObject.FindWithTag("GlobalManager").GetComponent<GlobalInfos>();
    }

    public override void Excecute()
    {
        // The index is this object's position in the parent map's stagePlatforms list, or -1 if it
        // is not listed.
        int index = progressMapManager.stagePlatforms.IndexOf(this.gameObject);

        windowManager.OpenWindow(target);
		target.GetComponent<PreviewPanelManager>().SetStars(index);
    }
    #endregion
}
