/*
 * Three label components that show a font's display name by polling another text component in
 * FixedUpdate. The followed text is treated as a font key. Whenever it differs from the last key
 * handled, the label text is set to FontManager's display name, and FontNameLabel and
 * FontNameLabelUGUI also switch their own font to match. They differ in what they follow: a parent
 * TMP_Text, the TMP_Text found searching upward from Start, or a parent legacy Text.
 */
using System.Security.AccessControl;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


[DisallowMultipleComponent]
[RequireComponent(typeof(TMP_Text))]
public class FontNameLabel: MonoBehaviour{
    [SerializeField]
    TMP_Text txtComponent;
    [SerializeField]
    TMP_Text follow;

    protected string displayedName = string.Empty;

    protected TMP_Text m_TextComponent
    {
        get{
            // Resolves the component lazily and caches it, so an unset serialized field falls back
            // to this object's own TMP_Text.
            if (!txtComponent)
                return txtComponent = GetComponent<TMP_Text>();

            return txtComponent;
        }
    }

    protected TMP_Text m_Follow{
        get {
            // If the parent has no TMP_Text, this stays null and fontString is null. FixedUpdate
            // then returns early on each tick and retries the lookup next time.
            if (!follow)
                return follow = transform.parent.GetComponent<TMP_Text>();

            return follow;
        }
    }

    protected string fontString { get { return m_Follow?.text; } }

    void FixedUpdate()
    {
        if (string.IsNullOrEmpty(fontString) || fontString.Equals(displayedName))
            return;

        m_TextComponent.text = FontManager.GetDisplayName(fontString);
        
        m_TextComponent.font = FontManager.GetVisionFont(fontString);

        displayedName = fontString;
        Debug.Log(name+"Reset " + displayedName);
    }
}

public class FontNameLabelDisplay : MonoBehaviour
{
    TMP_Text tmpro;
    Text m_TextComponent;
    string fontString { get { return tmpro.text; } }
    string displayedName = string.Empty; 

    void Start()
    {
        tmpro = GetComponentInParent<TMP_Text>();
        m_TextComponent = GetComponent<UnityEngine.UI.Text>();
    }

    void FixedUpdate()
    {
        if (string.IsNullOrEmpty(fontString) || fontString.Equals(displayedName))
            return;

        m_TextComponent.text = FontManager.GetDisplayName(fontString);
        // Unlike the other two labels, this one changes only the text and leaves the font as it
        // is.
        displayedName = fontString;
    }
}

[DisallowMultipleComponent]
[RequireComponent(typeof(TMP_Text))]
public class FontNameLabelUGUI : MonoBehaviour
{
    [SerializeField]
    TMP_Text txtComponent;
    [SerializeField]
    Text follow;

    protected string displayedName = string.Empty;

    protected TMP_Text m_TextComponent
    {
        get{
            if (!txtComponent)
                return txtComponent = GetComponent<TMP_Text>();

            return txtComponent;
        }
    }

    protected Text m_Follow{
        get {
            if (!follow)
                return follow = transform.parent.GetComponent<Text>();

            return follow;
        }
    }

    protected string fontString { get { return m_Follow?.text; } }

    void FixedUpdate()
    {
        if (string.IsNullOrEmpty(fontString) || fontString.Equals(displayedName))
            return;

        m_TextComponent.text = FontManager.GetDisplayName(fontString);
        
        m_TextComponent.font = FontManager.GetVisionFont(fontString);

        displayedName = fontString;
        Debug.Log(name+" Reset " + displayedName);
    }
}
