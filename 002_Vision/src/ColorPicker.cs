namespace Evravel
{
    /// <summary>
    /// The colour picker panel; the selection stays as it is while the picker is open.
    /// </summary>
    public class ColorPicker : EditorPanel<ColorPicker>
    {
    }
}
