// Stand-in for the Unity engine (UnityEngine) rendering: renderers and materials hold their
// settings only. Nothing is drawn.
namespace UnityEngine
{
    public enum SpriteMaskInteraction
    {
        None = 0
    }

    public class Material : Object
    {
        internal Material()
        {
        }

        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        private Material _material;

        public int sortingOrder { get; set; }

        // Made on first use, one for each renderer, as Unity's instance of the shared material.
        public Material material
        {
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public SpriteMaskInteraction maskInteraction { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }
}
