/*
 * Builds calculation file names and stability project file paths from location, scenario, profile
 * and dike names plus optional iteration, step, model and timestamp parts. Characters that are not
 * allowed in file names, including dots, are replaced by underscores. The stability executable is
 * also located next to the running assembly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Quarovan.Dam.Data
{
    public class DamHelperFunctions
    {
        public static string DetermineCalculationFilename(string locationName, string scenarioName,
            string soilGeometryName, int iterationIndex)
        {
            string calculationFilename;
            // A negative index leaves out the iteration part: ("A","B","C",-1) gives
            // "Loc(A)_Sce(B)_Pro(C)", while index 2 gives "Loc(A)_Sce(B)_Pro(C)_Ite(2)".
            if (iterationIndex < 0)
            {
                calculationFilename = string.Format("Loc({0})_Sce({1})_Pro({2})",
                    locationName,
                    scenarioName, soilGeometryName);
            }
            else
            {
                calculationFilename = string.Format("Loc({0})_Sce({1})_Pro({2})_Ite({3})",
                    locationName,
                    scenarioName, soilGeometryName, iterationIndex);
            }


            // Replace invalid file name chars.
            return System.Text.RegularExpressions.Regex.Replace(calculationFilename, "[\\\\\\/:\\*\\?\"'<>|.]", "_");
        }

        public static string DateToTimeStamp(DateTime dateTime)
        {
            // The "s" pattern yields yyyy-MM-ddTHH:mm:ss regardless of culture; its colons later
            // become underscores in GetProjectFileName.
            return dateTime.ToString("s", DateTimeFormatInfo.InvariantInfo);
        }

        internal static string GetProjectFileName(string dikeName, Location location, int? jobCount,
            MStabModelType? model, string stabilityWorkingPath, DateTime? dateTime)
        {
            // The location must not be null, because its Name is read here.
            string projectName = string.Format("Dik({0})_Loc({1})", dikeName, location.Name);

            // Each null optional part is left out entirely rather than written as an empty
            // bracket.
            if (jobCount != null)
            {
                projectName += string.Format("_Stp({0})", jobCount);
            }

            if (model != null)
            {
                projectName += string.Format("_Mdl({0})", model);
            }

            if (dateTime != null)
            {
                projectName = projectName + "_" + DateToTimeStamp(dateTime.Value);
            }

            // Replace invalid file name chars.
            projectName = System.Text.RegularExpressions.Regex.Replace(projectName, "[\\\\\\/:\\*\\?\"'<>|.]", "_");

            // The extension is appended only after the replacement, because the regex would also
            // turn its dot into an underscore.
            return Path.Combine(stabilityWorkingPath, projectName + ".sti");
        }

        public static string MStabExePath
        {
            get
            {
                // The path is resolved against the directory of the assembly holding this code,
                // not the current working directory.
                return Path.Combine(
                    Path.GetDirectoryName(
                        Assembly.GetExecutingAssembly()
                            .Location),
                    "DGeoStability.exe");
            }
        }
    }
}
