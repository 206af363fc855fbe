/*
 * Maps the input orientation, Inwards or Outwards, to OrientationType. Any other value, such as an
 * integer cast to the enum, throws InvalidEnumArgumentException naming the parameter, the value
 * and the enum type.
 */
using System.ComponentModel;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class OrientationTypeCreator
    {
        public static OrientationType Create(Input.Orientation orientation)
        {
            switch (orientation)
            {
                case Input.Orientation.Inwards:
                    return OrientationType.Inwards;
                case Input.Orientation.Outwards:
                    return OrientationType.Outwards;
                default:
                    throw new InvalidEnumArgumentException(nameof(orientation), (int) orientation,
                        typeof(Input.Orientation));
            }
        }
    }
}
