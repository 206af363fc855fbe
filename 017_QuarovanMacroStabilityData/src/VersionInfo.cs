/*
 * Records the file version and the assembly name and version, both as read from input and as
 * current values.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Data
{
    public class VersionInfo
    {
        public int FileVersionAsRead { get; set; }
        public string AssemblyName { get; set; }
        public string AssemblyVersion { get; set; }
        public string AssemblyNameAsRead { get; set; }
        public string AssemblyVersionAsRead { get; set; }
    }
}
