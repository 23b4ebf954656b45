// Stand-in for the Unity engine (UnityEngine) rendering: textures as plain RGBA32 byte buffers and
// sprites as rectangles of them. Nothing is drawn.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public class Texture : Object
    {
        public virtual int width { get; }
        public virtual int height { get; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        private readonly int _width;
        private readonly int _height;
        private byte[] _data;

        /// <summary>
        /// mipChain is ignored and the buffer holds level 0 only, at four bytes per pixel, while
        /// Unity with mipChain true also allocates the mip levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _width = width;
            _height = height;
            _data = new byte[width * height * 4];
        }

        public override int width
        {
            get { return _width; }
        }

        public override int height
        {
            get { return _height; }
        }

        public void LoadRawTextureData(byte[] data)
        {
            if (data.Length < _data.Length)
            {
                throw new System.ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            }
            System.Array.Copy(data, _data, _data.Length);
        }

        public byte[] GetRawTextureData()
        {
            return (byte[])_data.Clone();
        }

        /// <summary>
        /// Apply does nothing here, while Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        private Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            this.texture = texture;
            this.rect = rect;
            this.pivot = pivot;
            this.pixelsPerUnit = pixelsPerUnit;
        }

        public Texture2D texture { get; }
        public Rect rect { get; }
        public Vector2 pivot { get; }
        public float pixelsPerUnit { get; }

        // pivot is given as a fraction of the rect; Sprite.pivot reads it back in pixels.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite(texture, rect, new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit);
        }
    }
}
