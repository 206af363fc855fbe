/*
 * Builds the version record from the application name and version reported by AssemblyHelper, with
 * FileVersion fixed at 100.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class VersionInfoTypeCreator
    {
        public static VersionInfoType Create()
        {
            return new VersionInfoType
            {
                AssemblyName = AssemblyHelper.GetApplicationName(),
                AssemblyVersion = AssemblyHelper.GetApplicationVersion(),
                FileVersion = 100
            };
        }
    }
}
