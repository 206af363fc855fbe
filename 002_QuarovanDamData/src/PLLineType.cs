namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The piezometric lines (PL-lines) of a cross-section.
    /// </summary>
    public enum PLLineType
    {
        PL1,
        PL2,
        PL3,
        PL4,
    }
}
