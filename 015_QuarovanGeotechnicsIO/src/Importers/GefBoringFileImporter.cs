/*
 * Converts a GEF boring, given as a file or a string, into a Boring and merges its soils into a
 * caller's SoilList. An external interface turns the GEF text into XML inside a StringBuilder, and
 * GEFXmlImporter parses that XML into a Boring. Void values then become NaN, each distinct soil
 * name in the rows is matched to or added to the soil list, and finally each boring layer is
 * linked to the soil of the same name. OriginalSoilNamesDictionary is state kept across calls; it
 * maps names found in the boring to chosen soils and is created by the first import that finds it
 * null. Failures are logged and reported by returning false; they are not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Quarovan.Standard.IO;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;

namespace Quarovan.Geotechnics.IO.Importers
{
    public class GefBoringFileImporter
    {
        /// <summary>
        /// Assigned from the parsed XML by the fill methods; the soil synchronization steps below
        /// read it and expect it to be set.
        /// </summary>
        private Boring boring;

        public Boring Boring
        {
            get { return boring; }
        }

        /// <summary>
        /// When not null, this dictionary contains the original soil for the soil names in the boring
        /// </summary>
        public Dictionary<string, Soil> OriginalSoilNamesDictionary { get; set; } 

        /// <summary>
        /// Filled only by FillFromGefFile and never cleared here, so messages accumulate over
        /// repeated calls on one instance.
        /// </summary>
        public List<LogMessage> ErrorMessages { get; set; } = new List<LogMessage>();

        /// <summary>
        /// The steps after parsing run in a fixed order. Soils are added to soilList before layers
        /// are linked, so a layer whose soil was just created finds it instead of getting null.
        /// </summary>
        public bool FillFromGefFile(string fileName, SoilList soilList)
        {
            int Len = 100000;
            StringBuilder SB = new StringBuilder(Len);

            DGSGEFInterface dgsGefInterface = new DGSGEFInterface();

            try
            {
                // Len is passed by ref so the interface can write back a length. On result 8 a
                // builder of that length is made and the call is repeated once. Any other nonzero
                // result goes to the error branch.
                int ErrorNum = dgsGefInterface.GetBoringXmlFromGefBoringFile(fileName, SB, ref Len);

                if (ErrorNum == 8)
                {
                    SB = new StringBuilder(Len);
                    ErrorNum = dgsGefInterface.GetBoringXmlFromGefBoringFile(fileName, SB, ref Len);
                }
                if (ErrorNum == 0)
                {
                    GEFXmlImporter gefXmlImporter = new GEFXmlImporter();
                    // ReadBoring returns null when the XML has no Boring element; the next step
                    // then throws and the catch block reports it.
                    boring = gefXmlImporter.ReadBoring(SB.ToString(), soilList);
                    PostProcessBoringAfterRead(ref boring);
                    SetSoilsFromBoring(soilList);
                    SynchronizeBoringLayersWithSoils(soilList.Soils);
                    return true;
                }
                else
                {
                    // The interface's own error text is appended after the numeric result inside
                    // the localized message.
                    string errorMessages = dgsGefInterface.GetError();
                    string errorMessage = string.Format(LocalizationManager.GetTranslatedText(this, "GEFBoringImportError"), fileName, ErrorNum + " " + errorMessages);
                    LogMessage logMessage = new LogMessage(LogMessageType.Error, this, errorMessage);
                    LogManager.Messages.Add(logMessage);
                    ErrorMessages.Add(logMessage);
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions from the interface, the XML parsing or the soil synchronization all
                // end here and use a different localized key than nonzero results.
                string errorMessages = dgsGefInterface.GetError();
                string errorMessage = string.Format(LocalizationManager.GetTranslatedText(this, "GEFBoringDLLError"), fileName, ex.Message + " " + errorMessages);
                LogMessage logMessage = new LogMessage(LogMessageType.Error, this, errorMessage);
                LogManager.Messages.Add(logMessage);
                ErrorMessages.Add(logMessage);
                return false;
            }
        }

        /// <summary>
        /// Same flow as FillFromGefFile on text passed in directly. The name serves only the
        /// messages, and errors go to LogManager but not to ErrorMessages.
        /// </summary>
        public bool FillFromGefString(string name, string input, SoilList soilList)
        {
            int Len = 100000;
            StringBuilder SB = new StringBuilder(Len);

            DGSGEFInterface dgsGefInterface = new DGSGEFInterface();

            try
            {
                int ErrorNum = dgsGefInterface.GetBoringXmlFromGefBoringString(input, SB, ref Len);

                if (ErrorNum == 8)
                {
                    SB = new StringBuilder(Len);
                    ErrorNum = dgsGefInterface.GetBoringXmlFromGefBoringString(input, SB, ref Len);
                }
                if (ErrorNum == 0)
                {
                    GEFXmlImporter gefXmlImporter = new GEFXmlImporter();
                    boring = gefXmlImporter.ReadBoring(SB.ToString(), soilList);
                    PostProcessBoringAfterRead(ref boring);
                    SetSoilsFromBoring(soilList);
                    SynchronizeBoringLayersWithSoils(soilList.Soils);
                    return true;
                }
                else
                {
                    string errorMessages = dgsGefInterface.GetError();
                    string errorMessage = string.Format(LocalizationManager.GetTranslatedText(this, "GEFBoringImportError"), name, ErrorNum + " " + errorMessages);
                    Quarovan.Standard.Logging.LogManager.Messages.Add(
                        new LogMessage(LogMessageType.Error, this, errorMessage));
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                string errorMessages = dgsGefInterface.GetError();
                string errorMessage = string.Format(LocalizationManager.GetTranslatedText(this, "GEFBoringDLLError"), name, ex.Message + " " + errorMessages);
                Quarovan.Standard.Logging.LogManager.Messages.Add(
                    new LogMessage(LogMessageType.Error, this, errorMessage));
                return false;
            }
        }

        /// <summary>
        /// BoringDiameter and MedianVoid are scaled by 0.001 first, so MedianVoid matches sand
        /// medians that GEFXmlImporter already divided by 1000. For example, 50 becomes 0.05 on
        /// both sides. Each field equal to its void marker then becomes NaN. Optional fields also
        /// get their Specified flag cleared, so CreateSoilForBoringLayer skips them. Comparisons
        /// are exact equality.
        /// </summary>
        private void PostProcessBoringAfterRead(ref Boring boringToAdapt) 
        {
            boringToAdapt.BoringDiameter = 0.001 * boringToAdapt.BoringDiameter;
            boringToAdapt.MedianVoid = 0.001 * boringToAdapt.MedianVoid;
            
            foreach (BoringDatarow datarow in boringToAdapt.BoringDatarows)
            {
                // Example: with TopVoid 999, a row whose TopLevel is 999 gets TopLevel NaN.
                if (datarow.TopLevel == boringToAdapt.TopVoid)
                {
                    datarow.TopLevel = Double.NaN;
                }
                if (datarow.BottomLevel == boringToAdapt.BottomVoid)
                {
                    datarow.BottomLevel = Double.NaN;
                }
                if (datarow.SandMedian == boringToAdapt.MedianVoid)
                {
                    datarow.SandMedian = Double.NaN;
                    datarow.SandMedianSpecified = false;
                }
                if (datarow.GammaSat == boringToAdapt.GammaSatVoid)
                {
                    datarow.GammaSat = Double.NaN;
                    datarow.GammaSatSpecified = false;
                }
                if (datarow.GammaUnsat == boringToAdapt.GammaUnsatVoid)
                {
                    datarow.GammaUnsat = Double.NaN;
                    datarow.GammaUnsatSpecified = false;
                }
            }
        }

        /// <summary>
        /// Matches layer names to soil names ignoring case, and the first match wins. A layer with
        /// no matching soil gets a null Soil.
        /// </summary>
        private void SynchronizeBoringLayersWithSoils(List<Soil> soilList)
        {
            foreach (BoringLayer layer in boring.BoringLayers)
            {
                layer.Soil = soilList.FirstOrDefault(s => s.Name.Equals(layer.Name, StringComparison.InvariantCultureIgnoreCase));
            }
        }

        //SYNCHRONIZE THE SOILS IN THE GEFBORING WITH THE CURRENT SOIL LIST AND THE COLORS WITH THE GEOMETRY
        private void SetSoilsFromBoring(SoilList soilList)
        {
            //copy the list to a private list of BoringDatarow
            List<BoringDatarow> dataRows = new List<BoringDatarow>();
            // The flag is taken before the loops, so creating the dictionary further down does not
            // switch branches within this call.
            bool usingOriginalSoilDictionary = OriginalSoilNamesDictionary != null;
            foreach (BoringDatarow boringDatarow in boring.BoringDatarows)
            {
                // Keeps the first row per exactly equal (case-sensitive) soil name. The kept
                // entries are the boring's own row objects, so renaming them below renames rows in
                // the boring.
                if (!dataRows.Exists(s => s.SoilName == boringDatarow.SoilName))
                {
                    dataRows.Add(boringDatarow);
                }
            }

            //synchronize soil collection with boring list
            foreach (BoringDatarow datarow in dataRows)
            {
                // With a dictionary given beforehand, mapped names are replaced by the mapped
                // soil's name. A soil is added only when none with that name exists, ignoring
                // case. Example: "Clay" mapped to a soil named "Clay 2" renames the row, and
                // nothing is added if "Clay 2" is already in the list.
                if (usingOriginalSoilDictionary)
                {
                    if (OriginalSoilNamesDictionary.ContainsKey(datarow.SoilName))
                    {
                        datarow.SoilName = OriginalSoilNamesDictionary[datarow.SoilName].Name;
                    }
                    Soil originalsoilInSoilList = soilList.Soils.FirstOrDefault(s => s.Name.Equals(datarow.SoilName, StringComparison.InvariantCultureIgnoreCase));
                    if (originalsoilInSoilList == null)
                    {
                        originalsoilInSoilList = CreateSoilForBoringLayer(datarow);
                        soilList.Add(originalsoilInSoilList);
                    }
                }
                else
                {
                    // Created here so the final pass can look it up and later imports through this
                    // instance take the branch above.
                    if (OriginalSoilNamesDictionary == null)
                    {
                        OriginalSoilNamesDictionary = new Dictionary<string, Soil>();
                    }

                    Soil originalsoilInSoilList = soilList.Soils.FirstOrDefault(s => s.Name.Equals(datarow.SoilName, StringComparison.InvariantCultureIgnoreCase));
                    if (originalsoilInSoilList != null) 
                    {
                        // soil already exists in the original soil list...
                        // possibly not exactly... check on all properties except soiltype UseTension and color
                        originalsoilInSoilList = CreateSoilForBoringLayer(datarow);
                        // A candidate is built from the row and checked against the list. When
                        // IsSoilUniqueForItsDeterministicValues returns true, the candidate gets a
                        // unique name, is mapped under the row's name and is added. Otherwise
                        // nothing is added and the row keeps the existing soil's name. Example: an
                        // existing "Sand" with other weights leads to a renamed new soil, mapped
                        // from "Sand".
                        if (soilList.IsSoilUniqueForItsDeterministicValues(originalsoilInSoilList))
                        {
                            // a soil like that is not yet in the list... but the name is already used
                            UniqueNameProvider.ProvideUniqueName(soilList.Soils, originalsoilInSoilList);
                            // also add it to the original soil dictionary to avoid this problem arising again for other datarows in the dialog
                            OriginalSoilNamesDictionary.Add(datarow.SoilName,
                                                            originalsoilInSoilList);
                            soilList.Add(originalsoilInSoilList);
                        }
                    }
                    else
                    {
                        // No soil of that name exists yet, so one is built from the row and added
                        // under the row's own name.
                        originalsoilInSoilList = CreateSoilForBoringLayer(datarow);
                        soilList.Add(originalsoilInSoilList);
                    }
                }
            }

            // duck into list for existing soils and add the colors from the soillist (if availalble)
            foreach (BoringDatarow boringDatarow in boring.BoringDatarows)
            {
                // Runs over every row, not only the deduplicated ones. Color is read before the
                // name is replaced, because both lookups are keyed by the row's current name.
                // Reversing the two lines would look up the new name.
                if (OriginalSoilNamesDictionary != null && OriginalSoilNamesDictionary.ContainsKey(boringDatarow.SoilName))
                {
                    boringDatarow.SoilColor = OriginalSoilNamesDictionary[boringDatarow.SoilName].Color;
                    boringDatarow.SoilName = OriginalSoilNamesDictionary[boringDatarow.SoilName].Name;
                }
                else
                {
                    // Unmapped rows keep their name and only take the color of a
                    // case-insensitively matching soil, if there is one.
                    Soil originalsoilInSoilList = soilList.Soils.FirstOrDefault(s => s.Name.Equals(boringDatarow.SoilName, StringComparison.InvariantCultureIgnoreCase));
                    if (originalsoilInSoilList != null)
                    {
                        boringDatarow.SoilColor = originalsoilInSoilList.Color;
                    }
                }
            }
        }

        /// <summary>
        /// Copies only values whose Specified flag is set; others keep the Soil defaults. Every
        /// call gives a fresh random color.
        /// </summary>
        private Soil CreateSoilForBoringLayer(BoringDatarow datarow)
        {
            Soil soil = new Soil {Name = datarow.SoilName};
            if (datarow.GammaUnsatSpecified)
            {
                soil.AbovePhreaticLevel = datarow.GammaUnsat;
            }
            if (datarow.GammaSatSpecified)
            {
                soil.BelowPhreaticLevel = datarow.GammaSat;
            }
            if (datarow.SandMedianSpecified)
            {
                soil.DiameterD50 = datarow.SandMedian;
            }
            
            soil.GenerateRandomColor();
            return soil;
        }
    }
}
