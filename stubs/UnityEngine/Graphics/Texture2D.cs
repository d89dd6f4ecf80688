// Stands in for the Unity engine: Texture2D, a size and the pixels (PNG and JPEG decoded through
// System.Drawing).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        // Row by row from the bottom row up, as Unity orders them; null until there are pixels
        // to keep (a large blank atlas then takes no memory).
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public Color[] GetPixels()
        {
            if (pixels == null)
            {
                pixels = new Color[m_Width * m_Height];
            }
            return (Color[])pixels.Clone();
        }

        // Replaces size and pixels with the decoded image. Only PNG and JPEG data are images;
        // anything else returns false and leaves the texture as it was.
        public bool LoadImage(byte[] data)
        {
            if (!IsPng(data) && !IsJpeg(data))
            {
                return false;
            }
            try
            {
                using (var stream = new MemoryStream(data))
                using (var bitmap = new Bitmap(stream))
                {
                    int w = bitmap.Width;
                    int h = bitmap.Height;
                    var argb = new int[w * h];
                    BitmapData locked = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly,
                        PixelFormat.Format32bppArgb);
                    try
                    {
                        for (int row = 0; row < h; row++)
                        {
                            Marshal.Copy(locked.Scan0 + row * locked.Stride, argb, row * w, w);
                        }
                    }
                    finally
                    {
                        bitmap.UnlockBits(locked);
                    }
                    var decoded = new Color[w * h];
                    for (int y = 0; y < h; y++)
                    {
                        int source = (h - 1 - y) * w;
                        for (int x = 0; x < w; x++)
                        {
                            int p = argb[source + x];
                            decoded[y * w + x] = new Color(((p >> 16) & 0xFF) / 255f, ((p >> 8) & 0xFF) / 255f,
                                (p & 0xFF) / 255f, ((p >> 24) & 0xFF) / 255f);
                        }
                    }
                    m_Width = w;
                    m_Height = h;
                    pixels = decoded;
                }
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (ExternalException)
            {
                return false;
            }
        }

        private static bool IsPng(byte[] data)
        {
            return data != null && data.Length > 8 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E
                && data[3] == 0x47;
        }

        private static bool IsJpeg(byte[] data)
        {
            return data != null && data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8;
        }
    }
}
