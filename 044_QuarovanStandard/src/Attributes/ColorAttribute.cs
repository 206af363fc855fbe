using System;
using System.Drawing;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// The display colour of an enum value, for example of a point type in charts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
    public class ColorAttribute : Attribute
    {
        public ColorAttribute(KnownColor color)
        {
            Color = color;
        }

        public KnownColor Color { get; }
    }
}
