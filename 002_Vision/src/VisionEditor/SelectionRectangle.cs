using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vision.Module;

namespace VisionEditor
{
    /// <summary>
    /// The rubber band of a rectangle selection: a box on the screen, placed by its offset from the
    /// screen's centre.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class SelectionRectangle : MonoBehaviour
    {
        public static SelectionRectangle singleton { get; private set; }

        private Image band;

        private RectTransform Rect => transform as RectTransform;

        private void Awake()
        {
            singleton = this;
            band = GetComponent<Image>();
            band.enabled = false;
        }

        public void SetOn()
        {
            band.enabled = true;
        }

        /// <summary>
        /// Hides the band and gives the items of the 2-D root that lie wholly inside it on the
        /// screen; none when it was not shown.
        /// </summary>
        public MonoVisionItem[] SetOff()
        {
            List<MonoVisionItem> inside = new List<MonoVisionItem>();
            if (band.enabled)
            {
                inside.AddRange(VisionApp.Editor.Data.D2Root.GetComponentsInChildren<MonoVisionItem>());
                inside.RemoveAll(item => !Holds(item));
            }
            band.enabled = false;
            return inside.ToArray();
        }

        public void SetSize(Vector2 size)
        {
            Rect.sizeDelta = size;
        }

        public void SetLocation(Vector2 offset)
        {
            Rect.anchoredPosition = offset;
        }

        /// <summary>
        /// All four corners of the item's rect fall inside the band on the screen.
        /// </summary>
        private bool Holds(MonoVisionItem item)
        {
            Vector2 centre = new Vector2(Screen.width, Screen.height) * 0.5f + Rect.anchoredPosition;
            Vector2 half = item.Rect.sizeDelta * 0.5f;
            for (int corner = 0; corner < 4; corner++)
            {
                Vector3 local = new Vector3(corner < 2 ? half.x : -half.x, corner % 2 == 0 ? half.y : -half.y, 0);
                Vector2 d = (Vector2)Camera.main.WorldToScreenPoint(item.transform.TransformPoint(local)) - centre;
                if (Mathf.Abs(d.x) > Rect.sizeDelta.x * 0.5f || Mathf.Abs(d.y) > Rect.sizeDelta.y * 0.5f)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
