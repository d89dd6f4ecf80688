using UnityEngine;

namespace Vision.Assets
{
    /// <summary>
    /// A resource pack of the program: a bundle loaded from a local file.
    /// </summary>
    public class vBundle
    {
        public AssetBundle Bundle { get; private set; }

        /// <summary>
        /// Loads the file's bundle; Bundle is null when the file holds none.
        /// </summary>
        public static vBundle CreateFromFile(string file)
        {
            return new vBundle { Bundle = AssetBundle.LoadFromFile(file) };
        }
    }
}
