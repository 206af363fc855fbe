using BruTile;

namespace Quarovan.Standard.Forms.Maps.BruTile.Configurations
{
    /// <summary>
    /// Where a web tile layer gets its tiles.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>
        /// Null when the capabilities held no matching layer; the layer then stays empty.
        /// </summary>
        ITileSource TileSource { get; }
    }
}
