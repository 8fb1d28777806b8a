// The Player's scenes and prefabs, built in code as the Unity editor would have them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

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

    static T Asset<T>(string path) where T : UnityEngine.Object => Resources.Load(path, typeof(T)) as T;

    static GameObject At(GameObject go, float x, float y, float z = 0) { go.transform.localPosition = new Vector3(x, y, z); return go; }
    static GameObject Off(GameObject go) { go.SetActive(false); return go; }
    static T Off<T>(T component) where T : Component { component.gameObject.SetActive(false); return component; }

    // A world object under its parent at (x, y), on the layer given.
    static GameObject Child(string name, GameObject parent, float x = 0, float y = 0, int layer = 0)
    {
        var go = At(Go(name, parent), x, y);
        go.layer = layer;
        return go;
    }

    // A UI object (a RectTransform, then the components given) at (x, y) from its parent's centre; no parent: a prefab's root.
    static GameObject Ui(string name, GameObject parent, float x, float y = 0, params Type[] components) =>
        At(Go(name, parent == null ? null : parent.transform, components.Prepend(typeof(RectTransform)).ToArray()), x, y);
    static GameObject Ui(string name, GameObject parent, params Type[] components) => Ui(name, parent, 0, 0, components);

    static Text Label(string name, GameObject parent, string text = "", float x = 0, float y = 0) => Ui(name, parent, x, y).Add<Text>(t => t.text = text);
    static Image Image(string name, GameObject parent) => Ui(name, parent).Add<Image>();

    // A button (an Image, then the Button) with its onClick listeners.
    static Button Button(string name, GameObject parent, float x, float y, params UnityAction[] onClick)
    {
        var button = Ui(name, parent, x, y, typeof(Image)).Add<Button>();
        foreach (var click in onClick) button.onClick.AddListener(click);
        return button;
    }
    static Button Button(string name, GameObject parent, params UnityAction[] onClick) => Button(name, parent, 0, 0, onClick);

    static T Set<T>(T component, Action<T> set) { set(component); return component; }

    // Private [SerializeField] fields, as the inspector sets them.
    static T SetPrivate<T>(T component, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields) typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    static Camera Camera(string name)
    {
        var camera = Go(name).Add<Camera>(c => c.orthographicSize = 5.4f);
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    // A Preloader (tagged so) that goes through the Preloader scene to the scene given.
    static Preloader PreloaderTo(string nextScene, string name = "Preloader")
    {
        var preloader = Go(name).Add<Preloader>(p =>
        {
            p.preloaderSceneName = "Preloader";
            p.nextSceneName = nextScene;
            p.PreloaderMusic = new List<AudioClip> { Asset<AudioClip>("Audio/Music/Preloader") };
        });
        preloader.gameObject.tag = "Preloader";
        return preloader;
    }
}
