/*
 * Exposes soil analysis settings as read-only properties: the default input mode and shear
 * strength model, the chosen calculation model, the measurement, and flags for reliability and
 * nails.
 */
using Quarovan.Probabilistic;

namespace Quarovan.Geotechnics
{
    public interface ISoilPropertyManager
    {
        ReliabilityAnalysisOption DefaultInputModeAnalysisOption { get; }
        ShearStrengthModel DefaultShearStrengthModel { get; }
        ModelOptions ModelOption { get; }
        Measurement Measurement { get; }
        bool IsReliability { get; }
        bool UseNailShearStress { get; }
        bool HasNails { get; }
    }
}
