namespace Quarovan.Geometry
{
    /// <summary>
    /// Valid geometry indexes searched from a line
    /// </summary>
    public enum IndexSearchType
    {
        /// <summary>
        /// Index order relative to the reference point on the line.
        /// </summary>
        Before,   // "left" from the references point
        After     // "right" from the references point
    }
}
