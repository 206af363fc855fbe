/*
 * Stores a line as a name plus a collection of Point2D values.
 */
using Quarovan.MacroStability.CSharpWrapper;
using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper
{
    public class WaternetLine
    {
        public string Name { get; set; }
        /// <summary>
        /// Starts empty rather than null, so points can be added right away.
        /// </summary>
        public ICollection<Point2D> Points { get; set; } = new List<Point2D>();
    }
}
