/*
 * Holds the current assembly name and version alongside file and assembly values recorded as read.
 */
namespace Quarovan.WaternetCreator.Creator
{
    public class VersionInfo
    {
        public int FileVersionAsRead { get; set; }
        public string? AssemblyName { get; set; }
        public string? AssemblyVersion { get; set; }
        public string? AssemblyNameAsRead { get; set; }
        public string? AssemblyVersionAsRead { get; set; }
    }
}
