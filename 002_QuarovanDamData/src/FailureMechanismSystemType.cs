namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The failure mechanisms a calculation or a soil profile probability is for.
    /// </summary>
    public enum FailureMechanismSystemType
    {
        StabilityInside,
        StabilityOutside,
        Piping,
        PipingWti2017,
        HorizontalBalance,
        Stability,
        Heave,
        Uplift,
        Flowslide,
        Dsn,
    }
}
