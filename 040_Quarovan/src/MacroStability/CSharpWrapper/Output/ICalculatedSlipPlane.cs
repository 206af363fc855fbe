namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// A slip plane for which the safety factor was calculated.
    /// </summary>
    public interface ICalculatedSlipPlane
    {
        double SafetyFactor { get; set; }
    }
}
