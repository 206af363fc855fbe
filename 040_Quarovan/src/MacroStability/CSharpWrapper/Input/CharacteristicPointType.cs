/*
 * Kinds of characteristic points, listed from the outside surface level over the dike and ditch to
 * the inside surface level.
 */
namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Kinds of characteristic points of a surface line.
    /// </summary>
    public enum CharacteristicPointType
    {
        /// <summary>
        /// As the first member, None has the value 0, so it is the default of this enum.
        /// </summary>
        None,
        SurfaceLevelOutside,
        DikeToeAtRiver,
        DikeTopAtRiver,
        ShoulderBaseOutside,
        ShoulderTopOutside,
        TrafficLoadOutside,
        TrafficLoadInside,
        DikeTopAtPolder,
        ShoulderBaseInside,
        ShoulderTopInside,
        DikeToeAtPolder,
        DitchDikeSide,
        BottomDitchDikeSide,
        BottomDitchPolderSide,
        DitchPolderSide,
        SurfaceLevelInside
    }
}
