using UnityEngine;

namespace Vision.Manager.TempFileSys
{
    /// <summary>
    /// Entries in the backup and older formats (bak, old, vlf, ainf): this version reads none of
    /// them, so they stay in the temp folder, with a warning.
    /// </summary>
    public class FormatBakHandler : ITempFileHandler
    {
        public string Handler => "bak";

        public bool Handle(string name, TempItem tmp)
        {
            Debug.LogWarningFormat("{0} is in an older format, kept unread in {1}", name, tmp.ReferenceFileName);
            return false;
        }
    }
}
