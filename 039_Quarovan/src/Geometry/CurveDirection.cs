namespace Quarovan.Geometry
{
    /// <summary>
    /// Direction values of geometry curves of a geometry surface (used for hydro-dynamic calculations)
    /// </summary>
    public enum CurveDirection
    {
        /// <summary>
        /// Direction not yet determined; it is the only value that is explicitly numbered.
        /// </summary>
        Unknown = -1,
        Forward,         // parallel with 'H-curve'
        Reverse          // not parallel with 'H-curve'
    }
}
