using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Changes to objects of this class are recorded by the data source manager.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TrackChangesAttribute : Attribute
    {
    }
}
