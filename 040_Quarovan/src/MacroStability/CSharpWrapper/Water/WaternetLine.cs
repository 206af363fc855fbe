using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Water
{
    /// <summary>
    /// Type representing a line in a <see cref="Waternet"/>
    /// </summary>
    public class WaternetLine
    {
        /// <summary>
        /// The <see cref="Point2D"/>s that describe the line
        /// </summary>
        public ICollection<Point2D> Points { get; set; } = new List<Point2D>();

        /// <summary>
        /// The name of the line, this can be used to indicate where the line was originally derived from
        /// </summary>
        public string Name { get; set; }
    }
}
