using System.IO;

namespace Vision.Manager.TempFileSys
{
    /// <summary>
    /// One unpacked entry of the open project: the temp file that holds it.
    /// </summary>
    public class TempItem
    {
        public TempItem(string fileName)
        {
            ReferenceFileName = Path.GetFullPath(fileName);
        }

        public string ReferenceFileName { get; }

        public byte[] GetBytes() => File.ReadAllBytes(ReferenceFileName);
    }
}
