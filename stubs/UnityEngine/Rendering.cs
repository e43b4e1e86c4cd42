// Stand-in for the Unity engine (UnityEngine): textures, sprites, cameras and the screen. No
// renderer: a camera's Render only clears its target texture to the camera's background colour,
// and loaded art is blank. EncodeToPNG writes a real PNG of a texture's pixels.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture : Object
    {
        public int width, height;
        private Color[] pixels;

        internal Color[] Pixels => pixels ?? (pixels = new Color[width * height]);

        internal void Fill(Color color)
        {
            Array.Fill(Pixels, color);
        }

        public Color GetPixel(int x, int y)
        {
            // Clamped at the edges, as the engine's default wrap mode does.
            x = Math.Max(0, Math.Min(width - 1, x));
            y = Math.Max(0, Math.Min(height - 1, y));
            return pixels == null ? Color.clear : pixels[y * width + x];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mipChain arguments are ignored, so every texture holds full RGBA colours
        /// with no mipmaps. Unity honours both arguments.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public void SetPixel(int x, int y, Color color)
        {
            Pixels[y * width + x] = color;
        }

        /// <summary>Copies the active render texture's pixels in the source rectangle.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, RenderTexture.active.GetPixel((int)source.x + x, (int)source.y + y));
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream data = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(data, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Color c = GetPixel(x, y);
                        float[] channels = { c.r, c.g, c.b, c.a };
                        for (int i = 0; i < 4; i++)
                            row[1 + x * 4 + i] = (byte)Math.Round(Mathf.Clamp01(channels[i]) * 255);
                    }
                    zlib.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            WriteChunk(png, "IDAT", data.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte[] BigEndian(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static void WriteChunk(Stream png, string type, byte[] content)
        {
            byte[] typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(content).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            png.Write(BigEndian(content.Length));
            png.Write(typed);
            png.Write(BigEndian((int)~crc));
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
        public bool flipX;
        public Color color = Color.white;
    }

    public class Canvas : Component
    {
        public int sortingOrder;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
        public RenderTexture targetTexture;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 1);

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public void Render()
        {
            targetTexture?.Fill(backgroundColor);
        }

        private float halfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// The camera is always treated as orthographic and its rotation is ignored. For example,
        /// viewport (0.5, 0.5) maps to the camera's own position. Unity uses the camera's actual
        /// projection and rotation.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x * 2 - 1) * halfWidth, p.y + (v.y * 2 - 1) * orthographicSize, p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3((w.x - p.x) / halfWidth / 2 + 0.5f, (w.y - p.y) / orthographicSize / 2 + 0.5f, w.z - p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 v = WorldToViewportPoint(w);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1280 by 720. Unity reports the real window or device
        /// resolution.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class ScreenCapture
    {
        /// <summary>A relative file name lands under persistentDataPath, as on a phone.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Texture2D shot = new Texture2D(Screen.width, Screen.height);
            if (Camera.main != null)
                shot.Fill(Camera.main.backgroundColor);
            // The file is written at once and contains only the main camera's background colour,
            // or all clear pixels if there is no main camera. Unity saves the rendered frame at
            // the end of the current frame.
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), shot.EncodeToPNG());
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 point = cam.ViewportToWorldPoint(new Vector3(screenPoint.x / Screen.width, screenPoint.y / Screen.height));
            Vector3 centre = rect.position;
            Vector3 scale = rect.localScale;
            return Math.Abs(point.x - centre.x) <= rect.sizeDelta.x * scale.x / 2
                && Math.Abs(point.y - centre.y) <= rect.sizeDelta.y * scale.y / 2;
        }
    }
}
