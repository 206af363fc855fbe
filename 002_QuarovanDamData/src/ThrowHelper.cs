using System;
using System.IO;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The names of the messages of the argument and file checks of the calculations.
    /// </summary>
    internal enum StringResourceNames
    {
        ProjectFileNameNullOrEmpty,
        ProjectFileNotExist,
        MStabExecutableFileNameNotFound,
        SlopeWExecutableFileNameNotFound
    }

    /// <summary>
    /// Checks of arguments and files that throw with the message of a resource name.
    /// </summary>
    internal static class ThrowHelper
    {
        public static string GetResourceString(StringResourceNames name)
        {
            switch (name)
            {
                case StringResourceNames.ProjectFileNameNullOrEmpty:
                    return "No project file name given";
                case StringResourceNames.ProjectFileNotExist:
                    return "The project file does not exist";
                case StringResourceNames.MStabExecutableFileNameNotFound:
                    return "The stability program is not found";
                default:
                    return "The SlopeW program is not found";
            }
        }

        /// <summary>
        /// An ArgumentException when the text is null, empty or only white space.
        /// </summary>
        public static void ThrowIfStringArgumentNullOrEmpty(string value, StringResourceNames name)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException(GetResourceString(name));
            }
        }

        public static void ThrowIfFileNotExist(string fileName, StringResourceNames name)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(GetResourceString(name), fileName);
            }
        }

        public static void ThrowIfDirectoryNotExist(string directory, StringResourceNames name)
        {
            if (!Directory.Exists(directory))
            {
                throw new DirectoryNotFoundException(GetResourceString(name) + ": " + directory);
            }
        }
    }
}
