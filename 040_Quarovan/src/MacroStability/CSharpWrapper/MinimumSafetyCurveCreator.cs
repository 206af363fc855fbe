/*
 * Picks the converter for a minimum safety curve by its runtime XML type (sliding circle, dual
 * sliding circle or sliding plane) and returns the converted curve through the common
 * MinimumSafetyCurveBase.
 */
using System;
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class MinimumSafetyCurveCreator
    {
        public static MinimumSafetyCurveBase Create(MinimumSafetyCurveBaseType curve)
        {
            // The null check has to come first: type patterns never match null, so a null curve
            // would otherwise reach the default case and throw.
            if (curve == null)
            {
                return null;
            }

            switch (curve)
            {
                case SlidingCircleMinimumSafetyCurveType slidingCircleMinimumSafetyCurveType:
                    return SlidingCircleMinimumSafetyCurveCreator.Create(slidingCircleMinimumSafetyCurveType);
                case DualSlidingCircleMinimumSafetyCurveType dualSlidingCircleMinimumSafetyCurveType:
                    return DualSlidingCircleMinimumSafetyCurveCreator.Create(dualSlidingCircleMinimumSafetyCurveType);
                case SlidingPlaneMinimumSafetyCurveType slidingPlaneMinimumSafetyCurveType:
                    return SlidingPlaneMinimumSafetyCurveCreator.Create(slidingPlaneMinimumSafetyCurveType);
                default:
                    throw new ArgumentException("Type of minimum safety curve is invalid.");
            }
        }
    }
}
