// The Player's scenes and prefabs, built in code as the Unity editor would have them.
using System;
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("SplashPreloader", () => Go("SplashPreloader").AddComponent<SplashPreloader>());
        RegisterSplash();
        RegisterProgressMap();
        RegisterBuyTowers();
        RegisterStagePrefabs();
    }

    static partial void RegisterSplash();
    static partial void RegisterProgressMap();
    static partial void RegisterBuyTowers();

    // A new object, under a parent if given, with the components given (added in that order).
    public static GameObject Go(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    public static GameObject Go(string name, GameObject parent, params Type[] components) => Go(name, parent.transform, components);

    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        var component = go.AddComponent<T>();
        set?.Invoke(component);
        return component;
    }
}
