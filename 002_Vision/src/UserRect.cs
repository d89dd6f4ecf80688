using UnityEngine;

/// <summary>
/// A screen area of the player's interface that tells whether the mouse is over it.
/// </summary>
public class UserRect : MonoBehaviour
{
    /// <summary>
    /// The mouse is inside the rectangle, which lies in screen pixels around its object's position.
    /// </summary>
    public bool MouseOn
    {
        get
        {
            var rect = (RectTransform)transform;
            Vector2 offset = UserInputUtility.MousePositionv2 - (Vector2)rect.position;
            Vector2 half = rect.sizeDelta / 2;
            return Mathf.Abs(offset.x) <= half.x && Mathf.Abs(offset.y) <= half.y;
        }
    }
}
