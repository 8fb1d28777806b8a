using UnityEngine;

//Herramienta de desarrollo: al iniciar sesion borra la partida (dispositivo y cuenta) en vez de sincronizarla
public class ResetToDefaultSave : MonoBehaviour
{
    public static bool RestoreToDefaultSave;

    public bool restoreToDefaultSave;

    void Start()
    {
        RestoreToDefaultSave = restoreToDefaultSave;
        if (RestoreToDefaultSave)
        {
            Backend.Instance.OnLoggedIn += () => Backend.Instance.ResetPlayFabAccount(() => { }, () => { });
        }
    }
}
