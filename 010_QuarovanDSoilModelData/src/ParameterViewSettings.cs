namespace Quarovan.DSoilModel.Data
{
    /// <summary>
    /// Which soil parameters the project shows: the deterministic values, the stochasts, or both.
    /// </summary>
    public enum ParameterViewSettings
    {
        Deterministic,
        Probabilistic,
        All
    }
}
