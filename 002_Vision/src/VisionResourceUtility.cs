using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Vision.Unity;

namespace Vision.Manager
{
    /// <summary>
    /// The prefabs the builders copy for canvases, images, texts and shapes. Each is loaded from
    /// Resources; a prefab that comes without its parts gets them here, with the components its
    /// item looks up.
    /// </summary>
    public static class VisionResourceUtility
    {
        public static MonoVisionCanvas Prefab_Canvas => Resources.Load<MonoVisionCanvas>("Prefabs/Canvas");

        public static MonoVisionImage Prefab_Image => Resources.Load<MonoVisionImage>("Prefabs/Image");

        /// <summary>
        /// The text shows what is typed into its input field, so the field writes to the text.
        /// </summary>
        public static MonoVisionText Prefab_Text
        {
            get
            {
                MonoVisionText prefab = Resources.Load<MonoVisionText>("Prefabs/Text");
                if (!prefab.GetComponent<TMP_InputFieldCustom>())
                {
                    TMP_Text text = prefab.gameObject.AddComponent<TextMeshProUGUI>();
                    prefab.gameObject.AddComponent<TMP_InputFieldCustom>().textComponent = text;
                }
                return prefab;
            }
        }

        public static MonoVisionSVG Prefab_Shape
        {
            get
            {
                MonoVisionSVG prefab = Resources.Load<MonoVisionSVG>("Prefabs/Shape");
                if (!prefab.GetComponent<RawImage>())
                {
                    prefab.gameObject.AddComponent<RawImage>();
                }
                return prefab;
            }
        }
    }
}
