using System.Collections.Generic;

namespace Vision.Module
{
    /// <summary>
    /// A sheet of properties drawn one after another.
    /// </summary>
    public interface IPropertiesContainer : IEnumerable<IProperty>
    {
        ICollection<IProperty> properties { get; }
        int CurrentPosition { get; }
        IProperty DrawNext();
        void AddRange(IEnumerable<IProperty> collection);
    }
}
