using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.DSoilModel.Data.IO
{
    /// <summary>
    /// Reads the yield stresses (preconsolidation stresses) of a D-Serie input file: the block from
    /// "[YIELD STRESSES]" to "[END OF YIELD STRESSES]", whose lines of three numbers are X, Z and the stress;
    /// other lines (counts, headers) are passed over.
    /// </summary>
    public class YieldStressFromDSerieFileImporter
    {
        private const string blockStart = "[YIELD STRESSES]";
        private const string blockEnd = "[END OF YIELD STRESSES]";

        public List<PreConsolidationStress> ReadYieldStressesFromFile(string fileName)
        {
            var lines = File.ReadAllLines(fileName).Select(l => l.Trim()).ToList();
            var stresses = new List<PreConsolidationStress>();
            foreach (var line in DSerieImporterHelper.GetDataBlock(lines, blockStart, blockEnd))
            {
                var fields = line.Split((char[]) null, System.StringSplitOptions.RemoveEmptyEntries);
                var numbers = new double[fields.Length];
                if (fields.Length == 3 && fields.Select((f, i) => double.TryParse(f, NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i])).All(ok => ok))
                {
                    stresses.Add(new PreConsolidationStress { X = numbers[0], Z = numbers[1], StressValue = numbers[2] });
                }
            }
            return stresses;
        }
    }
}
