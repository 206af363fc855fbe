/*
 * Exposes a settable raster string plus read-only type, data type and identifier.
 */
namespace Quarovan.Standard.Maps
{
    public interface IHasRaster
    {
        string Raster {get;set;}
        string RasterType { get; }
        string RasterDataType { get; }
        string RasterId { get; }
    }


}
