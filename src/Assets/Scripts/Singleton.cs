/*
 * Gives lazy access to one T component: the first found in loaded scenes, or else a new GameObject
 * carrying a fresh T that survives scene loads; the lookup runs under a lock.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    #region Instance
    private static T _instance;

    private static object _lock = new object();

    public static T Instance {
        get {
            lock (_lock) {
                if (_instance == null) {                   
                    _instance = (T)FindObjectOfType(typeof(T));
                    // When several exist, the first found is kept and returned without creating
                    // one.
                    if (FindObjectsOfType(typeof(T)).Length > 1) {
                        return _instance;
                    }
                    if (_instance == null) {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T).ToString();

                        DontDestroyOnLoad(singleton);
                    }
                }
                return _instance;
            }
        }
    }
    #endregion
}
