/*
 * Base for factories that build WMTS layer configurations from a service's capabilities document.
 * The constructor requires a non-blank capabilities URL; CreateLayerConfiguration downloads and
 * parses that document, picks the first tile source whose schema identifier and format match the
 * requested layer data, and wraps it with the given URL in a WmtsLayerConfiguration. Each call
 * fetches and parses the document again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using BruTile.Wmts;

using Quarovan.Standard.Forms.Maps.BruTile.Configurations;

namespace Quarovan.Standard.Forms.Maps.WmtsLayer
{
    public abstract class WmtsLayerConfigurationFactoryBase
    {
        protected WmtsLayerConfigurationFactoryBase(string capabilitiesUrl)
        {
            if (string.IsNullOrWhiteSpace(capabilitiesUrl))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(capabilitiesUrl));
            }

            CapabilitiesUrl = capabilitiesUrl;
        }

        /// <summary>
        /// Names a layer together with the capability identifier and image format used to find its
        /// tile source.
        /// </summary>
        protected class LayerData
        {
            public LayerData(string fullName, string capabilityIdentifier, string preferredFormat)
            {
                FullName = fullName;
                CapabilityIdentifier = capabilityIdentifier;
                PreferredFormat = preferredFormat;
            }

            public string FullName { get; }
            public string CapabilityIdentifier { get; }
            public string PreferredFormat { get; }
        }

        public string CapabilitiesUrl { get; }

        protected IConfiguration CreateLayerConfiguration(LayerData layerData, 
            string capabilitiesUrl, 
            string cacheDirectory)
        {
            // With no matching source, FirstOrDefault yields null and that null is passed on to
            // the configuration.
            var tileSource = GetWmtsTileSources().FirstOrDefault(t => IsMatch(t, 
                layerData.CapabilityIdentifier, 
                layerData.PreferredFormat));

            GetCacheFilePath(cacheDirectory);

            var configuration = new WmtsLayerConfiguration(capabilitiesUrl, tileSource);
            
            return configuration;
        }

        private bool IsMatch(global::BruTile.ITileSource wmtsTileSource, 
            string capabilityIdentifier, 
            string preferredFormat)
        {
            var tileSchema = (WmtsTileSchema)wmtsTileSource.Schema;
            // The cast throws if a source's schema is not a WMTS schema; both checks use exact,
            // case-sensitive string equality.
            return tileSchema.Identifier.Equals(capabilityIdentifier)
                   && tileSchema.Format.Equals(preferredFormat);
        }

        private IEnumerable<global::BruTile.ITileSource> GetWmtsTileSources()
        {
            AddSupportForAllSecurityProtocols();

            var client = new HttpClient();
            // Blocks until the response arrives; EnsureSuccessStatusCode throws for a non-success
            // status.
            var response = client.GetAsync(CapabilitiesUrl).Result;
            response.EnsureSuccessStatusCode();
            using (var stream = response.Content.ReadAsStreamAsync().Result)
            {
                var sources = WmtsParser.Parse(stream, BoundingBoxAxisOrderInterpretation.Natural);
                return sources;
            }
        }

        /// <summary>
        /// Joins the system temp folder with the given directory name.
        /// </summary>
        private string GetCacheFilePath(string cacheDirectory)
        {
            return Path.Combine(Path.GetTempPath(), cacheDirectory);
        }

        private static void AddSupportForAllSecurityProtocols()
        {
            // Adds TLS 1.2 to the process-wide protocol set without removing protocols already
            // enabled.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }
    }
}
