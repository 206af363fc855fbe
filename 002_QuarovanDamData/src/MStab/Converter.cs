using System.IO;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Stability;

namespace Quarovan.MStab.IO.Classic
{
    /// <summary>
    /// Reads a classic stability input file (.sti) into a stability model.
    /// </summary>
    public class Converter
    {
        /// <summary>
        /// The model with the soil profile of the file's geometry (layers and their soils).
        /// </summary>
        public StabilityModel ConvertClassicMStab(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Stability input file not found", fileName);
            }
            var importer = new SoilProfile2DFromDSerieFileImporter();
            var model = new StabilityModel { SoilProfile = importer.ConvertToSoilProfile2D(fileName) };
            foreach (var soil in importer.Soils)
            {
                model.Soils.Add(soil);
            }
            return model;
        }
    }
}
