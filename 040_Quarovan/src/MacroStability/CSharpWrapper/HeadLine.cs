/*
 * Adds nothing to WaternetLine, so a head line is just a named point collection.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    public class HeadLine : WaternetLine
    {
    }
}
