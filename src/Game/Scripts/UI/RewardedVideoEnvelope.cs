using UnityEngine;

//Sobre que se abre viendo un video: hay uno por cada nivel desbloqueado (Backend.GetAdmobEnvelopeCount)
public class RewardedVideoEnvelope : MonoBehaviour
{
    public bool allowToInteract;

    void OnEnable()
    {
        allowToInteract = Backend.Instance.GetAdmobEnvelopeCount() > 0;
    }
}
