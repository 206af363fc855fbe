/*
 * Reads 1D soil profiles from a semicolon-separated CSV file whose header has three or four
 * columns, including soilprofile_id, top_level and soil_name. Each record adds a layer to the
 * profile with its id, and the profile is created the first time that id appears. Soils are
 * matched by name or created with a warning. A bad record is logged and skipped, a bad header
 * throws, and each profile's layers are sorted at the end. The thread culture is set for the file
 * while parsing and restored afterwards.
 */
using Quarovan.Geotechnics.IO.Exception;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.IO;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

using LumenWorks.Framework.IO.Csv;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Quarovan.Geotechnics.IO.Importers
{
    public class SoilProfilesImporter : Standard.IO.Importer
    {
        /// <summary>
        /// Unknown soil names are appended to soils.Soils, so the caller's list grows. All the work
        /// runs without publishing data events.
        /// </summary>
        public virtual List<SoilProfile1D> ReadSoilProfiles(string fileName, SoilList soils)
        {
            var soilProfiles = new List<SoilProfile1D> ();
            var oldcur = Thread.CurrentThread.CurrentCulture;
            ErrorMessages.Clear();

            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                {
                    try
                    {
                        Thread.CurrentThread.CurrentCulture = CsvReaderUtilities.DetermineCultureForFile(fileName);

                        // open the file  
                        using (CsvReader csv = new CsvReader(new StreamReader(fileName), true, ';')) // allow headers ? delimiter
                        {
                            var stringColumnNames = csv.GetFieldHeaders();
                            // A header problem throws and ends the whole read. The finally block
                            // still restores the culture.
                            if (stringColumnNames.Count() < 3 || stringColumnNames.Count() > 4)
                            {
                                var text = LocalizationManager.GetTranslatedText(typeof(SoilProfilesImporter), "csvHeaderError");
                                throw new CsvImporterSoilProfilesException(
                                    string.Format("{0} : {1}", fileName, text));
                            }

                            // extract column header indexes
                            int indSoilProfileId = CsvReaderUtilities.GetHeaderIndexByString(stringColumnNames, "soilprofile_id");
                            CheckColumn(indSoilProfileId, fileName, "soilprofile_id");
                            int indTopLevel = CsvReaderUtilities.GetHeaderIndexByString(stringColumnNames, "top_level");
                            CheckColumn(indTopLevel, fileName, "top_level");
                            int indSoilName = CsvReaderUtilities.GetHeaderIndexByString(stringColumnNames, "soil_name");
                            CheckColumn(indSoilName, fileName, "soil_name");
                        
                            int i = 0;
                            var profileName = "";

                            SoilProfile1D profile = null;
                            while (csv.ReadNextRecord())
                            {
                                try
                                {
                                    i++;
                                 
                                    var name = csv[indSoilProfileId];

                                    // The lookup runs only when the id changes from the previous
                                    // record. Rows whose ids are not adjacent still find their
                                    // existing profile, so a profile's rows need not be
                                    // contiguous.
                                    if (!name.Equals(profileName))
                                    {
                                        profile = soilProfiles.FirstOrDefault(p => p.Name == name);
                                    } // else use the current profile

                                    if (profile == null)
                                    {
                                        profile = new SoilProfile1D {Name = csv[indSoilProfileId]};
                                        profile.Layers.Clear();
                                        soilProfiles.Add(profile);
                                    }

                                    profileName = name;

                                    var layer = new SoilLayer1D
                                        {
                                            TopLevel = Convert.ToDouble(csv[indTopLevel]),
                                            Soil = GetSoil(soils.Soils, csv[indSoilName])
                                        };
                                    // The aquifer flag is set only when the soil has an entry in
                                    // the list's aquifer dictionary.
                                    if (soils.AquiferDictionary.ContainsKey(layer.Soil))
                                    {
                                        layer.IsAquifer = soils.AquiferDictionary[layer.Soil];
                                    }
                                    profile.Layers.Add(layer);
                                }
                                catch (System.Exception e)
                                {
                                    // The error is logged with the 1-based record number and the
                                    // current profile name. Reading then continues with the next
                                    // record.
                                    string head = string.Format(LocalizationManager.GetTranslatedText(typeof(SoilProfilesImporter), "csvSoilProfileError"), profileName);
                                    string text = string.Format("Record {0} : {1}", i, head + e.Message);
                                    ErrorMessages.Add(new LogMessage(LogMessageType.Error,
                                                                   FileName, text));
                                }
                            }
                        }


                        foreach (var profile in soilProfiles)
                        {
                            // Layers were added in file order, so sorting gives each profile its
                            // final order.
                            profile.Layers.Sort();
                        }

                        // Having no profiles is only a warning, and an empty list is returned.
                        if (soilProfiles.Count == 0)
                        {
                            string text = string.Format(LocalizationManager.GetTranslatedText(this, "SoilprofilesCsvFileEmptyWarning"), fileName);
                            ErrorMessages.Add(new LogMessage(LogMessageType.Warning,
                                                           FileName, text));
                        }
                    }
                    finally
                    {
                        Thread.CurrentThread.CurrentCulture = oldcur;
                    }
                });
            return soilProfiles;
        }


        public override void Import()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws when GetHeaderIndexByString gave a negative index, naming the file and the
        /// missing field.
        /// </summary>
        protected static void CheckColumn(int index, string fileName, string fieldName)
        {
            if (index < 0)
            {
                var text = LocalizationManager.GetTranslatedText(typeof(SoilProfilesImporter), "csvHeaderFieldError");
                throw new CsvImporterSoilProfilesException(
                    string.Format("{0} : {1} {2}", fileName, text, fieldName));
            }
        }

        /// <summary>
        /// Compares names uppercased and trimmed, and the first match wins. An unknown name adds a
        /// new soil with the name as given and logs a warning. Later rows with the same name then
        /// find that soil and do not warn again.
        /// </summary>
        protected Soil GetSoil(List<Soil> soils, string name)
        {
            foreach (var soil in soils)
            {
                if (soil.Name.ToUpper().Trim().Equals(name.ToUpper().Trim()))
                {
                    return soil;
                }
            }
            var newSoil = new Soil { Name = name };
            soils.Add(newSoil);

            string warning = string.Format(LocalizationManager.GetTranslatedText(typeof(SoilProfilesImporter), "SoilProfileUndefinedSoil"), name);
            ErrorMessages.Add(new LogMessage(LogMessageType.Warning, FileName, warning));  
            return newSoil;
        }

    }
}
