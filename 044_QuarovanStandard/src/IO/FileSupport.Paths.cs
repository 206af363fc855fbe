using System;
using System.IO;
using System.Linq;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Path utilities: relative paths, special folders and working directories.
    /// </summary>
    public static partial class FileSupport
    {
        private static readonly Environment.SpecialFolder[] specialFolders =
        {
            Environment.SpecialFolder.ApplicationData,
            Environment.SpecialFolder.CommonApplicationData,
            Environment.SpecialFolder.LocalApplicationData,
            Environment.SpecialFolder.MyDocuments,
            Environment.SpecialFolder.ProgramFiles
        };

        /// <summary>
        /// Writes a path under a special folder as "[Folder]" followed by the rest of the path,
        /// so it stays valid for another user or machine.
        /// </summary>
        public static string ReplacePathBySpecialFolder(string path)
        {
            foreach (var folder in specialFolders)
            {
                var folderPath = Environment.GetFolderPath(folder);
                if (!string.IsNullOrEmpty(folderPath) && path.StartsWith(folderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    return "[" + folder + "]" + path.Substring(folderPath.TrimEnd(Path.DirectorySeparatorChar).Length);
                }
            }
            return path;
        }

        /// <summary>
        /// The full path of a stored path: a "[Folder]" token is expanded, a relative path is
        /// taken relative to the directory.
        /// </summary>
        public static string GetAbsolutePath(string path, string directory)
        {
            if (path.StartsWith("[", StringComparison.Ordinal) && path.Contains("]"))
            {
                var end = path.IndexOf(']');
                Environment.SpecialFolder folder;
                if (Enum.TryParse(path.Substring(1, end - 1), out folder))
                {
                    return Environment.GetFolderPath(folder) + path.Substring(end + 1);
                }
            }
            if (Path.IsPathRooted(path) || string.IsNullOrEmpty(directory))
            {
                return path;
            }
            return Path.GetFullPath(Path.Combine(directory, path));
        }

        /// <summary>
        /// The path of the file relative to the directory; the full path when they share no root.
        /// </summary>
        public static string GetRelativePath(string directory, string fileName)
        {
            var directoryUri = new Uri(directory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            var fileUri = new Uri(fileName);
            if (directoryUri.Scheme != fileUri.Scheme)
            {
                return fileName;
            }
            var relative = Uri.UnescapeDataString(directoryUri.MakeRelativeUri(fileUri).ToString());
            return relative.Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// True when both are null or refer to the same path.
        /// </summary>
        public static bool AreEqual(FileSystemInfo file, FileSystemInfo otherFile)
        {
            if (file == null || otherFile == null)
            {
                return file == null && otherFile == null;
            }
            return string.Equals(Path.GetFullPath(file.FullName), Path.GetFullPath(otherFile.FullName), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The user's documents folder, where the program's courses and examples are put.
        /// </summary>
        public static string GetUserDirectory()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        /// <summary>
        /// A directory for the named tool under the temporary folder; it is created when missing.
        /// </summary>
        public static string GetWorkingDirectory(string name)
        {
            var directory = Path.Combine(Path.GetTempPath(), name);
            CreateDirectory(directory);
            return directory;
        }

        /// <summary>
        /// A file in the user's application data folder, made of the given path parts.
        /// </summary>
        public static string GetApplicationDataFile(params string[] fileNameParts)
        {
            return Path.Combine(new[] { Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) }.Concat(fileNameParts).ToArray());
        }

        public static string GetDirectory(string fileName)
        {
            return Path.GetDirectoryName(fileName);
        }

        public static void CreateDirectory(string directory)
        {
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// True when the executable is one of the probabilistic tools (name starting with
        /// "Probabilistic"), which take the licence and the original file as extra arguments.
        /// </summary>
        public static bool IsProbabilisticToolkit(string executable)
        {
            return !string.IsNullOrEmpty(executable) && Path.GetFileName(executable).StartsWith("Probabilistic", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The full path of the file an argument names.
        /// </summary>
        public static string GetOriginalFileName(string fileName)
        {
            return Path.GetFullPath(fileName);
        }
    }
}
