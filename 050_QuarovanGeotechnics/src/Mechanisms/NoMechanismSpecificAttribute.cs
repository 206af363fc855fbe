using System;

namespace Quarovan.Geotechnics.Mechanisms
{
    /// <summary>
    /// Marks an enum value (a characteristic point type) that belongs to no mechanism in particular,
    /// so it is left out of the per-mechanism lists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NoMechanismSpecificAttribute : Attribute {}
}
