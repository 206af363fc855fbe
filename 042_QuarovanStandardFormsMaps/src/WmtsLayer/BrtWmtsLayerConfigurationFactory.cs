/*
 * Produces WMTS tile layer configurations for three background map variants (standard, gray and
 * pastel) that share one capabilities URL. Each public method picks a variant. The private
 * overload looks up that variant's identifier, display name and cache subdirectory in a dictionary
 * filled in the constructor. It wraps them with the PNG format in a LayerData and passes that to
 * the base class's CreateLayerConfiguration.
 */
using System.Collections.Generic;
using System.IO;
using Quarovan.Standard.Forms.Maps.BruTile.Configurations;

namespace Quarovan.Standard.Forms.Maps.WmtsLayer
{
    public class BrtWmtsLayerConfigurationFactory : WmtsLayerConfigurationFactoryBase
    {
        /// <summary>
        /// Immutable triple of the layer identifier requested from the service, the name shown for
        /// the layer and the cache subdirectory name.
        /// </summary>
        private class BrtWmtsLayerConfigurationData
        {
            public BrtWmtsLayerConfigurationData(
                string capabilityIdentifier,
                string fullName,
                string cacheSubdirectory)
            {
                CapabilityIdentifier = capabilityIdentifier;
                FullName = fullName;
                CacheSubdirectory = cacheSubdirectory;
            }

            public string CapabilityIdentifier { get; }
            public string FullName { get; }
            public string CacheSubdirectory { get; }
        }

        private enum MapLayerTypes
        {
            BrtStandard,
            BrtGray,
            BrtPastel
        }

        /// <summary>
        /// All three variants request PNG tiles.
        /// </summary>
        private const string preferredFormat = "image/png";
        /// <summary>
        /// The constructor fills this once with an entry for every MapLayerTypes value, so the
        /// indexer lookup in CreateLayerConfiguration finds each defined variant. A new enum member
        /// needs an entry here as well, or that lookup throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<MapLayerTypes, BrtWmtsLayerConfigurationData> configurationMapping;
        private readonly string capabilitiesUrl;

        public BrtWmtsLayerConfigurationFactory(string capabilitiesUrl)
        : base(capabilitiesUrl)
        {
            // https://download.pdok.nl/kadaster/brt-achtergrondkaart/wmts-brt-achtergrondkaart.html
            configurationMapping = new Dictionary<MapLayerTypes, BrtWmtsLayerConfigurationData>
            {
                {
                    MapLayerTypes.BrtStandard,
                    new BrtWmtsLayerConfigurationData(
                        "standaard(EPSG:28992)", "PDOK Achtergrondkaart", "brtachtergrondkaart")
                },

                {
                    MapLayerTypes.BrtGray,
                    new BrtWmtsLayerConfigurationData(
                        "grijs(EPSG:28992)", "PDOK Achtergrondkaart (grijs)", "brtachtergrondkaartgrijs")
                },

                {
                    MapLayerTypes.BrtPastel,
                    new BrtWmtsLayerConfigurationData(
                        "pastel(EPSG:28992)", "PDOK Achtergrondkaart (pastel)", "brtachtergrondkaartpastel")
                }
            };
            this.capabilitiesUrl = capabilitiesUrl;
        }

        /// <summary>
        /// Each public method is a thin wrapper that picks one variant, so callers never handle the
        /// private enum.
        /// </summary>
        public IConfiguration CreateStandardBackgroundWmtsLayerConfiguration()
        {
            return CreateLayerConfiguration(MapLayerTypes.BrtStandard);
        }

        public IConfiguration CreateGrayBackgroundWmtsLayerConfiguration()
        {
            return CreateLayerConfiguration(MapLayerTypes.BrtGray);
        }

        public IConfiguration CreatePastelBackgroundWmtsLayerConfiguration()
        {
            return CreateLayerConfiguration(MapLayerTypes.BrtPastel);
        }

        private IConfiguration CreateLayerConfiguration(MapLayerTypes mapLayerType)
        {
            var configurationData = configurationMapping[mapLayerType];
            var layerData = new LayerData(
                configurationData.FullName,
                // Do not change this identifier,
                // as it is used to retrieve the layer from the WMTS service.
                configurationData.CapabilityIdentifier,
                preferredFormat);
            // Each variant gets its own subdirectory under a shared parent, so cached tiles of
            // different variants never mix. For example, gray resolves to the parent combined with
            // brtachtergrondkaartgrijs.
            var cacheFileDirectory =
                GetCacheFileDirectory(configurationData.CacheSubdirectory);

            return CreateLayerConfiguration(layerData, capabilitiesUrl, cacheFileDirectory);
        }

        private static string GetCacheFileDirectory(string layerShortName)
        {
            return Path.Combine("Nationaal Georegister (GeoData)", layerShortName);
        }
    }
}
