/*
 * Thins a list of points in place. Reduce first drops every point for which any delegate returns
 * NaN or infinity. It then repeatedly removes interior points that differ little from both
 * neighbours and lie between them, widening the tolerance on each pass. If more than 1000 points
 * remain after that, it falls back to ReduceRandom, which keeps points at a fixed stride. Neither
 * thinning stage removes the first or last point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Reduce a list
    /// </summary>
    public static class ListReducer
    {
        /// <summary>
        /// Delegate in case not all locations are of type double
        /// </summary>
        /// <typeparam name="T">Type of obj</typeparam>
        /// <param name="obj">The obj</param>
        public delegate double NumericValueDelegate<T>(T obj);

        /// <summary>
        /// Reduce a list by removing invalid points and points that hardly vary from their neighbours
        /// </summary>
        /// <typeparam name="T">Type of locations</typeparam>
        /// <param name="points">List to be reduced</param>
        /// <param name="maxItems">Maximum 1000 reduced to a maximum of 1000 items, otherwise random selection</param>
        /// <param name="numeric">internal values</param>
        public static void Reduce<T>(IList<T> points, int maxItems, params NumericValueDelegate<T>[] numeric)
        {
            // Walking backwards lets RemoveAt run without shifting the points still to be checked.
            for (int i = points.Count - 1; i >= 0; i--)
            {
                for (var j = 0; j < numeric.Length; j++)
                {
                    var value = numeric[j](points[i]);
                    if (double.IsNaN(value) || double.IsInfinity(value) || double.IsPositiveInfinity(value) || double.IsNegativeInfinity(value))
                    {
                        points.RemoveAt(i);
                        break;
                    }
                }
            }

            // The early exit here and during thinning is fixed at 1000 points, and maxItems is
            // only passed on to ReduceRandom.
            if (points.Count <= 1000)
            {
                return;
            }

            // save the original bounding box
            var boundingBox = new double[numeric.Length];
            for (var j = 0; j < numeric.Length; j++)
            {
                boundingBox[j] = double.MinValue;
            }

            for (var j = 0; j < numeric.Length; j++)
            {
                // The range of each dimension is taken once, before thinning, so the margins stay
                // relative to the full data.
                boundingBox[j] = points.Max(p => numeric[j](p)) - points.Min(p => numeric[j](p));
            }

            var relativeVariationX = 1.1;
            var relativeVariationY = 1.0;

            for (var r = 0; r < 100; r++)
            {
                // On the first pass the X margin is 1% of the range and the Y margin is 10%. Both
                // grow toward the full range over the 100 passes.
                relativeVariationX *= 0.9;
                relativeVariationY *= 0.9;
                // A point is removed only if, for every delegate, it lies within the X margin of
                // both neighbours and between them within the Y margin. After a removal, its
                // former neighbours become adjacent.
                for (int i = points.Count - 2; i > 0; i--)
                {
                    bool notVarying = true;
                    for (var j = 0; j < numeric.Length; j++)
                    {
                        var varyXMargin = boundingBox[j] * (1.0 - relativeVariationX);
                        var varyYMargin = boundingBox[j] * (1.0 - relativeVariationY);

                        if (!IsNotVaryingTooMuch(numeric[j](points[i - 1]), numeric[j](points[i]),
                                numeric[j](points[i + 1]), varyXMargin) ||
                            !IsBetween(numeric[j](points[i - 1]), numeric[j](points[i]),
                                numeric[j](points[i + 1]), varyYMargin))
                        {
                            notVarying = false;
                            break;
                        }
                    }

                    if (!notVarying)
                    {
                        continue;
                    }

                    points.RemoveAt(i);
                    if (points.Count <= 1000)
                    {
                        return;
                    }
                }
            }

            ReduceRandom(points, maxItems, numeric);
        }

        public static void ReduceRandom<T>(IList<T> points, int maxPoints, params NumericValueDelegate<T>[] numeric)
        {
            for (int i = points.Count - 1; i >= 0; i--)
            {
                for (var j = 0; j < numeric.Length; j++)
                {
                    var value = numeric[j](points[i]);
                    if (double.IsNaN(value) || double.IsInfinity(value) || double.IsPositiveInfinity(value) || double.IsNegativeInfinity(value))
                    {
                        points.RemoveAt(i);
                        break;
                    }
                }
            }

            if (points.Count <= maxPoints)
            {
                return;
            }

            // The stride is the count divided by maxPoints, rounded up, so 2500 points with
            // maxPoints 1000 give a stride of 3.
            var removeStep = (points.Count + maxPoints - 1)/maxPoints;
            // Going down from the second-last index keeps the original indices intact. Only
            // multiples of the stride survive besides both ends, so 2500 points shrink to 834.
            for (int i = points.Count - 2; i > 0; i--)
            {
                // snij eruit
                if (i%removeStep != 0)
                {
                    points.RemoveAt(i);
                }
            }
        }

        private static bool IsBetween(double xLow, double x, double xHigh, double margin)
        {
            // True when x lies between its neighbours in either order, with each bound widened by
            // the margin.
            return xLow - margin <= x && xHigh + margin >= x || xLow + margin >= x && xHigh - margin <= x;
        }

        private static bool IsNotVaryingTooMuch(double xLow, double x, double xHigh, double margin)
        {
            return Math.Abs(x - xLow) < margin && Math.Abs(xHigh - x) < margin;
        }
    }
}
