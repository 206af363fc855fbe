namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The kind of Dupuit calculation: the regular one, or the one for a thick (impermeable) cover
    /// layer.
    /// </summary>
    public enum DupuitCalculationType
    {
        Regular,
        Thick,
    }
}
