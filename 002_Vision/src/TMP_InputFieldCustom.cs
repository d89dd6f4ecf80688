using TMPro;

namespace Vision.Unity
{
    /// <summary>
    /// The input field of a text item: the text typed into it is what the item shows.
    /// </summary>
    public class TMP_InputFieldCustom : TMP_InputField
    {
    }
}
