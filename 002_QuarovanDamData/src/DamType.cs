namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The kind of dam or dike a location lies on; it selects the expert-knowledge rules for the PL-lines.
    /// </summary>
    public enum DamType
    {
        Primary,
        Regional,
        Waterboard,
        Dike,
        D,
        Simple,
        SemiHomogenous,
        ClayDam,
        Eind,
        H1,
        Macrostability,
        Default,
    }
}
