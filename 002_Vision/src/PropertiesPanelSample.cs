/*
 * Stacks panel properties downward from position; e.g. height 25 at 100 gets Location 87, then
 * position becomes 75.
 */
using UnityEngine;
using Vision.Module;

public class PropertiesPanelSample 
{
    private PropertiesPanel virtualPanel;
    public RectTransform Rect;

    public int position;

    void Draw()
    {
        foreach (var item in virtualPanel)
        {
            item.Location = position - item.Height / 2 - item.Height % 2;
            position = position - item.Height;
            item.Create(Rect);
        }
    }
}
