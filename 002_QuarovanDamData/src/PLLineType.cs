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

        /// <summary>
        /// A line to check the made lines against (such as one read from gauges); the PL-lines
        /// creator does not make it.
        /// </summary>
        Validation,
    }
}
