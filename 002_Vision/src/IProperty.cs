using System;
using UnityEngine;

namespace Vision.Module
{
    /// <summary>
    /// One row of a property sheet, laid out by its container.
    /// </summary>
    public interface IProperty
    {
        int Height { get; }
        /// <summary>
        /// The centre of the row.
        /// </summary>
        int Location { get; set; }
        string PropertyType { get; }
        void Create(RectTransform parent);
    }

    public interface IProperty<T> : IProperty
    {
        T value { get; set; }
        Action<T> OnValueChanged { get; set; }
        void SetValue(T value);
    }
}
