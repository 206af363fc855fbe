/*
 * Defines the two slip plane positions, Low and High.
 */
namespace Quarovan.MacroStability.Preprocessing
{
    public enum SlipPlanePosition
    {
        Low,
        High
    }
}
