// Stand-in for UnityEngine rendering types (Renderer, Material, textures, sprites, TextMesh, GUIText, Camera, meshes): they keep values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = { null };
        bool own;
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; }
        public int sortingOrder { get; set; }
        // Like Unity, the first access gives this renderer its own copy of the material(s).
        public Material material { get { Own(); return mats[0]; } set { mats = new[] { value }; own = true; } }
        public Material[] materials { get { Own(); return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); own = true; } }
        /// <summary>
        /// In this stub the box is centred on the transform and sized by lossyScale, whatever is
        /// drawn; Unity uses the world box of the drawn geometry.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        void Own()
        {
            if (own) return;
            own = true;
            for (int i = 0; i < mats.Length; i++) mats[i] = mats[i] == null ? new Material() : new Material(mats[i]);
        }
        internal override void Cloned() { own = false; }
    }
    public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } }
    public class ParticleRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name; color = source.color; mainTexture = source.mainTexture; renderQueue = source.renderQueue;
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }
        public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
    }
    public class Shader : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Mesh : Object { }
    public class MeshFilter : Component { public Mesh mesh { get; set; } }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public Vector3 min { get { return center - size / 2; } }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class GUIText : Behaviour { public string text { get; set; } }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This stub skips the camera for both conversions: the ray starts at the screen point and
        /// points along world z, and ScreenToWorldPoint returns its input; Unity projects both
        /// through the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }
}
