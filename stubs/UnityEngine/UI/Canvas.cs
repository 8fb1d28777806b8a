// Stand-in for Unity's UnityEngine.Canvas and CanvasGroup (engine host): UI roots; a group's interactable gates the Selectables under it.
namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }
}
