/*
 * Passes every line of the file, with no block extraction, to the strings converter. It then
 * copies the converter's soils and profile back into these properties. A missing file returns null
 * and leaves both properties as they were.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Quarovan.Geotechnics.Soils;

namespace Quarovan.Geotechnics.IO.Importers
{
    public class SoilProfile2DFromDSerieGeoFileImporter
    {
        public SoilProfile2D SoilProfile2D { get; private set; } = new SoilProfile2D();

        public List<Soil> Soils { get; set; }

        public Dictionary<string,Soil> OriginalSoilNamesDictionary { get; set; }  

        public SoilProfile2D ConvertToSoilProfile2D(string fileName)
        {
            if (File.Exists(fileName))
            {
                var stringContentList = File.ReadAllLines(fileName).ToList();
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
