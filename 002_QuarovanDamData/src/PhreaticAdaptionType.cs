namespace Quarovan.Dam.Data
{
    /// <summary>
    /// How the phreatic line is adapted at a non water retaining object.
    /// </summary>
    public enum PhreaticAdaptionType
    {
        None,
        MakeEmpty,
        Horizontal,
        Right,
        XPointMovement,
        RaiseIfNWOIsOutsideDike,
        DitchWaterLevelOnPhreatic,
        ShortestUberlinePlusDrainageOnPhreatic,
    }
}
