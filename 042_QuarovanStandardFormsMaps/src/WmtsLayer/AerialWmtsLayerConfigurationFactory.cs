/*
 * Builds the tile layer configuration for an aerial photo WMTS layer from a capabilities URL. It
 * uses a fixed display name, layer identifier, JPEG format and cache subdirectory, and passes the
 * actual construction to the base class's CreateLayerConfiguration.
 */
using System.IO;
using Quarovan.Standard.Forms.Maps.BruTile.Configurations;

namespace Quarovan.Standard.Forms.Maps.WmtsLayer
{
    public class AerialWmtsLayerConfigurationFactory : WmtsLayerConfigurationFactoryBase
    {
        private readonly string capabilitiesUrl;

        public AerialWmtsLayerConfigurationFactory(string capabilitiesUrl)
        : base(capabilitiesUrl)
        {
            this.capabilitiesUrl = capabilitiesUrl;
        }

        public IConfiguration CreateWmtsLayerConfiguration()
        {
            var layerData = new LayerData(
                "PDOK luchtfoto",
                // https://service.pdok.nl/extra/cgi-free/luchtfoto-openbaar/wmts?request=getcapabilities&service=wmts
                // -> https://service.pdok.nl/hwh/luchtfotorgb/wmts/v1_0
                // -> https://service.pdok.nl/hwh/luchtfotorgb/wmts/v1_0?request=GetCapabilities&service=wmts
                "2016_ortho25(EPSG:28992)",
                "image/jpeg"
            );
            var cacheFileDirectory = Path.Combine("Nationaal Georegister (LuchtFoto)", "PDOK-achtergrond luchtfoto");
            // The cache directory is a relative two-level path joined with Path.Combine.
            return CreateLayerConfiguration(layerData, capabilitiesUrl, cacheFileDirectory);
        }
    }
}
