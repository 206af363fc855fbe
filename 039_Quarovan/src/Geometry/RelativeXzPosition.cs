namespace Quarovan.Geometry
{
    /// <summary>
    /// Relative Position of a geometry curve or point, relative to the geometry line
    /// </summary>
    public enum RelativeXzPosition 
    {
        /// <summary>
        /// The explicit values fix each position's number, so the numbers stay the same if the
        /// members are reordered.
        /// </summary>
        OnGeometricLine       = 0,             
        AboveGeometricLine    = 1,   
        BelowGeometricLine    = 2,
        /// <summary>
        /// Outside the X range of the geometric line.
        /// </summary>
        BeyondGeometricLine   = 3     
    }
 
}
