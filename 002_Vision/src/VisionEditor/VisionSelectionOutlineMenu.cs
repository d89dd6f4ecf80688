using UnityEngine;

namespace VisionEditor
{
    /// <summary>
    /// The small menu shown by the selection's outline, a box on the screen placed by its offset
    /// from the screen's centre.
    /// </summary>
    public class VisionSelectionOutlineMenu : MonoBehaviour
    {
        private static VisionSelectionOutlineMenu menu;

        private void Awake()
        {
            menu = this;
        }

        /// <summary>
        /// The pointer is over the menu while it is shown, so a click there is the menu's and
        /// leaves the selection alone.
        /// </summary>
        public static bool MouseHover
        {
            get
            {
                if (!menu || !menu.gameObject.activeInHierarchy)
                {
                    return false;
                }
                RectTransform rect = menu.transform as RectTransform;
                Vector2 d = UserInputUtility.MousePositionv2 - new Vector2(Screen.width, Screen.height) * 0.5f - rect.anchoredPosition;
                return Mathf.Abs(d.x) <= rect.sizeDelta.x * 0.5f && Mathf.Abs(d.y) <= rect.sizeDelta.y * 0.5f;
            }
        }
    }
}
