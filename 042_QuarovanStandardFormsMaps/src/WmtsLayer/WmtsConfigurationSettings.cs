/*
 * Resolves the two WMTS capabilities URLs once, at construction. Each is read from the application
 * settings by key. When the key is missing or blank, it falls back to a built-in default and a
 * translated warning is logged.
 */
using System.Configuration;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

namespace Quarovan.Standard.Forms.Maps.WmtsLayer
{
    public class WmtsConfigurationSettings
    {
        private const string defaultBrtWmtsCapabilityUrl =
            // https://download.pdok.nl/kadaster/brt-achtergrondkaart/wmts-brt-achtergrondkaart.html
            // -> https://service.pdok.nl/brt/achtergrondkaart/wmts/v2_0
            // -> https://service.pdok.nl/brt/achtergrondkaart/wmts/v2_0?request=getcapabilities&service=wmts
            "https://service.pdok.nl/brt/achtergrondkaart/wmts/v2_0?request=getcapabilities&service=wmts"; 

        private const string defaultAerialWmtsCapabilityUrl =
            // Open Luchtfoto (26cm): https://www.pdok.nl/extra/cgi-free, "Publieke URL", "https://service.pdok.nl/extra/cgi-free/luchtfoto-openbaar/wmts"
            // Bundling of queries:
            // https://service.pdok.nl/extra/cgi-free/luchtfoto-openbaar/wmts?request=getcapabilities&service=wmts
            // -> https://service.pdok.nl/hwh/luchtfotorgb/wmts/v1_0
            // -> https://service.pdok.nl/hwh/luchtfotorgb/wmts/v1_0?request=GetCapabilities&service=wmts
            "https://service.pdok.nl/hwh/luchtfotorgb/wmts/v1_0?request=GetCapabilities&service=wmts";

        public WmtsConfigurationSettings()
        {
            // The ?? fallback works because ReadValue returns null, not the raw value, for a blank
            // setting, so an empty or whitespace-only value also yields the default.
            BrtWmtsCapabilityUrl = ReadValue("brtWmtsCapabilityUrl") ?? defaultBrtWmtsCapabilityUrl;
            AerialWmtsCapabilityUrl = ReadValue("aerialWmtsCapabilityUrl") ?? defaultAerialWmtsCapabilityUrl;
        }

        /// <summary>
        /// Get-only, so both URLs stay fixed for the lifetime of the instance.
        /// </summary>
        public string BrtWmtsCapabilityUrl { get; }

        public string AerialWmtsCapabilityUrl { get; }

        private string ReadValue(string key)
        {
            var value = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrWhiteSpace(value))
            {
                var translatedMessage = LocalizationManager.GetTranslatedText(this, "ConfigurationKeyNotFound");
                // The translated text is used as a format string with the key as its only
                // argument, so the warning can name which setting was missing.
                LogManager.Add(new LogMessage(LogMessageType.Warning, this, string.Format(translatedMessage, key)));
                return null;
            }
            return value;
        }
    }
}
