using System.Linq;
using System.Reflection;

namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <summary>
    /// Collection of helper methods for retrieving assembly metadata.
    /// </summary>
    internal static class AssemblyHelper
    {
        /// <summary>
        /// Gets the application name.
        /// </summary>
        /// <returns>The application name, <see cref="string.Empty"/> if it could not be determined.</returns>
        public static string GetApplicationName()
        {
            // The entry assembly can be null, for example when the code is hosted from unmanaged
            // code, so the name falls back to an empty string.
            AssemblyName assemblyName = Assembly.GetEntryAssembly()?.GetName();
            return assemblyName != null ? assemblyName.Name : string.Empty;
        }

        /// <summary>
        /// Gets the application version, as a string value that can be used in the GUI.
        /// The application version is determined by the 'AssemblyInformationalVersion' if available,
        /// otherwise the assembly version is by default determining the fall back version.
        /// </summary>
        /// <returns>The version belonging to the calling process.</returns>
        public static string GetApplicationVersion()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
            {
                return string.Empty;
            }

            AssemblyName assemblyName = assembly.GetName();

            // The informational version may carry text beyond numbers, so it is preferred over the
            // numeric assembly version.
            var attribute = (AssemblyInformationalVersionAttribute) assembly
                                                                    .GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), true)
                                                                    .FirstOrDefault();

            return attribute == null ? assemblyName.Version.ToString() : attribute.InformationalVersion;
        }
    }
}
