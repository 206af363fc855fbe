namespace Quarovan.Standard;

/// <summary>
/// A structure with p and q values.
/// </summary>
public struct Probability
{
    /// <summary>
    /// The failure probability as fractional value.
    /// Must be a value from {0, ... , 1}.
    /// </summary>
    public double p;

    /// <summary>
    /// The fractile of the required reliability.
    /// p = Probability(z &lt; q)
    /// </summary>
    public double q;
}
