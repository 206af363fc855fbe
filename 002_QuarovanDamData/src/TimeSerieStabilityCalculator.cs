namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The stability calculation of a location along a time series; the stability models it runs
    /// for an uplift factor are those of <see cref="CalculationHelper.GetMStabModelsToCalculate"/>.
    /// </summary>
    public class TimeSerieStabilityCalculator
    {
    }
}
