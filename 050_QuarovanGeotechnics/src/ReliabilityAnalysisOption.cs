/*
 * Choice of mean, design or deterministic input, used as the soil property manager's default input
 * mode; Mean is value 0.
 */
namespace Quarovan.Geotechnics
{
    public enum ReliabilityAnalysisOption
    {
        Mean,
        Design,
        Deterministic
    }
}
