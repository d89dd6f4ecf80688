using System.IO;
using UnityEngine;

namespace Vision.Manager.TempFileSys
{
    /// <summary>
    /// The manifest that Unity writes beside a bundle, a text naming the bundle's assets. The
    /// bundle comes in an entry of its own, so the manifest is only logged, to trace its assets.
    /// </summary>
    public class BundleManifestStreamHandler : ITempFileHandler
    {
        public string Handler => "manifest";

        public bool Handle(string name, TempItem tmp)
        {
            Debug.Log(name + "\n" + File.ReadAllText(tmp.ReferenceFileName));
            return true;
        }
    }
}
