namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// A slip plane found by a reliability run, with its weight in the design point.
    /// </summary>
    public interface IReliabilitySlipPlane
    {
        double Weight { get; set; }
    }
}
