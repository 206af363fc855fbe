namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// Result of combining adjacent aquifer layers into one equivalent layer.
    /// </summary>
    public class AquiferLayerWithParameters
    {
        public double D70; // D70 of the top aquifer layer
        public double Height; // Thickness of the summed aquifer layers
        public double PermeabilityKx; // Mean of Permeabilty of each aquifer layer weighted with the thickness

    }
}
