namespace Quarovan.Standard.Maps
{
    public enum MapProjection
    {
        DutchRD,
        WebMercator,
        WGS1984,
        Belge_Lambert_1972,
        /// <summary>
        /// Fixed at 999 so it stays apart from the named projections numbered from zero.
        /// </summary>
        Custom = 999,
        /// <summary>
        /// The projection of the data as imported, which is kept as the custom projection.
        /// </summary>
        Original = Custom
    }
}
