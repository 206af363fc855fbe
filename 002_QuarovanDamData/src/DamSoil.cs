using System.ComponentModel;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A soil of the dike as the materials table and its property panel show it: the soil and the
    /// parameters of it that DAM uses.
    /// </summary>
    public class DamSoil
    {
        public DamSoil()
        {
            Soil = new Soil();
        }

        public DamSoil(Soil soil)
        {
            Soil = soil;
        }

        [Browsable(false)]
        public Soil Soil { get; set; }

        public string Name
        {
            get => Soil.Name;
            set => Soil.Name = value;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
