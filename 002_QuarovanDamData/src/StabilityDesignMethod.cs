namespace Quarovan.Dam.Data
{
    /// <summary>
    /// How a stability design adapts the dike: by a shoulder found with slip circles, or by
    /// making the inner slope less steep step by step.
    /// </summary>
    public enum StabilityDesignMethod
    {
        Circles,
        SlopeAdaption
    }
}
