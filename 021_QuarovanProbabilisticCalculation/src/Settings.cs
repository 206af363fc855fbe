/*
 * Keeps one lazily created ProbabilisticToolkitSettings object behind static accessors. The first
 * read or write of Python loads it. When Enabled is true and the XML file exists in the common
 * application data folder, the object is deserialized from that file, otherwise fresh defaults are
 * used. Save writes the object back only when Enabled is true. Enabled must be set before the
 * first access to affect loading, because later accesses reuse the cached object.
 */
using Quarovan.Standard;
using Quarovan.Standard.IO.Xml;
using System;
using System.IO;
using System.Linq;

namespace Quarovan.Probabilistic.Calculation
{
    public class Settings
    {
        // Settings which are used for reliability calculations are initialised 
        // from previously stored settings.

        #region Static Properties

        public static string Python
        {
            get { return Instance.Python; }
            set { Instance.Python = value; }
        }

        /// <summary>
        /// Defaults to false, so by default no settings file is read or written.
        /// </summary>
        public static bool Enabled { get; set; } = false;

        #endregion

        #region private static Constructor

        private static ProbabilisticToolkitSettings instance;

        /// <summary>
        /// Calling this directly reloads the settings and replaces any cached object.
        /// </summary>
        public static void Load()
        {
            if(Enabled && File.Exists(SettingsFile)) {
                // Obtain settings from local settings.
                var xmlDeserializer = new XmlDeserializer();
                instance = (ProbabilisticToolkitSettings)xmlDeserializer.XmlDeserialize(SettingsFile, typeof(ProbabilisticToolkitSettings));
            } else {
                instance = new ProbabilisticToolkitSettings();
            }
        }

        public static void Save()
        {
            if(Enabled) {
                var xmlSerializer = new XmlSerializer();
                xmlSerializer.Serialize(instance, SettingsFile);
            }
        }
        #endregion

        #region Private Properties

        private static ProbabilisticToolkitSettings Instance
        {
            get
            {
                // The object is loaded only on first use, and every later access returns the same
                // object until Load is called again.
                if (instance == null)
                {                    
                    Load();
                }
                return instance;
            }
        }
        #endregion

        #region Private Methods

        private static string SettingsFile
        {
            get
            {
                // The path is rebuilt on each access and is shared by all users of the machine.
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "ProbabilisticSettings.xml");
            }
        }
        #endregion

    }

    public class ProbabilisticToolkitSettings
    {
        #region Properties

        /// <summary>
        /// Starts as an empty string when no stored settings are loaded.
        /// </summary>
        public string Python { get; set; } = string.Empty;
        #endregion
    }

    
}
