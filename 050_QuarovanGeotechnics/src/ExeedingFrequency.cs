namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The exceedance frequency (return period) of the water levels a waternet is made for.
    /// OneByTenThousand is another name of Years10000.
    /// </summary>
    public enum ExeedingFrequency
    {
        Years10000,
        Years4000,
        Years2000,
        Years1250,
        OneByTenThousand = Years10000
    }
}
