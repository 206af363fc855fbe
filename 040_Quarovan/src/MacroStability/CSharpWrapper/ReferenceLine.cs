/*
 * Extends a waternet line with a reference to one head line.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    public class ReferenceLine : WaternetLine
    {
        public HeadLine AssociatedHeadLine { get; set; }
    }
}
