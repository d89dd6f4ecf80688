/*
 * Stretches an Image each frame into a one-unit-wide bar between two RectTransforms, centred at
 * their midpoint, with height equal to their distance.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ScreenSpace2PointConnector : MonoBehaviour
{
    public RectTransform from;
    public RectTransform to;
    Image Image;

    private void Awake()
    {
        Image = GetComponent<Image>();
    }
    void Update()
    {
        Sync();
    }

    void Sync()
    {
        Image.rectTransform.anchoredPosition = (from.anchoredPosition + to.anchoredPosition) / 2;

        var newSize = to.anchoredPosition - from.anchoredPosition;
        Image.rectTransform.sizeDelta = new Vector2(1, newSize.magnitude);
        float angle = Vector2.Angle(Vector2.up, newSize);
        // Vector2.Angle is unsigned, so a target to the right needs a negative, clockwise z turn.
        Image.transform.localEulerAngles = Vector3.forward * (newSize.x > 0 ? -angle : angle);
    }
}
