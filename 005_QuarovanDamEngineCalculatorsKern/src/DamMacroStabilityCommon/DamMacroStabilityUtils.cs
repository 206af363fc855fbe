/*
 * Builds paths for the external stability program's input files and guards its input and output
 * objects against null. GetStabilityInputFileName places each file under the Stability/<model>
 * folder that GetCalculationSubDir names, and creates that folder when needed.
 */
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Data.General;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.DamMacroStabilityCommon
{
    public static class DamMacroStabilityUtils
    {
        /// <summary>
        /// The input file of the external program: "Stability/&lt;model&gt;/&lt;prefix&gt;_Pro(&lt;profile&gt;)[_Ite(&lt;i&gt;)].sti"
        /// under the working path (the folder is made when missing); iteration 0 has no suffix, and
        /// characters not allowed in a file name (and dots) become underscores.
        /// </summary>
        public static string GetStabilityInputFileName(DamKernelInput damKernelInput, int iterationIndex, MStabModelType model, string projectWorkingPath)
        {
            var scenario = damKernelInput.SubSoilScenario;
            // A 2D scenario is named after its sti file without extension, and a 1D scenario after
            // its profile.
            var profileName = scenario.SoilProfileType == SoilProfileType.SoilProfile2D
                ? Path.GetFileNameWithoutExtension(scenario.StiFileName)
                : scenario.SoilProfile1D.Name;
            // Only a positive index adds the suffix, so a negative index is named like iteration
            // 0.
            var name = damKernelInput.FilenamePrefix + "_Pro(" + profileName + ")" + (iterationIndex > 0 ? "_Ite(" + iterationIndex + ")" : "");
            // Dots are replaced before ".sti" is added, so the file name keeps only the
            // extension's dot. Example: prefix "Loc1", profile "P.1" and index 2 give
            // "Loc1_Pro(P_1)_Ite(2).sti"; parentheses and underscores stay.
            name = Regex.Replace(name, @"[\\\/:\*\?""'<>|.]", "_");
            var directory = Path.Combine(projectWorkingPath, GetCalculationSubDir(model));
            // Does nothing when the folder already exists, so repeated calls for each iteration
            // reuse it.
            Directory.CreateDirectory(directory);
            return Path.Combine(directory, name + ".sti");
        }

        public static string GetCalculationSubDir(MStabModelType model)
        {
            return Path.Combine("Stability", model.ToString());
        }

        public static void ThrowWhenMacroStabilityKernelInputNull(DamMacroStabilityInput damMacroStabilityInput)
        {
            // Each of the three guards throws NoNullAllowedException with its own message, naming
            // which object was missing.
            if (damMacroStabilityInput == null)
            {
                throw new NoNullAllowedException("No input object defined for the external stability program.");
            }
        }

        public static void ThrowWhenMacroStabilityKernelOutputNull(DamMacroStabilityOutput damMacroStabilityOutput)
        {
            if (damMacroStabilityOutput == null)
            {
                throw new NoNullAllowedException("No output object defined for the external stability program.");
            }
        }

        public static void ThrowWhenMacroStabilityDamKernelInputNull(DamKernelInput damKernelInput)
        {
            if (damKernelInput == null)
            {
                throw new NoNullAllowedException("No DAM input object defined for the external stability program.");
            }
        }
    }
}
