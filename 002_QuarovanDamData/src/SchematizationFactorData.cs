namespace Quarovan.Dam.Data
{
    /// <summary>
    /// What the schematization factor of a location is determined with: the probability (percent)
    /// the profiles of the basic schematization must reach together, and the smallest, largest
    /// and step of the factor.
    /// </summary>
    public class SchematizationFactorData
    {
        public double RequiredProbability { get; set; } = 70.0;

        public double SchematizationFactorMin { get; set; } = 1.0;

        public double SchematizationFactorMax { get; set; } = 1.3;

        public double SchematizationFactorDelta { get; set; } = 0.025;
    }
}
