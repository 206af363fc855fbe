namespace Quarovan.Geometry
{   
    /// <summary>
    /// Used to identify what type oif geometry is being dealt with
    /// </summary>
    public enum GeometryType
    {        
        #region Stability

        /// <summary>
        /// Stability
        /// </summary>
        Stability = 0,

        /// <summary>
        /// GeoTechnics
        /// </summary>
        GeoTechnics = 1,

        Soils = 2,

        Waternet = 3

        #endregion
    }
}
