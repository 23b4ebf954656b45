// Stand-in for the MagicPaint painting asset (global namespace): MagicPaint and DrawMode. Plain: it
// keeps the paint texture, colour, tool, audio clip and particle set on it. Every brush tool paints
// a filled circle in the current colour (size: the brush texture's width, or the size given); while
// the pointer is held over this object's own 3D collider (Physics.Raycast from Camera.main), the
// tool is stamped each frame at the hit point. A paster tool stamps its texture (alpha blended) only
// through Paster, or also by touch when UsePaster was given true. World points map to texture
// pixels across the collider's box. Clear restores the pixels the texture had when it was set.
using UnityEngine;

public enum DrawMode
{
    CustomBrush,
    CustomBrushPaster,
    CustomPattern,
    Pencil,
    Rail,
    Rainbow,
    Sand,
    Spray,
    Scatter
}

public class MagicPaint : MonoBehaviour
{
    private Texture2D paintTexture;
    private byte[] originalPixels;
    private Color color = Color.white;
    private int brushSize;
    private Texture2D pasterTexture;
    private bool paintOnTouch;
    internal AudioClip audioClip;
    internal ParticleSystem particle;

    public void SetPaintTexture(Texture2D texture)
    {
        paintTexture = texture;
        originalPixels = texture.GetRawTextureData();
    }

    public void Clear()
    {
        if (paintTexture != null)
        {
            paintTexture.LoadRawTextureData(originalPixels);
            paintTexture.Apply();
        }
    }

    public void SetColor(Color value)
    {
        color = value;
    }

    public void SetAudio(AudioClip clip)
    {
        audioClip = clip;
    }

    public void SetParticle(ParticleSystem value)
    {
        particle = value;
    }

    public byte[] PreReadTex(Texture2D texture)
    {
        return texture.GetRawTextureData();
    }

    public void UseBrush(Texture2D brush)
    {
        UseCircle(brush.width);
    }

    public void UsePencil(int size)
    {
        UseCircle(size);
    }

    public void UseSpray(Texture2D brush)
    {
        UseCircle(brush.width);
    }

    public void UsePattern(byte[] pixels, int size, Texture2D mask, Texture2D pattern)
    {
        UseCircle(size);
    }

    public void UseRail(byte[] pixels, int size, Texture2D mask, Texture2D pattern)
    {
        UseCircle(size);
    }

    public void UseSand(byte[] pixels, int size, Texture2D mask, Texture2D pattern)
    {
        UseCircle(size);
    }

    public void UseRainbow(Texture2D brush, Texture2D mask, Texture2D pattern)
    {
        UseCircle(brush.width);
    }

    public void UseScatter(Texture2D brush, Texture2D mask, Texture2D pattern)
    {
        UseCircle(brush.width);
    }

    public void UsePaster(Texture2D texture, bool pasteOnTouch)
    {
        pasterTexture = texture;
        paintOnTouch = pasteOnTouch;
    }

    public void Paster(Vector3 position, float angle)
    {
        Stamp(position);
    }

    private void UseCircle(int size)
    {
        brushSize = size;
        pasterTexture = null;
        paintOnTouch = true;
    }

    private void Update()
    {
        if (!paintOnTouch || paintTexture == null || !Input.GetMouseButton(0))
        {
            return;
        }
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)
            && hit.collider.gameObject == gameObject)
        {
            Stamp(hit.point);
        }
    }

    private void Stamp(Vector3 world)
    {
        GetComponent<Collider>().GetBox(out Vector3 min, out Vector3 max);
        int width = paintTexture.width;
        int height = paintTexture.height;
        int cx = (int)((world.x - min.x) / (max.x - min.x) * width);
        int cy = (int)((world.y - min.y) / (max.y - min.y) * height);
        byte[] data = paintTexture.GetRawTextureData();
        if (pasterTexture != null)
        {
            byte[] source = pasterTexture.GetRawTextureData();
            int w = pasterTexture.width;
            int h = pasterTexture.height;
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    int s = (j * w + i) * 4;
                    Blend(data, width, height, cx - w / 2 + i, cy - h / 2 + j,
                        source[s], source[s + 1], source[s + 2], source[s + 3] / 255f);
                }
            }
        }
        else
        {
            int r = brushSize / 2;
            byte[] c = { ToByte(color.r), ToByte(color.g), ToByte(color.b) };
            for (int y = -r; y <= r; y++)
            {
                for (int x = -r; x <= r; x++)
                {
                    if (x * x + y * y <= r * r)
                    {
                        Blend(data, width, height, cx + x, cy + y, c[0], c[1], c[2], color.a);
                    }
                }
            }
        }
        paintTexture.LoadRawTextureData(data);
        paintTexture.Apply();
    }

    private static void Blend(byte[] data, int width, int height, int x, int y, byte r, byte g, byte b, float alpha)
    {
        if (x < 0 || y < 0 || x >= width || y >= height)
        {
            return;
        }
        int d = (y * width + x) * 4;
        data[d] = (byte)(r * alpha + data[d] * (1 - alpha) + 0.5f);
        data[d + 1] = (byte)(g * alpha + data[d + 1] * (1 - alpha) + 0.5f);
        data[d + 2] = (byte)(b * alpha + data[d + 2] * (1 - alpha) + 0.5f);
        data[d + 3] = (byte)(255 * alpha + data[d + 3] * (1 - alpha) + 0.5f);
    }

    private static byte ToByte(float value)
    {
        return (byte)(Mathf.Clamp01(value) * 255 + 0.5f);
    }
}
