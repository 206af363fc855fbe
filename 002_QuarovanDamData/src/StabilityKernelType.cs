namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The stability kernels a stability calculation can use.
    /// </summary>
    public enum StabilityKernelType
    {
        DamClassic,
        DamClassicDotNet,
        DamClassicWti2012,
        AdvancedWti,
        AdvancedWti2012,
        AdvancedDotNet,
        DotNetStabilityKernel,
        WTIStabilityKernel,
    }
}
