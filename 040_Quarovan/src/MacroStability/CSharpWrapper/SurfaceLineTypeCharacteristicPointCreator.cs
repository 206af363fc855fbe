/*
 * Converts one surface-line characteristic point into its XML counterpart, mapping its type
 * through CharacteristicPointTypeCreator and its position through Point2DCreator. A null point
 * returns null, so a projected list keeps a null entry in that slot.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class SurfaceLineTypeCharacteristicPointCreator
    {
        public static SurfaceLineTypeCharacteristicPoint Create(SurfaceLineCharacteristicPoint point)
        {
            if (point == null)
            {
                return null;
            }

            return new SurfaceLineTypeCharacteristicPoint
            {
                CharacteristicPointType = CharacteristicPointTypeCreator.Create(point.CharacteristicPointType),
                GeometryPoint = Point2DCreator.Create(point.GeometryPoint)
            };
        }
    }
}
