/*
 * Copies the assembly name, assembly version and file version from the XML version info into the
 * wrapper's VersionInfo, and returns null for null input.
 */
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class VersionInfoCreator
    {
        public static VersionInfo Create(VersionInfoType versionInfo)
        {
            if(versionInfo == null)
            {
                return null;
            }

            return new VersionInfo
            {
                AssemblyName = versionInfo.AssemblyName,
                AssemblyVersion = versionInfo.AssemblyVersion,
                FileVersion = versionInfo.FileVersion
            };
        }
    }
}
