/*
 * Identifies which kind of D-series text file a list of lines holds and reads the numbered entries
 * of its version block. ReadVersionInfo first copies the lines of the block between the
 * "[VERSION]" and "[END OF VERSION]" markers. It then checks the first line for the geometry
 * header and line index 7 for the stability header. Only for the stability kind does it parse
 * per-section version numbers from that block into the result. GetDataBlock and ExtractDataBlock
 * share one routine; the extract variant also removes the block from the caller's list, so later
 * searches on that list no longer find it.
 */
using System;
using System.Collections.Generic;

using Quarovan.Standard.IO;

namespace Quarovan.Geotechnics.IO.Importers
{
    public class DSerieImporterHelper
    {
        #region Constants
        /// <summary>
        /// The geometry header must equal the whole first line, while the stability header only has
        /// to start line index 7.
        /// </summary>
        private const string geoFileIdentifier = "GEOMETRY FILE FOR THE M-SERIES";
        private const string geoStabilityIdentifier = "CREATED BY : D-Geo Stability version";
        /// <summary>
        /// Markers are found with List.IndexOf, so a line must equal the marker exactly, with no
        /// extra spaces, to count.
        /// </summary>
        private const string versionStartIdentifier = "[VERSION]";
        private const string versionEndIdentifier = "[END OF VERSION]";
        /// <summary>
        /// Keys compared exactly with the text left of the first '=' in a version block line.
        /// </summary>
        private const string versionSoilIdentifier = "Soil";
        private const string versionGeometryIdentifier = "Geometry";
        private const string versionYieldStressIdentifier = "YieldStress";
        private const string versionDGeoStabilityIdentifier = "D-Geo Stability";
        #endregion

        /// <summary>
        /// Every flag starts false and every version at 0, and a file matching neither header is
        /// returned that way as Unknown. The geometry check runs first, so the version block is
        /// read only for the stability kind.
        /// </summary>
        public DSerieFileInfo ReadVersionInfo(string filename, List<string> stringContent)
        {
            // Computed before the kind is known; when either marker is missing the block is empty
            // and every version lookup below yields 0.
            List<string> block = GetDataBlock(stringContent, versionStartIdentifier, versionEndIdentifier);

            DSerieFileInfo fileVersionInfo = new DSerieFileInfo
                                                 {
                                                     DSerieFileType = DSerieFileType.Unknown,
                                                     HasGeometryData = false,
                                                     HasSoilData = false,
                                                     HasYieldStressData = false,
                                                     HasApplicationData = false,
                                                     GeometryVersionNumber = 0,
                                                     SoilVersionNumber = 0
                                                 };

            if (IsGeometryFile(stringContent))
            {
                fileVersionInfo.DSerieFileType = DSerieFileType.GeoFile;
                fileVersionInfo.HasGeometryData = true;
                fileVersionInfo.GeometryVersionNumber = 0;
            }
            else if (IsDGeoStabilityFile(stringContent))
            {
                fileVersionInfo.DSerieFileType = DSerieFileType.DGeoStability;
                // Example: a block line "Geometry=2" gives 2 here and HasGeometryData true;
                // without such a line the version stays 0 and the flag false.
                fileVersionInfo.GeometryVersionNumber = GetVersionNumber(block, versionGeometryIdentifier);
                fileVersionInfo.HasGeometryData = fileVersionInfo.GeometryVersionNumber > 0;
                fileVersionInfo.SoilVersionNumber = GetVersionNumber(block, versionSoilIdentifier);
                fileVersionInfo.HasSoilData = fileVersionInfo.SoilVersionNumber > 0;
                fileVersionInfo.YieldStressVersionNumber = GetVersionNumber(block, versionYieldStressIdentifier);
                fileVersionInfo.HasYieldStressData = (fileVersionInfo.YieldStressVersionNumber > 0);
                fileVersionInfo.ApplicationVersionNumber = GetVersionNumber(block, versionDGeoStabilityIdentifier);
                fileVersionInfo.HasApplicationData = (fileVersionInfo.ApplicationVersionNumber > 0);
            }
            return fileVersionInfo;
        }

        /// <summary>
        /// Read-only variant: the caller's list is left unchanged.
        /// </summary>
        public static List<string> GetDataBlock(List<string> stringContent, string startIdentifier, string endIdentifier)
        {
            return GetOrExtractDataBlock(stringContent, startIdentifier, endIdentifier, false);
        }

        /// <summary>
        /// Mutating variant: the whole range from start marker to end marker is removed from the
        /// caller's list.
        /// </summary>
        public static List<string> ExtractDataBlock(List<string> stringContent, string startIdentifier, string endIdentifier)
        {
            return GetOrExtractDataBlock(stringContent, startIdentifier, endIdentifier, true);
        }

        /// <summary>
        /// Uses the first occurrence of each marker. The copied range runs from the line after the
        /// start marker through the end marker line itself. Example:
        /// ["a","[VERSION]","Soil=1","[END OF VERSION]","b"] gives start 1 and end 3, so the block
        /// is ["Soil=1","[END OF VERSION]"], and extracting leaves ["a","b"]. If either marker is
        /// absent, the result is empty and the input is not touched.
        /// </summary>
        private static List<string> GetOrExtractDataBlock(List<string> stringContent, string startIdentifier, string endIdentifier, bool deleteBlock)
        {
            List<string> block = new List<string>();
            int start = stringContent.IndexOf(startIdentifier);
            int end = stringContent.IndexOf(endIdentifier);
            if (start >= 0 && end >= 0)
            {
                for (int i = start + 1; i <= end; i++)
                {
                    block.Add(stringContent[i]);
                }
                if (deleteBlock)
                {
                    stringContent.RemoveRange(start, end - start + 1);
                }
            }
            return block;
        }
        
        /// <summary>
        /// Returns the number after '=' on the first line whose key matches. For example, "Soil=3"
        /// with identifier "Soil" yields 3. A marker line has no '=', so it splits into one piece
        /// that matches no key. Convert.ToInt32 throws FormatException on non-numeric text.
        /// </summary>
        private int GetVersionNumber(List<string> stringContent, string identifier)
        {
            int versionNumber = 0;
            foreach (string line in stringContent)
            {
                string[] splittedLine = line.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (splittedLine[0].Equals(identifier))
                {
                    versionNumber = Convert.ToInt32(splittedLine[1]);
                    return versionNumber;
                }
            }
            return versionNumber;
        }

        private bool IsGeometryFile(List<string> stringContent)
        {
            return (stringContent.IndexOf(geoFileIdentifier) == 0);
        }

        private bool IsDGeoStabilityFile(List<string> stringContent)
        {
            bool isDGeoStability = false;
            // More than 10 lines are required before line index 7 is inspected.
            if (stringContent.Count > 10)
            {
                if (stringContent[7].StartsWith(geoStabilityIdentifier))
                {
                    isDGeoStability = true;
                }
            }
            return isDGeoStability;
        }
    }
}
