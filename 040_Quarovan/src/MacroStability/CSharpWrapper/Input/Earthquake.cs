namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Defines the earthquake acceleration for specifying the earthquake coefficients in a <see cref="ConstructionStage"/>.
    /// </summary>
    /// <remarks>When using Pseudo-static Earthquake model,
    /// three coefficients (as defined by Pranger and Pecker, 1997) are taken into account in the calculation:
    /// kh A correction factor that accounts for the location of the landslide in relation to the earthquake epicenter
    /// (left center right)
    /// kv A correction factor that accounts for the effects of both Kh and forces due to the vertical undulations of the failure plane
    /// kwater A correction factor that takes the effects of the restricted flow of water into account (i.e. pore and free water)
    /// When using SEDRA Dynamic Earthquake model SEDRA computational option fills the three factors:
    /// Kh the factor by which the ground is accelerated
    /// Kv the factor by which the mobilized shear strength of the soil is reduced
    /// Kwater the factor by which the pre-existing water presssures are changed 
    /// Assumption - Dynamic Analysis
    /// Kh and Kv are related: Kh = Kv = Kdyn
    /// Kwater = Kh / 0.5 = Kv / 0.3 = Kdyn / 0.4
    /// </remarks>
    public class Earthquake
    {
        /// <summary>
        /// kh A correction factor that accounts for the location of the landslide in relation to the earthquake epicenter
        /// (left center right)
        /// </summary>
        public double HorizontalFactor { get; set; }

        /// <summary>
        /// kv A correction factor that accounts for the effects of both Kh and forces due to the vertical undulations of the failure plane
        /// </summary>
        public double VerticalFactor { get; set; }

        /// <summary>
        /// kwater A correction factor that takes the effects of the restricted flow of water into account (i.e. pore and free water)
        /// </summary>
        public double FreeWaterFactor { get; set; }
    }
}
