/*
 * Builds one titled group of shape thumbnails. SetData names the group, clones the hidden item
 * template once per shape name, and resizes the group's RectTransform to fit the rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SVGShapeGroup : MonoBehaviour
{
    public Text titleText;
    public SVGShapeItem Prefab;


    void Start()
    {
        Prefab.gameObject.SetActive(false);
    }

    public void SetData(string titleName, List<string> shapeNames)
    {
        this.name = titleText.text = titleName;

        DisplayShape(shapeNames);
    }

    private void DisplayShape(List<string> shapeNames)
    {
        for (int i = 0; i < shapeNames.Count; i++)
        {
            SVGShapeItem item = GetItem();
            item.SetSVG(shapeNames[i]);
        }
        // The row count is count/5+1 using integer division. For example, 7 shapes give 2 rows and
        // a height of 24+96=120. Exactly 5 shapes also give 2 rows, and 0 shapes give 1 row with a
        // height of 72.
        int x = shapeNames.Count / 5 + 1;
        int y = 24 + (x * 48);
        (transform as RectTransform).sizeDelta = new Vector2(264, y);
    }

    private SVGShapeItem GetItem()
    {
        // Clones go under the template's parent, so they join the same layout.
        SVGShapeItem item = Instantiate(Prefab, Prefab.transform.parent);
        item.gameObject.SetActive(true);
        return item;
    }
}
