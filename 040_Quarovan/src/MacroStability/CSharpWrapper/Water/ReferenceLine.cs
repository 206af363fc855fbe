using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.CSharpWrapper.Water
{
    /// <summary>
    /// Represents a reference to a Waternet line.
    /// </summary>
    public class ReferenceLine : WaternetLine
    {
        /// <summary>
        /// The head line associated with this polyline.
        /// </summary>
        public HeadLine AssociatedHeadLine { get; set; }
    }
}
