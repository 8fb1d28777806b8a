/*
 * Selects the stage for this platform. It finds the platform's index in the parent map and marks
 * it current, then loads that stage's info by name and stores it in GlobalInfos. Start must run
 * first.
 */
using UnityEngine;

public class SetStageInfoCommand : Command
{
    #region implemented abstract members of Command

    private ProgressMapManager progressMapManager;
    private GlobalInfos infos;

    void Start()
    {
        progressMapManager = GetComponentInParent<ProgressMapManager>();
        infos = GameObject.FindWithTag("GlobalManager").GetComponent<GlobalInfos>();
    }

    public override void Excecute()
    {
        int index = progressMapManager.stagePlatforms.IndexOf(this.gameObject);
        progressMapManager.SetCurrentPlatform(index);
        var stagePlatform = progressMapManager.info.stagePlatformsList[index];
        var stageInfo = InfoContainer.Instance.GetStageInfo(stagePlatform.stageName);
        // The stored index is one-based, so the first platform (index 0) gets 1.
        stageInfo.index = index + 1;
        infos.setStageInfo(stageInfo);
    }
    #endregion
}
