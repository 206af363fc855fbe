using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <summary>
    /// Calculation grid used in Uplift-van method.
    /// </summary>
    /// <seealso cref="LeftGrid"/>
    /// <seealso cref="RightGrid"/>
    /// <seealso cref="TangentLines"/>
    public class UpliftVanCalculationGrid
    {
        /// <summary>
        /// Left grid of the calculation.
        /// </summary>
        /// <seealso cref="RightGrid"/>
        public CalculationGrid LeftGrid { get; set; }

        /// <summary>
        ///  Right grid of the calculation.
        /// </summary>
        /// <seealso cref="LeftGrid"/>
        public CalculationGrid RightGrid { get; set; }

        /// <summary>
        /// A collection of vertical positions that define fan-shaped grids of tangent lines where the center of the circle can be placed.
        /// </summary>
        public ICollection<double> TangentLines { get; set; }
    }
}
