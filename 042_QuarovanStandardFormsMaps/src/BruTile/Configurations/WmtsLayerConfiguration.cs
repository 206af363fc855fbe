using BruTile;

namespace Quarovan.Standard.Forms.Maps.BruTile.Configurations
{
    /// <summary>
    /// A tile source found in a WMTS capabilities document, with the address of that document.
    /// </summary>
    public class WmtsLayerConfiguration : IConfiguration
    {
        public WmtsLayerConfiguration(string capabilitiesUrl, ITileSource tileSource)
        {
            CapabilitiesUrl = capabilitiesUrl;
            TileSource = tileSource;
        }

        public string CapabilitiesUrl { get; }

        public ITileSource TileSource { get; }
    }
}
