/*
 * Declares concrete one-argument UnityEvent subclasses for colors, bools, strings, ints, floats,
 * toggles and objects; those marked Serializable can be stored by Unity's serializer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UnityColorEvent : UnityEvent<Color> { }
[Serializable]
public class UnityBoolEvent : UnityEvent<bool> { }
[Serializable]
public class UnityStringEvent : UnityEvent<string> { }
[Serializable]
public class UnityIntEvent : UnityEvent<int> { }
[Serializable]
public class UnityFloatEvent : UnityEvent<float> { }
[Serializable]
public class UnityToggleEvent : UnityEvent<Toggle> { }
public class UnityObjectEvent : UnityEvent<object> { }
