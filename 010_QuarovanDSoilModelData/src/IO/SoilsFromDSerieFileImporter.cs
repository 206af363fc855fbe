using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Geotechnics.Soils;
using Quarovan.Soilbase;

namespace Quarovan.DSoilModel.Data.IO
{
    /// <summary>
    /// Reads the soils of a D-Serie input file: each block from "[SOIL]" to "[END OF SOIL]" is one soil,
    /// its first line the name and the other lines "Key=Value" with the keys of the soil database
    /// (SoilGamDry, SoilPhi, ...), numbers with a decimal point. Keys that are no soil parameter are passed
    /// over.
    /// </summary>
    public class SoilsFromDSerieFileImporter
    {
        private const string soilStart = "[SOIL]";
        private const string soilEnd = "[END OF SOIL]";

        public List<Soil> ReadSoils(string fileName)
        {
            var lines = File.ReadAllLines(fileName).Select(l => l.Trim()).ToList();
            var soils = new List<Soil>();
            List<string> block;
            while ((block = DSerieImporterHelper.ExtractDataBlock(lines, soilStart, soilEnd)).Count > 0)
            {
                var soil = new Soil { Name = block[0] };
                foreach (var line in block.Skip(1).Where(l => l.Contains("=")))
                {
                    int eq = line.IndexOf('=');
                    var key = line.Substring(0, eq).Trim();
                    var value = line.Substring(eq + 1).Trim();
                    if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                    {
                        SoilUtils.SetSoilParameter(soil, key, number);
                    }
                }
                soils.Add(soil);
            }
            return soils;
        }
    }
}
