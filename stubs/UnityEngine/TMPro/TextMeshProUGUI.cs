// Stands in for the Unity engine: TextMesh Pro's TMPro.TextMeshProUGUI, the concrete UI text
// component that a GetComponent<TMP_Text>() finds.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
