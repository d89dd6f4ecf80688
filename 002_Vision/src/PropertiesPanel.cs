using System;
using System.Collections;
using System.Collections.Generic;
using Vision.Module;

/// <summary>
/// Panel for record items in a app
/// </summary>
public class PropertiesPanel : PropertiesPanelContainer
{
    public PropertiesPanel()
    {

    }
}
/// <summary>
/// a simple base class of panel
/// </summary>
public class PropertiesPanelContainer : IPropertiesContainer, IEnumerator<IProperty>, IList<IProperty>
{
    /// <summary>
    /// Holds the properties in insertion order. Indexing, enumeration and DrawNext all read this
    /// same list.
    /// </summary>
    List<IProperty> m_Dats;
    public PropertiesPanelContainer()
    {
        m_Dats = new List<IProperty>();
        Reset();
    }
    public IEnumerator<IProperty> GetEnumerator()
    {
        return m_Dats.GetEnumerator();
    }

    protected int m_CurrentPosition { get; set; }
    /// <summary>
    /// Starts before the first item, as after Reset. A negative position is clamped to 0 when read.
    /// </summary>
    public int CurrentPosition { get {
            if (m_CurrentPosition < 0)
                m_CurrentPosition = 0;//prevent error
            return m_CurrentPosition;
        } }
    public void Dispose()
    {
       
    }
    /// <summary>
    /// Moves forward first and then returns the item, so the first call after Reset returns index
    /// 0. Returns null once the list is used up.
    /// </summary>
    public IProperty DrawNext()
    {
        var NextCanMoveTo = MoveNext();
        if (NextCanMoveTo)
        {
            return Current;
        }
        else return null;
    }
    public bool MoveNext()
    {
        // Increments even when past the end, so repeated calls keep going further beyond Count.
        m_CurrentPosition++;
        if (m_CurrentPosition < m_Dats.Count)
            return true;
        else
            return false;
    }
    object IEnumerator.Current => Current;


    /// <summary>
    /// Enumeration uses the list's own enumerator and does not touch CurrentPosition.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return m_Dats.GetEnumerator();
    }

    public void Clear()
    {
        m_Dats.Clear();
    }

    public void Reset()
    {
        // Sets the position before the first item, so MoveNext reaches item 0 first.
        m_CurrentPosition = -1;
    }
    /// <summary>
    /// return the properties added
    /// </summary>
    public ICollection<IProperty> properties => m_Dats;

    public void Add(IProperty item)
    {
        m_Dats.Add(item);
    }
    public void AddRange(IEnumerable<IProperty> collection)
    {
        m_Dats.AddRange(collection);
    }


    public bool Contains(IProperty item)
    {
        return m_Dats.Contains(item);
    }

    public void CopyTo(IProperty[] array, int arrayIndex)
    {
        m_Dats.CopyTo(array,arrayIndex);
    }

    public void Insert(int index, IProperty item)
    {
        m_Dats.Insert(index, item);
    }

    public bool Remove(IProperty item)
    {
        return m_Dats.Remove(item);
    }
    public void RemoveAt(int index)
    {
        m_Dats.RemoveAt(index);
    }
    public bool IsReadOnly => false;

    public IProperty this[int index]
    {
        get => m_Dats[index];
        set => m_Dats[index] = value;
    }
    public int IndexOf(IProperty item)
    {
        return m_Dats.IndexOf(item);
    }
 
    public int Count => m_Dats.Count;

    /// <summary>
    /// Throws ArgumentOutOfRangeException if the position is at or past Count.
    /// </summary>
    public IProperty Current => this[CurrentPosition];
}
