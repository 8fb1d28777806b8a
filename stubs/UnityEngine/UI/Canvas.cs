// Stand-in for Unity's UnityEngine.Canvas (engine host): UI roots.
namespace UnityEngine
{
    public class Canvas : Behaviour { }
}
