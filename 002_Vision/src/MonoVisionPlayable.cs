using UnityEngine;

namespace Vision.Module
{
    /// <summary>
    /// A 3-D object of the project, made from its prefab and placed where its saved data says.
    /// </summary>
    public class MonoVisionPlayable : MonoBehaviour
    {
        private VisionPlayable data;

        public void SetData(VisionPlayable info)
        {
            data = info;
            name = info.ObjectInfo.AssetName;
        }

        /// <summary>
        /// Puts the object where its saved data places it.
        /// </summary>
        public void LoadData()
        {
            VisionHelper.FromData(transform, data.location);
        }
    }
}
