namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that describes a certain characteristic point on the surface line.
    /// </summary>
    public class SurfaceLineCharacteristicPoint
    {
        /// <summary>
        /// Gets or sets the geometry point on the surface line geometry where the soil will be present.
        /// </summary>
        public Point2D GeometryPoint { get; set; }

        /// <summary>
        /// Gets or sets the characteristic point type.
        /// </summary>
        public CharacteristicPointType CharacteristicPointType { get; set; }
    }
}
