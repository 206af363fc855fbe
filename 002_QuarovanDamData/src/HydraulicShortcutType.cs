namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Whether the water of the boezem (the regional waterway) reaches the aquifer under the
    /// dike: a hydraulic shortcut (Bure) or not.
    /// </summary>
    public enum HydraulicShortcutType
    {
        NoBure,
        Bure,
    }
}
