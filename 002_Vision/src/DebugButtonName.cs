/*
 * Writes the given button name to the Unity console log.
 */
using TMPro;
using UnityEngine;

public class DebugButtonName : MonoBehaviour
{
    public void Debug(string buttonName)
    {
        UnityEngine.Debug.Log(buttonName);
    }
}
