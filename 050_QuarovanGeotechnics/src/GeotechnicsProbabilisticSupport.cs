/*
 * Merges the run of aquifer layers that starts at a chosen layer of a 1D soil profile into one
 * layer. The combined height is the sum of the layer heights, the permeability is the
 * height-weighted mean of the horizontal permeabilities, and D70 is taken from the chosen layer.
 */
using Quarovan.Geotechnics.Soils;
namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Plain result holder for the combined aquifer.
    /// </summary>
    public class AquiferLayerWithParameters
    {
        public double Height;
        public double PermeabilityKx;
        public double D70;
    }

    public class SoilProfile1DAquiferLayerCombiner
    {
        private SoilProfile1D soilProfile1D;

        public SoilProfile1DAquiferLayerCombiner(SoilProfile1D soilProfile1D)
        {
            this.soilProfile1D = soilProfile1D;
        }

        /// <summary>
        /// The permeability of an aquifer is related to the dominant 
        /// grain size of the combined layers;
        /// </summary>
        public AquiferLayerWithParameters CombineLayers(string topLayerId)
        {
            // The loop starts at the index of the given layer and stops at the first non-aquifer
            // layer or at the end of the profile. Example: heights 2 and 3 with Kx 10 and 20 give
            // Height 5 and PermeabilityKx (20 + 60) / 5 = 16.
            SoilLayer1D topLayer = soilProfile1D.GetLayerWithId(topLayerId);
            double totalH = 0.0;
            // D70 comes only from the starting layer, not from the layers merged below it.
            double d70 = topLayer.Soil.DiameterD70;
            double total_h_k = 0.0;
            

            for (int i = soilProfile1D.GetLayerIndexAt(topLayer); (i < soilProfile1D.LayerCount) && (soilProfile1D.Layers[i].IsAquifer); i++)
            {
                var layerHeight = soilProfile1D.GetLayerHeight(soilProfile1D.Layers[i]);
                totalH += layerHeight;
                total_h_k += layerHeight*soilProfile1D.Layers[i].Soil.PermeabKx;
            }
            return new AquiferLayerWithParameters { D70 = d70,
                Height = totalH, PermeabilityKx = total_h_k / totalH };
        }
    }
}
