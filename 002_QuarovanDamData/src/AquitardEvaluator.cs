using System;
using System.Linq;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Raised when the aquitard of a profile can not be evaluated at the given surface level.
    /// </summary>
    public class AquitardEvaluatorException : Exception
    {
        public AquitardEvaluatorException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Evaluates the aquitard (cover layer) of a 1D profile: the thickness of the layers between a
    /// surface level and the top of the first aquifer below it whose unit weight below the phreatic
    /// level is at least a minimal weight (12 kN/m3); lighter layers (peat) do not count.
    /// </summary>
    public class AquitardEvaluator
    {
        public const double MinimalUnitWeight = 12.0;

        private readonly SoilProfile1D soilProfile;

        public AquitardEvaluator(SoilProfile1D soilProfile)
        {
            this.soilProfile = soilProfile;
        }

        /// <summary>
        /// Thickness of the heavy enough aquitard layers from the surface level down to the first
        /// aquifer. A surface above the profile top counts the dike embankment material over that
        /// height (and throws when none is given); a surface below the profile throws.
        /// </summary>
        public double DetermineAquitardThicknessWithMinimalWeight(double surfaceLevel, Soil dikeEmbankmentMaterial)
        {
            if (soilProfile == null || soilProfile.Layers.Count == 0)
            {
                throw new AquitardEvaluatorException("No soil profile to evaluate the aquitard in");
            }
            double topLevel = soilProfile.Layers[0].TopLevel;
            if (surfaceLevel < soilProfile.BottomLevel)
            {
                throw new AquitardEvaluatorException(string.Format("Surface level {0} lies below the soil profile {1}", surfaceLevel, soilProfile.Name));
            }
            double thickness = 0;
            if (surfaceLevel > topLevel)
            {
                if (dikeEmbankmentMaterial == null)
                {
                    throw new AquitardEvaluatorException(string.Format("Surface level {0} lies above the soil profile {1}", surfaceLevel, soilProfile.Name));
                }
                thickness += HasMinimalWeight(dikeEmbankmentMaterial) ? surfaceLevel - topLevel : 0;
            }
            foreach (var layer in soilProfile.Layers.Where(l => l.BottomLevel < surfaceLevel))
            {
                if (layer.IsAquifer)
                {
                    break;
                }
                if (HasMinimalWeight(layer.Soil))
                {
                    thickness += Math.Min(layer.TopLevel, surfaceLevel) - layer.BottomLevel;
                }
            }
            return thickness;
        }

        private static bool HasMinimalWeight(Soil soil)
        {
            return soil != null && soil.BelowPhreaticLevel >= MinimalUnitWeight;
        }
    }
}
