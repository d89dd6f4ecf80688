using System;
using UnityEngine;

/// <summary>
/// The key checks behind InputEntry: single keys, and combinations of keys held together.
/// </summary>
public static class Events
{
    public enum EventState
    {
        Update,
    }

    [Serializable]
    public class SKFKey
    {
        public KeyCode keyCode;
    }

    /// <summary>
    /// Keys that are held together; the last one is the trigger.
    /// </summary>
    [Serializable]
    public class SKFKeyCombo
    {
        public SKFKey[] keys;
    }

    public static bool AnyKeyOrMouseDown()
    {
        return Input.anyKeyDown;
    }

    public static bool AnyKeyOrMouseUp()
    {
        foreach (KeyCode code in Enum.GetValues(typeof(KeyCode)))
            if (Input.GetKeyUp(code)) return true;
        return false;
    }

    /// <summary>
    /// True while every key of one of the combos is held.
    /// </summary>
    public static bool matches(SKFKeyCombo[] combos)
    {
        return Any(combos, c => Array.TrueForAll(c.keys, Press));
    }

    /// <summary>
    /// True in the frame the last key of a combo goes down while the others are held, as a
    /// button fires once per press.
    /// </summary>
    public static bool matchesButton(SKFKeyCombo[] combos)
    {
        return Any(combos, c => c.keys.Length > 0 && KeyDown(c.keys[c.keys.Length - 1]) && Array.TrueForAll(c.keys, Press));
    }

    /// <summary>
    /// True in a frame where a combo's keys are all held and any of them has just gone down.
    /// </summary>
    public static bool matchesCombo(SKFKeyCombo[] combos)
    {
        return Any(combos, c => Array.TrueForAll(c.keys, Press) && Array.Exists(c.keys, KeyDown));
    }

    public static bool KeyDown(SKFKey key)
    {
        return Input.GetKeyDown(key.keyCode);
    }

    public static bool Press(SKFKey key)
    {
        return Input.GetKey(key.keyCode);
    }

    public static bool KeyUp(SKFKey key)
    {
        return Input.GetKeyUp(key.keyCode);
    }

    private static bool Any(SKFKeyCombo[] combos, Predicate<SKFKeyCombo> test)
    {
        return combos != null && Array.Exists(combos, c => c != null && c.keys != null && test(c));
    }
}
