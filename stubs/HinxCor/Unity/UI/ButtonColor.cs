// Replaces the maker's HinxCor library (HinxCor.Unity.UI.ButtonColor), written from its callers.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace HinxCor.Unity.UI
{
    /// <summary>One graphic of a button and its colour for each button state.</summary>
    [Serializable]
    public class ButtonColor
    {
        public Graphic target;
        public Color normal = new Color(1f, 1f, 1f, 1f);
        public Color pressed = new Color(1f, 1f, 1f, 1f);
        public Color disabled = new Color(1f, 1f, 1f, 1f);

        /// <summary>Gives the target the colour of the state (nothing when there is no target).</summary>
        public void Handler(ButtonStates state)
        {
            if (target == null)
            {
                return;
            }
            target.color = state == ButtonStates.Pressed ? pressed : state == ButtonStates.Disabled ? disabled : normal;
        }
    }
}
