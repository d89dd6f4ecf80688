/*
 * Lists every shape category. Shapes is computed once for the class, and Start clones the hidden
 * group template once per category key, passing in that category's shape names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SVGShapePanel : EditorPanel<SVGShapePanel>
{
    public static readonly Dictionary<string, List<string>> Shapes = ShapeEnum.GetShapes();
    public SVGShapeGroup prefab;
    void Start()
    {
        prefab.gameObject.SetActive(false);
        foreach (var item in Shapes)
        {
            var go = Instantiate(prefab, prefab.transform.parent);
            go.gameObject.SetActive(true);
            go.SetData(item.Key, item.Value);
        }
    }
}
