/*
 * Plain holder of version data: one file version number and two assembly name and version pairs.
 */
namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// All version information.
    /// </summary>
    public class VersionInfo
    {
		public int FileVersionAsRead { get; set; }

		public string AssemblyName { get; set; }

		public string AssemblyVersion { get; set; }

		public string AssemblyNameAsRead { get; set; }
		
        public string AssemblyVersionAsRead { get; set; }
    }
}
