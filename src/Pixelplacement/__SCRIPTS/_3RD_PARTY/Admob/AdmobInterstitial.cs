/*
 * Counts interstitial chances and allows one after a random two or three of them, keeping a single
 * instance across scenes.
 */
using UnityEngine;

public class AdmobInterstitial : MonoBehaviour {

    // Es para configurar desde el unity el valor de la ejecución 
    public int insterstitialCount;
    public int maxCountToExecute;
    public static AdmobInterstitial Instance { get; private set; }
    public bool test;

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // Destroys only this component, not its GameObject.
            Destroy(this);
        }

        maxCountToExecute = Random.Range(2, 4);
    }

    public void AddInterstitalCount()
    {
        insterstitialCount++;
    }

    public bool AllowInsterstitial()
    {
        bool allow = insterstitialCount >= maxCountToExecute;

        if (allow)
        {
            insterstitialCount = 0;
            maxCountToExecute = Random.Range(2, 4);
        }

        // In test mode this returns true even when the counter was not reset.
        if (test)
            allow = true;

        return allow;
    }
}
