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
        SlopeWExecutableFileNameNotFound,
        NoSoilProfileDefinedForLocation,
        TwoSandlayersRequiredInSoilProfile,
        WaterLevelInputFileNullOrEmpty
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
                case StringResourceNames.NoSoilProfileDefinedForLocation:
                    return "No soil profile defined for location {0}";
                case StringResourceNames.TwoSandlayersRequiredInSoilProfile:
                    return "The soil profile needs a (bottom) sand layer";
                case StringResourceNames.WaterLevelInputFileNullOrEmpty:
                    return "No water level input file given";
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

        /// <summary>
        /// A TException (with the message of the name) when the condition holds.
        /// </summary>
        public static void ThrowWhenConditionIsTrue<TException>(StringResourceNames name, Func<bool> condition)
            where TException : Exception
        {
            if (condition())
            {
                throw (TException)Activator.CreateInstance(typeof(TException), GetResourceString(name));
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

        /// <summary>
        /// An exception of the given type with the message when the condition holds.
        /// </summary>
        public static void ThrowWhenConditionIsTrue<TException>(string message, Func<bool> condition) where TException : Exception
        {
            if (condition())
            {
                throw (TException)Activator.CreateInstance(typeof(TException), message);
            }
        }

        /// <summary>
        /// A ParameterMissingException when the parameter of the owner has no value.
        /// </summary>
        public static void ThrowWhenParameterIsMissing(object owner, string parameterName, object value)
        {
            if (value == null)
            {
                throw new ParameterMissingException(string.Format("Parameter '{0}' of {1} is missing", parameterName, owner?.GetType().Name));
            }
        }

        public static void ThrowIfArgumentNull(object value, StringResourceNames name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name.ToString(), GetResourceString(name));
            }
        }
    }
}
