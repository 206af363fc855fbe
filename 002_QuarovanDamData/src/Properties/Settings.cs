using System.IO;
using System.Reflection;

namespace Quarovan.Dam.Data.Properties
{
    /// <summary>
    /// The settings of the data part: where the stability programs are, beside the program.
    /// </summary>
    internal sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        private static string ProgramFolder => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public string MStabExePath { get; set; } = Path.Combine(ProgramFolder, "DGeoStability.exe");

        public string SlopeWExePath { get; set; } = Path.Combine(ProgramFolder, "Slope2.exe");
    }
}
