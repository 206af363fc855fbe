using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// The soils read from a soil database, with per soil whether it is an aquifer.
    /// </summary>
    public class SoilList
    {
        public List<Soil> Soils { get; set; } = new List<Soil>();

        public Dictionary<Soil, bool> AquiferDictionary { get; set; } = new Dictionary<Soil, bool>();

        public void Add(Soil soil)
        {
            Soils.Add(soil);
        }

        /// <summary>
        /// The soil with that name (ignoring case), or null.
        /// </summary>
        public Soil GetSoilByName(string name)
        {
            return Soils.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The index of the soil with that name (ignoring case), or -1.
        /// </summary>
        public int GetSoilIndexByName(string name)
        {
            return Soils.FindIndex(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Whether no soil of the list has the same deterministic values as soil.
        /// </summary>
        public bool IsSoilUniqueForItsDeterministicValues(Soil soil)
        {
            return !Soils.Any(s => s.HasTheSameDeterministicValues(soil));
        }
    }
}
