/*
 * Combines a contiguous run of aquifer layers in a 1D soil profile, starting at a named layer,
 * into one aquifer description. D70 comes from the starting layer only, the height is the summed
 * thickness of the run, and the permeability is the thickness-weighted mean Kx.
 */
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;

namespace Quarovan.Geotechnics.Soils
{
    [XmlOldName("Quarovan.Geotechnics.SoilProfile1DAquiferLayerCombiner")]
    public class SoilProfile1DAquiferLayerCombiner
    {
        private readonly SoilProfile1D soilProfile1D;

        public SoilProfile1DAquiferLayerCombiner(SoilProfile1D soilProfile1D)
        {
            this.soilProfile1D = soilProfile1D;
        }

        public AquiferLayerWithParameters CombineLayers(string topLayerId)
        {
            var aquiferLayerWithParameters = new AquiferLayerWithParameters();

            var topLayer = soilProfile1D.GetLayerWithId(topLayerId);
            double height = 0;
            double dinv70 = topLayer.Soil.DiameterD70;
            double sig = 0;
            // The loop starts at the top layer's own index, so that layer is included in the sums.
            // It stops at the first non-aquifer layer or at the end of Layers.
            int index = soilProfile1D.GetLayerIndexAt(topLayer);

            WaterpressureInterpolationModel topLayerWaterpressureInterpolationModel = topLayer.WaterpressureInterpolationModel;
            // From the top layer until it is not any more an aquifer
            for (; index < soilProfile1D.LayerCount && soilProfile1D.Layers[index].IsAquifer; index++)
            {
                var nextAquiferlayer = soilProfile1D.Layers[index];

                // Check if the WaterpressureInterpolationModel is consistent, otherwise it is not defined
                if (topLayerWaterpressureInterpolationModel != nextAquiferlayer.WaterpressureInterpolationModel)
                {
                    // Every layer in the run must share the top layer's water pressure
                    // interpolation model. One mismatch aborts the whole combination.
                    throw new GeotechnicsUtilitiesException(
                        string.Format(LocalizationManager.GetTranslatedText(GetType(), "InconsistentWaterpressureInterpolationModel"), soilProfile1D.Name));
                }

                var currentLayerHeight = soilProfile1D.GetLayerHeight(nextAquiferlayer);
                height += currentLayerHeight;
                sig += currentLayerHeight * nextAquiferlayer.Soil.PermeabKx;
            }

            aquiferLayerWithParameters.D70 = dinv70;
            aquiferLayerWithParameters.Height = height;
            // Example: 2 m with Kx 1e-4 and 3 m with Kx 1e-5 give sig 2.3e-4 and height 5, so Kx
            // is 4.6e-5. If the top layer is not an aquifer, height stays 0 and this division
            // gives NaN.
            aquiferLayerWithParameters.PermeabilityKx = sig / height;

            return aquiferLayerWithParameters;
        }
    }
}
