using VisionManager.Assets.Image;

namespace Vision.Manager.TempFileSys
{
    /// <summary>
    /// An image entry becomes an image asset of the project, loaded into memory.
    /// </summary>
    public class ImageDataStreamHandler : ITempFileHandler
    {
        public string Handler => "png";

        public bool Handle(string name, TempItem tmp)
        {
            ImageAsset image = ImageAsset.FromFile(tmp.ReferenceFileName);
            VisionApp.assets.AddImage(image);
            return image.Get() != null;
        }
    }
}
