/*
 * Resets the Graphic to its native size every LateUpdate, caching the component once found.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class UIImageNativeSize : MonoBehaviour
{

    void LateUpdate()
    {
        if (!graphic)
        {
            graphic = GetComponent<Graphic>();
        }

        if (graphic)
        {
            graphic.SetNativeSize();
        }


    }

    Graphic graphic;
}
