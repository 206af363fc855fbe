using System.Collections.Generic;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.CSharpWrapper.Output.WaternetCreator;

namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <summary>
    /// Runs the calculations of a macro stability input.
    /// </summary>
    public interface ICalculator
    {
        /// <summary>
        /// Runs the stability calculation and returns its output.
        /// </summary>
        MacroStabilityOutput Calculate();

        /// <summary>
        /// Calculates the stresses on the vertical at <paramref name="x"/> in the last construction stage.
        /// </summary>
        IEnumerable<StressPoint> CalculateStressesOnVertical(double x);

        /// <summary>
        /// Calculates the pre-overburden pressure at a yield stress point.
        /// </summary>
        double CalculateYieldStressPointPop(YieldStressPoint yieldStressPoint, StressValue stressValueType);

        /// <summary>
        /// Creates the waternet of the given construction stage.
        /// </summary>
        WaternetCreatorOutput CalculateWaternet(int stageIndex);
    }
}
