namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// The <see cref="MultiplicationFactorsCPhiForUplift"/> defines the multiplication factors to reduces the friction.
    /// </summary>
    public class MultiplicationFactorsCPhiForUplift
    {
        /// <summary>
        /// The identifier of the individual uplift part where the multiplier is applied to.
        /// </summary>
        public double UpliftFactor { get; set; }

        /// <summary>
        /// The value of the parameters with which the cohesion is multiplied
        /// </summary>
        public double MultiplicationFactor { get; set; }
    }
}
