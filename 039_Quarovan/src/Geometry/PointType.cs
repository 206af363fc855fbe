namespace Quarovan.Geometry
{
    /// <summary>
    /// Geometry point positions:
    /// 2d model (X,Z)->PointType.XZ
    /// 3d model (X,Y)->PointType.XY
    /// </summary>
    public enum PointType
    {
        /// <summary>
        /// Horizontal (x,y) plane (2d view)
        /// </summary>
        XY,

        /// <summary>
        /// Vertical (x,z) plane (viewed as in 3d view, but then really 2d because now z is used in stead of y)
        /// </summary>
        XZ,
    }
}
