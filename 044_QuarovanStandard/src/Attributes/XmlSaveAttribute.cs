/*
 * Marker attribute with no members, allowed only on properties.
 */
using System;

namespace Quarovan.Standard.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class XmlSaveAttribute : Attribute
    { }
}
