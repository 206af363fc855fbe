/*
 * Maps each characteristic point value of the wrapper input enum to the kernel XML enum value with
 * the same name. The mapping is one to one, so adding a member to either enum needs a matching
 * case here. None maps to None, so no point is still a valid value and does not throw. Only a
 * value with no case throws, such as an integer cast to the enum that has no named member.
 */
using System.ComponentModel;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;
using CharacteristicPointTypeInput = Quarovan.MacroStability.CSharpWrapper.Input.CharacteristicPointType;
using CharacteristicPointTypeStability = Quarovan.MacroStability.Io.XmlInput.CharacteristicPointType;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class CharacteristicPointTypeCreator
    {
        public static CharacteristicPointTypeStability Create(CharacteristicPointTypeInput characteristicPoint)
        {
            // Each case is written out, so values are matched by name and not by their numeric
            // values, which may differ between the two enums.
            switch (characteristicPoint)
            {
                case CharacteristicPointTypeInput.DikeTopAtPolder:
                    return CharacteristicPointTypeStability.DikeTopAtPolder;
                case CharacteristicPointTypeInput.DikeToeAtPolder:
                    return CharacteristicPointTypeStability.DikeToeAtPolder;
                case CharacteristicPointTypeInput.DikeTopAtRiver:
                    return CharacteristicPointTypeStability.DikeTopAtRiver;
                case CharacteristicPointTypeInput.DikeToeAtRiver:
                    return CharacteristicPointTypeStability.DikeToeAtRiver;
                case CharacteristicPointTypeInput.TrafficLoadInside:
                    return CharacteristicPointTypeStability.TrafficLoadInside;
                case CharacteristicPointTypeInput.TrafficLoadOutside:
                    return CharacteristicPointTypeStability.TrafficLoadOutside;
                case CharacteristicPointTypeInput.DitchDikeSide:
                    return CharacteristicPointTypeStability.DitchDikeSide;
                case CharacteristicPointTypeInput.BottomDitchDikeSide:
                    return CharacteristicPointTypeStability.BottomDitchDikeSide;
                case CharacteristicPointTypeInput.DitchPolderSide:
                    return CharacteristicPointTypeStability.DitchPolderSide;
                case CharacteristicPointTypeInput.BottomDitchPolderSide:
                    return CharacteristicPointTypeStability.BottomDitchPolderSide;
                case CharacteristicPointTypeInput.ShoulderBaseInside:
                    return CharacteristicPointTypeStability.ShoulderBaseInside;
                case CharacteristicPointTypeInput.ShoulderTopInside:
                    return CharacteristicPointTypeStability.ShoulderTopInside;
                case CharacteristicPointTypeInput.ShoulderBaseOutside:
                    return CharacteristicPointTypeStability.ShoulderBaseOutside;
                case CharacteristicPointTypeInput.ShoulderTopOutside:
                    return CharacteristicPointTypeStability.ShoulderTopOutside;
                case CharacteristicPointTypeInput.SurfaceLevelOutside:
                    return CharacteristicPointTypeStability.SurfaceLevelOutside;
                case CharacteristicPointTypeInput.SurfaceLevelInside:
                    return CharacteristicPointTypeStability.SurfaceLevelInside;
                case CharacteristicPointTypeInput.None:
                    return CharacteristicPointTypeStability.None;
                // Any value not listed, for example (CharacteristicPointTypeInput)99, throws
                // InvalidEnumArgumentException reporting 99 and the input enum type, so unknown
                // values are not silently mapped to None.
                default:
                    throw new InvalidEnumArgumentException(nameof(characteristicPoint), (int)characteristicPoint, typeof(CharacteristicPointTypeInput));
            }
        }
    }
}
