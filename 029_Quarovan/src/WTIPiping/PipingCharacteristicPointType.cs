namespace Quarovan.WTIPiping
{
    /// <summary>
    /// The role of a point on a <see cref="PipingSurfaceLine"/>. The numbers match those of the
    /// same points in the geotechnics surface line, so a mapping can cast.
    /// </summary>
    public enum PipingCharacteristicPointType
    {
        None = 0,
        ShoulderBaseInside = 13,
        DikeToeAtPolder = 15,
        DitchDikeSide = 16,
        BottomDitchDikeSide = 17,
        BottomDitchPolderSide = 18,
        DitchPolderSide = 19
    }
}
