using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <summary>
    /// Calculation circle of Bishop method.
    /// </summary>
    /// <seealso cref="Grid"/>
    /// <seealso cref="TangentLines"/>
    public class BishopCalculationCircle
    {
        /// <summary>
        /// Grid containing points where the center of the circles will be placed.
        /// </summary>
        public CalculationGrid Grid { get; set; } = new CalculationGrid();

        /// <summary>
        /// A collection of vertical positions that define fan-shaped grids of tangent lines where the center of the circle can be placed.
        /// </summary>
        public ICollection<double> TangentLines { get; set; }
    }
}
