using UnityEngine;

namespace Vision.Manager.TempFileSys
{
    /// <summary>
    /// An entry with the bundle extension of Unity is loaded as a bundle.
    /// </summary>
    public class Unity3DFileHandler : ITempFileHandler
    {
        public string Handler => "unity3d";

        public bool Handle(string name, TempItem tmp)
        {
            return AssetBundle.LoadFromFile(tmp.ReferenceFileName) != null;
        }
    }
}
