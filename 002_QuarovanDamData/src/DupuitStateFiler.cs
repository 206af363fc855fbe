using System;
using System.IO;
using System.Linq;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Keeps the state files of a Dupuit calculation (one per base name, the step in the extension,
    /// ".C000" the first) so that a later calculation can go on from them: the state of a step is
    /// saved as the end state (".CEND") and loaded back as the first step of the next run.
    /// </summary>
    public static class DupuitStateFiler
    {
        public const string EndStateExtension = ".CEND";
        public const string FirstStateExtension = ".C000";

        /// <summary>Copies the files of the given state from the working path to the save path as end state.</summary>
        public static void SaveState(string sourcePath, string destinationPath, string stateExtension)
        {
            CopyState(sourcePath, destinationPath, stateExtension, EndStateExtension);
        }

        /// <summary>Copies the files of the given saved state to the working path as the first state.</summary>
        public static void LoadState(string sourcePath, string destinationPath, string stateExtension)
        {
            CopyState(sourcePath, destinationPath, stateExtension, FirstStateExtension);
        }

        /// <summary>The highest extension (the last step) of the files in the path that match the mask; null if none.</summary>
        public static string GetLastStateExtension(string path, string fileMask)
        {
            return Directory.GetFiles(path, fileMask).Select(Path.GetExtension)
                            .OrderBy(extension => extension, StringComparer.OrdinalIgnoreCase).LastOrDefault();
        }

        private static void CopyState(string sourcePath, string destinationPath, string sourceExtension, string destinationExtension)
        {
            if (!Directory.Exists(sourcePath))
            {
                throw new DupuitStateFilerException(string.Format("The state directory '{0}' does not exist", sourcePath));
            }
            Directory.CreateDirectory(destinationPath);
            foreach (var file in Directory.GetFiles(sourcePath, "*" + sourceExtension))
            {
                var destinationFile = Path.Combine(destinationPath, Path.GetFileNameWithoutExtension(file) + destinationExtension);
                File.Copy(file, destinationFile, true);
            }
        }
    }
}
