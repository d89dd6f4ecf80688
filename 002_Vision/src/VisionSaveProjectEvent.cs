/*
 * A serialisable UnityEvent whose listeners receive a bool and a string.
 */
using UnityEngine;
using UnityEngine.Events;

public class VisionSaveProjectEvent : UnityEvent<bool,string>
{
    
}
