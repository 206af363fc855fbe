namespace Quarovan.Geotechnics.WaternetCreator
{
    /// <summary>
    /// Whether the waternet of a location is made by a creator from the location's data, kept from
    /// the prestresses, or entered by hand.
    /// </summary>
    public enum WaternetCreationMode
    {
        CreateNew,
        UsePrestresses,
        Manual
    }

    /// <summary>
    /// How the phreatic (PL) lines are made: from PL lines 2 and 4, or by the 2011 method.
    /// </summary>
    public enum PlLineCreationMethod
    {
        UsePlLine24,
        Wti2011
    }

    /// <summary>
    /// Adaption of the phreatic line; none by default.
    /// </summary>
    public enum PhreaticAdaptionType
    {
        None
    }

    /// <summary>
    /// The material of the dike and of its subsoil, which sets the course of the phreatic line.
    /// </summary>
    public enum DikeSoilScenario
    {
        ClayDikeOnClay,
        SandDikeOnClay,
        ClayDikeOnSand,
        SandDikeOnSand,
        HomogenousSand
    }
}
