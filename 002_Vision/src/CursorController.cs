/*
 * Sets the mouse cursor by CursorType: Awake maps each entry's type to its index in Cursors, and
 * ChangeCursor passes the matching entry to Cursor.SetCursor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CursorController : MonoBehaviour
{

    public CursorAnimation[] Cursors;
    public Dictionary<CursorType, int> CursorDictionary = new Dictionary<CursorType, int>();
    private void Awake()
    {
        for (int i = 0; i < Cursors.Length; i++)
        {
            // Add throws on a repeated type, so each type may appear once in Cursors.
            CursorDictionary.Add(Cursors[i].type, i);
        }
    }
    private void Start()
    {
        ChangeCursor(CursorType.Arrow);
    }

    public void ChangeCursor(CursorType cursorFind)
    {
        if (CursorDictionary.ContainsKey(cursorFind))
        {
            var index = CursorDictionary[cursorFind];
            Cursor.SetCursor(Cursors[index].cursor, Cursors[index].hotspot, Cursors[index].cursorMode);
        }
        else
        {
            // Types with no entry fall back to entry 0.
            Cursor.SetCursor(Cursors[0].cursor, Cursors[0].hotspot, Cursors[0].cursorMode);
        }
    }
}
