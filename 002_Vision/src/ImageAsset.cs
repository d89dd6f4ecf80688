using System;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using UnityEngine;

namespace VisionManager.Assets.Image
{
    /// <summary>
    /// An image of the project, known by the CRC of its file's bytes, as saved items name it.
    /// </summary>
    public class ImageAsset
    {
        private Texture2D texture;

        private ImageAsset(string crc, byte[] data)
        {
            CRC = crc;
            Data = data;
        }

        public string CRC { get; }

        /// <summary>
        /// The image file's bytes, which a saved project holds.
        /// </summary>
        public byte[] Data { get; }

        /// <summary>
        /// Where the image came from, such as 项目 for one read from a project file.
        /// </summary>
        public string Source { get; private set; }

        /// <summary>
        /// Nothing is drawn smaller: the image stands for its thumbnail.
        /// </summary>
        public Texture Thumbnail => Get();

        /// <summary>
        /// An image kept as Base64 under its code in a project's image list.
        /// </summary>
        public static ImageAsset FromPattern(string name, string base64, string source)
        {
            return new ImageAsset(name, Convert.FromBase64String(base64)) { Source = source };
        }

        public static ImageAsset FromFile(string path)
        {
            return FromData(File.ReadAllBytes(path));
        }

        /// <summary>
        /// Reads the bytes as an image; false, with no asset, when they are not one.
        /// </summary>
        public static bool TryFromData(byte[] data, out ImageAsset asset)
        {
            asset = FromData(data);
            if (asset.Get() == null)
            {
                asset = null;
            }
            return asset != null;
        }

        private static ImageAsset FromData(byte[] data)
        {
            var crc = new Crc32();
            crc.Update(data);
            return new ImageAsset(crc.Value.ToString("X8"), data);
        }

        /// <summary>
        /// Decodes the image on the first call and keeps it; null when the bytes are not an image.
        /// </summary>
        public Texture2D Get()
        {
            if (texture == null)
            {
                var decoded = new Texture2D(2, 2);
                if (decoded.LoadImage(Data))
                {
                    texture = decoded;
                }
            }
            return texture;
        }

        /// <summary>
        /// The size of a new image item: a thousandth of a unit per pixel.
        /// </summary>
        public Vector2 GetDefaultSize()
        {
            return new Vector2(Get().width, Get().height) / 1000f;
        }
    }
}
