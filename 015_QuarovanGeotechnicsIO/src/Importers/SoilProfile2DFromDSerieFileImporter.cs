/*
 * Narrows the file's lines to the block that the helper extracts between the geometry start and
 * end markers, then converts them into a 2D profile. Soils go into the converter and come back
 * out. A missing file returns null and leaves Soils and SoilProfile2D unchanged.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Quarovan.Geotechnics.Soils;

namespace Quarovan.Geotechnics.IO.Importers
{
    public class SoilProfile2DFromDSerieFileImporter
    {
        private const string geometryStartIdentifier = "[GEOMETRY DATA]";
        private const string geometryEndIdentifier = "[END OF GEOMETRY DATA]";

        public SoilProfile2D SoilProfile2D { get; private set; } = new SoilProfile2D();

        public List<Soil> Soils { get; set; }

        public Dictionary<string,Soil> OriginalSoilNamesDictionary { get; set; }  

        public SoilProfile2D ConvertToSoilProfile2D(string fileName)
        {
            if (File.Exists(fileName))
            {
                var stringContentList = File.ReadAllLines(fileName).ToList();
                stringContentList = DSerieImporterHelper.GetDataBlock(stringContentList,geometryStartIdentifier,geometryEndIdentifier);
                // The current Soils list is handed over so the converter reuses known soils.
                // Afterwards Soils takes the converter's list, which may have grown.
                var converter = new SoilProfile2DFromDSerieStringsConverter {Soils = Soils};
                converter.ConvertToSoilProfile2D(stringContentList);
                Soils = converter.Soils;
                SoilProfile2D = converter.SoilProfile2D;
                return SoilProfile2D;
            }
            return null;
        }
    }
}
