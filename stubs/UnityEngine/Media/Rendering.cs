// Stand-in for Unity's renderers, Sprite, Material, textures, TextMesh, Gizmos and Graphics (engine host): state only, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        /// <summary>
        /// Rotation is ignored: the box is the sprite's bounds scaled and moved, unlike Unity,
        /// whose renderer bounds enclose the rotated sprite.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var b = sprite.bounds; var s = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(b.center, s), Vector3.Scale(b.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
            }
        }
    }

    public class Sprite : Object
    {
        // A placeholder of 100 x 100 pixels at 100 pixels a unit.
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1, 1, 0));
    }

    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        Material owner;
        public Material() { owner = this; }
        // A shallow clone (Instantiate) shares the table until its first write.
        void Set(string key, object v) { if (owner != this) { props = new Dictionary<string, object>(props); owner = this; } props[key] = v; }
        T Get<T>(string key, T fallback) => props.TryGetValue(key, out var v) ? (T)v : fallback;
        public void SetFloat(string name, float value) => Set(name, value);
        public float GetFloat(string name) => Get(name, 0f);
    }

    public class Texture : Object { }
    public class RenderTexture : Texture { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
