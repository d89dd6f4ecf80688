// Stands in for the Unity engine: UnityEngine.UI.Graphic, the base of the drawn UI components
// (nothing is drawn; they keep colour and size).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = new Color(1f, 1f, 1f, 1f);

        // The canvas renderer's alpha, apart from color; CrossFadeAlpha sets it.
        internal float canvasRendererAlpha = 1f;

        // The vertex colour, alpha included.
        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // Takes the target alpha at once whatever the duration: nothing is drawn in between.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRendererAlpha = alpha;
        }

        public virtual void SetNativeSize()
        {
        }
    }
}
