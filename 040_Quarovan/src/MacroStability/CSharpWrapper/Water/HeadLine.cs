using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.CSharpWrapper.Water
{
    /// <summary>
    /// Represents a head line.
    /// </summary>
    public class HeadLine : WaternetLine
    {
    }
}
