/*
 * Keeps a named list of stochastic soil profiles and publishes before and after change events when
 * the list or the name is replaced. Assign and Clone produce a copy that holds clones of every
 * profile, but the clone's name stays at the constructor default.
 * Replace1DProfilesByCreating2DProfiles swaps each 1D profile for a 2D one built along a surface
 * line. The probability helpers sum the entries' probabilities and rebalance them towards a total
 * of 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Class represents a collection of soil profiles and optional manual soil profiles
    /// </summary>
    public class StochasticSoilModel:IName,ICloneable
    {
        private List<StochasticSoilProfile> stochasticSoilProfiles = new List<StochasticSoilProfile>();
       
        private string name;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public StochasticSoilModel()
        {
            name = "Stochastic Soil Model";
        }

        /// <summary>
        /// Stochastic profiles of this model
        /// </summary>
        [Validate]
        public List<StochasticSoilProfile> StochasticSoilProfiles
        {
            get { return stochasticSoilProfiles; }
            set
            {
                DataEventPublisher.BeforeChange(this, "StochasticSoilProfiles");
                stochasticSoilProfiles = value;
                DataEventPublisher.AfterChange(this, "StochasticSoilProfiles");
            }
        }
        
        public string Name
        {
            get { return name; }
            set {
                DataEventPublisher.BeforeChange(this, "Name");
                name = value;
                DataEventPublisher.AfterChange(this, "Name");
            }
        }

        public void Assign(StochasticSoilModel model)
        {
            // A new list is made instead of clearing the old one, so a list obtained earlier from
            // StochasticSoilProfiles keeps its contents; no change events are published here.
            stochasticSoilProfiles = new List<StochasticSoilProfile>();
            foreach (var soilProfile in model.StochasticSoilProfiles)
            {
                var soilProfileClone = (StochasticSoilProfile) soilProfile.Clone();
                stochasticSoilProfiles.Add(soilProfileClone);
            }
        }


        public override string ToString()
        {
            return Name;
        }

        public object Clone()
        {
            var clone = new StochasticSoilModel();
            clone.Assign(this);
            return clone;
        }

        public bool Has1DProfiles()
        {
            return StochasticSoilProfiles.Any(stochasticSoilProfile => stochasticSoilProfile.Profile is SoilProfile1D);
        }

        public void Replace1DProfilesByCreating2DProfiles(SurfaceLine2 surfaceLine2, Soil fillMaterial, bool createSettlementZones)
        {
            if (surfaceLine2 == null) return;

            foreach (var soilProfile in StochasticSoilProfiles)
            {
                var profile1D = soilProfile.Profile as SoilProfile1D;
                if (profile1D == null) continue;
                
                var soilSurfaceProfile = new SoilSurfaceProfile
                {
                    SoilProfile = profile1D,
                    SurfaceLine2 = surfaceLine2,
                    Name = surfaceLine2.Name + "_" + soilProfile.Profile.Name,
                    CreateSettlementZones = createSettlementZones,
                };
                
                if (fillMaterial != null)
                {
                    soilSurfaceProfile.DikeEmbankmentMaterial = fillMaterial;    
                }

                var soilProfile2D = soilSurfaceProfile.ConvertToSoilProfile2D();
                // The temporary surface profile is disposed once its 2D result exists; only
                // Profile is replaced, so the entry keeps its probability.
                soilSurfaceProfile.Dispose();
                soilProfile.Profile = soilProfile2D;
            }
        }

        /// <summary>
        /// Sums Math.Max(1, probability) + 1 over the entries whose profile differs from the given
        /// one; with three entries of probability 0.2, 0.5 and 0.3 and the second one matching, the
        /// result is 2 + 2 = 4.
        /// </summary>
        private double GetVirtualXPosition(SoilProfile soilProfile)
        {
            double x = 0;
            for (var index = 0; index < stochasticSoilProfiles.Count; index++)
            {
                if (soilProfile != stochasticSoilProfiles[index].Profile)
                {
                    x += Math.Max(1, StochasticSoilProfiles[index].Probability);
                    x += 1;
                }
            }
            return x;
        }

        public double GetSumProbabilities()
        {
            var probability = StochasticSoilProfiles.Sum(soilProfile => soilProfile.Probability);

            // Rounding to three decimals lets three entries of 0.3333, which sum to 0.9999, count
            // as 1.0.
            return Math.Round(probability, 3);
        }

        public void RepairSumOfProbabilities()
        {
            var probability = GetSumProbabilities();
            var diff = (1.0 - probability);
            // Adds the missing amount to one entry at a time, starting at index 1 and wrapping
            // round to 0, and clamps each result to 0..1; for 0.9, 0.1, 0.3 the second entry drops
            // to 0 (sum 1.2), then the third to 0.1 (sum 1.0). An empty list skips the loop.
            for (var index = 0; index < stochasticSoilProfiles.Count; index++)
            {
                var i = (index + 1) % stochasticSoilProfiles.Count;
                var stochasticSoilProfile = stochasticSoilProfiles[i];
                stochasticSoilProfile.Probability = Math.Min(1,Math.Max(0,(stochasticSoilProfile.Probability + diff)));
                probability = GetSumProbabilities();
                diff = Math.Round(1.0 - probability, 3);
                // diff is rounded to three decimals, so this exact zero test ends the loop once
                // the sum reads 1.000.
                if (Math.Abs(diff) < Double.Epsilon)
                {
                    return;
                }
            }
        }
    }
}
