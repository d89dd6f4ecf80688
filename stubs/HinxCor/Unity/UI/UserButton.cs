// Replaces the maker's HinxCor library (HinxCor.Unity.UI.UserButton), written from its callers.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HinxCor.Unity.UI
{
    /// <summary>A button that tells its state, for styles that poll it (UserButtonStyle).</summary>
    public class UserButton : Button, IPointerDownHandler
    {
        private bool pressed;

        /// <summary>Disabled when not interactable; Pressed from a pointer press on it until the left button is up.</summary>
        public ButtonStates buttonState
        {
            get
            {
                if (!interactable)
                {
                    return ButtonStates.Disabled;
                }
                return pressed && Input.GetMouseButton(0) ? ButtonStates.Pressed : ButtonStates.Normal;
            }
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            pressed = true;
        }

        private void Update()
        {
            if (pressed && !Input.GetMouseButton(0))
            {
                pressed = false;
            }
        }
    }
}
