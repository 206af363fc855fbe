using System;
using System.Drawing;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// The colour an enum member is drawn in (in charts and maps).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ColorAttribute : Attribute
    {
        public ColorAttribute(KnownColor color)
        {
            Color = color;
        }

        public KnownColor Color { get; }
    }
}
