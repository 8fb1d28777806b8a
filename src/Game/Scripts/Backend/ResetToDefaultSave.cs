using UnityEngine;

//Herramienta de desarrollo: con RestoreToDefaultSave activo, al iniciar sesion no se sincroniza la partida del dispositivo con la cuenta
public class ResetToDefaultSave : MonoBehaviour
{
    public static bool RestoreToDefaultSave;
}
