/*
 * Text that sets its RectTransform to its preferred width and height each frame its string has
 * changed.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class AutoSizeText : UnityEngine.UI.Text
{
    void Update()
    {
        if (!String.Equals(read, text))
        {
            read = text;
            rectTransform.sizeDelta = new Vector2(preferredWidth , preferredHeight);
        }
    }

    string read = String.Empty;
}
