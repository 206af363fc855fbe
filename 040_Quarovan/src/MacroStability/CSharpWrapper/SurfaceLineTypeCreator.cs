/*
 * Converts a surface line into SurfaceLineType and carries over only its characteristic points,
 * each converted by SurfaceLineTypeCharacteristicPointCreator. A null line, or a null point list,
 * gives null.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System.Linq;
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class SurfaceLineTypeCreator
    {
        public static SurfaceLineType Create(SurfaceLine surfaceLine)
        {
            if (surfaceLine == null)
            {
                return null;
            }

            return new SurfaceLineType
            {
                CharacteristicPoints = surfaceLine.CharacteristicPoints?.Select(SurfaceLineTypeCharacteristicPointCreator.Create).ToArray()
            };
        }
    }
}
