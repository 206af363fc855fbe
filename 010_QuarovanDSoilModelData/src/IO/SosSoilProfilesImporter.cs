using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.DSoilModel.Data.IO
{
    /// <summary>
    /// Reads 1D soil profiles from a soil profiles CSV file as SoilProfilesImporter does, with the layers
    /// as SosSoilLayer1D, the layer kind of the soil schematisation.
    /// </summary>
    public class SosSoilProfilesImporter : SoilProfilesImporter
    {
        public override List<SoilProfile1D> ReadSoilProfiles(string fileName, SoilList soils)
        {
            var profiles = base.ReadSoilProfiles(fileName, soils);
            foreach (var profile in profiles)
            {
                var layers = profile.Layers.Select(l => new SosSoilLayer1D(l.Soil, l.TopLevel) { IsAquifer = l.IsAquifer }).ToList();
                profile.Layers.Clear();
                foreach (var layer in layers)
                {
                    profile.Layers.Add(layer);
                }
            }
            return profiles;
        }
    }
}
