/// <summary>
/// A serializable animation setting: its name, whether it loops, and a delay.
/// </summary>
[System.Serializable]
public class AnimationInfo
{
    public string name;
    public bool loop;
    public float delay;
}
