/// <summary>
/// What an editor menu entry is.
/// </summary>
public enum MenuItemType
{
    Button,
    Toggle,
    Separator,
}
