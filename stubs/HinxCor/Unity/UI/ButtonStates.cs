// Replaces the maker's HinxCor library (HinxCor.Unity.UI.ButtonStates), written from its callers.
namespace HinxCor.Unity.UI
{
    /// <summary>What a UserButton is doing, for the styles that colour it.</summary>
    public enum ButtonStates
    {
        Normal,
        Pressed,
        Disabled,
    }
}
