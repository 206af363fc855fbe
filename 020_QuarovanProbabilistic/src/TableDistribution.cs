/*
 * Builds an empirical distribution from a list of StochastRange bins. When the dirty flag is set,
 * the bins are sorted by lower bound and their amounts scaled to shares summing to one, with
 * running totals. The density is constant within a bin, and the cumulative probability rises
 * linearly across each bin. The inverse interpolates within the bin whose running total first
 * reaches p. Both Fit methods replace the bins from samples and normalize them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;

namespace Quarovan.Probabilistic
{
    public class TableDistribution : Distribution
    {
        #region Fields

        // Whether the ranges need to be normalized
        // This is done when the table is fitted
        // and when the ranges are added or changed in the table
        private bool dirty = true;
        #endregion

        #region Constructor
        public TableDistribution()
        {
        }

        #endregion

        #region  Methods

        public override double GetInverseCDF(double pu, IStochastProperties stochast)
        {
            // The flag belongs to this distribution object, not to a stochast. Once it is cleared,
            // no ranges passed in are renormalized until SetDirty sets it again.
            if (dirty)
            {
                Normalize(stochast.Ranges);
                dirty = false;
            }

            if (stochast.Ranges.Count == 0)
            {
                return double.NaN;
            }

            // With bins [0,1] of amount 1 and [1,3] of amount 3, the running totals are 0.25 and
            // 1. pu = 0.5 lands in the second bin with f = 0.25/0.75 = 1/3, giving 1/3·3 + 2/3·1 ≈
            // 1.667.
            for (int i = 0; i < stochast.Ranges.Count; i++)
            {
                if (stochast.Ranges[i].CumulativeNormalizedAmount >= pu)
                {
                    var previousCumulativePu = (i > 0 ? stochast.Ranges[i - 1].CumulativeNormalizedAmount : 0.0);
                    var f = (pu - previousCumulativePu) / (stochast.Ranges[i].CumulativeNormalizedAmount - previousCumulativePu);
                    return f * stochast.Ranges[i].UpperBound + (1 - f) * stochast.Ranges[i].LowerBound;
                }
            }

            // Reached only when pu exceeds the last running total.
            return stochast.Ranges[stochast.Ranges.Count - 1].UpperBound;
        }

        public override double GetCDF(double x, IStochastProperties stochast)
        {
            if (stochast.Ranges.Count == 0)
            {
                return double.NaN;
            }

            if (dirty)
            {
                Normalize(stochast.Ranges);
                dirty = false;
            }

            var result = 0.0;

            // Bins wholly below x add their full share, and the bin containing x adds a linear
            // fraction. With the bins above, x = 2 gives 0.25 + 0.75·0.5 = 0.625. An x equal to an
            // upper bound counts that whole bin.
            for (int i = 0; i < stochast.Ranges.Count; i++)
            {
                if(stochast.Ranges[i].LowerBound < x)
                {
                    if (stochast.Ranges[i].UpperBound < x)
                    {
                        result += stochast.Ranges[i].NormalizedAmount;
                    }
                    else
                    {
                        var f = (x - stochast.Ranges[i].LowerBound) / (stochast.Ranges[i].UpperBound - stochast.Ranges[i].LowerBound);
                        result += stochast.Ranges[i].NormalizedAmount * f;
                    }
                }
            }

            return result;
        }

        /// <summary>The PDF is assumed to be constant within the range</summary>
        /// <param name="x"></param>
        /// <param name="stochast"></param>
        /// <returns></returns>
        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (stochast.Ranges.Count == 0)
            {
                return double.NaN;
            }

            if (dirty)
            {
                Normalize(stochast.Ranges);
                dirty = false;
            }

            for (int i = 0; i < stochast.Ranges.Count; i++)
            {
                // Lower bounds are inclusive and upper bounds exclusive. x = 2 above gives 0.75/2
                // = 0.375, and an x in a gap or outside all bins gives 0.
                if(x >= stochast.Ranges[i].LowerBound && x < stochast.Ranges[i].UpperBound)
                {
                    return stochast.Ranges[i].NormalizedAmount / (stochast.Ranges[i].UpperBound - stochast.Ranges[i].LowerBound);
                }
            }
            return 0.0;
        }

        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            if (stochast.Ranges.Count == 0)
            {
                return new StochastValue[] { };
            }

            if (dirty)
            {
                Normalize(stochast.Ranges);
                dirty = false;
            }

            var sample = new List<double>();
            foreach (StochastRange range in stochast.Ranges)
            {
                // Samples 1e-7 either side of every bound so the steps in the density show on a
                // chart. Distinct only drops exactly equal values.
                sample.Add(range.LowerBound - 0.0000001);
                sample.Add(range.LowerBound + 0.0000001);
                sample.Add(range.UpperBound - 0.0000001);
                sample.Add(range.UpperBound + 0.0000001);
            }

            var special = new List<StochastValue>();
            foreach (double p in sample.Distinct())
            {
                // Points outside the table get zero density, with probability 0 below it and 1
                // above it. Points inside take their probability from a round trip through u.
                if (p < stochast.Ranges[0].LowerBound)
                {
                    special.Add(new StochastValue(p, 0.0, 0.0));
                    continue;
                }
                if (p > stochast.Ranges[stochast.Ranges.Count - 1].UpperBound)
                {
                    special.Add(new StochastValue(p, 0.0, 1.0));
                    continue;
                }
                var u = GetUFromX(p, stochast);
                var pdf = GetPDF(p, stochast);
                var cdf = Reliability.GetPQFromU(u).p;

                special.Add(new StochastValue(p, pdf, cdf));
            }

            return special.ToArray();
        }
       
        public override void Fit(Stochast stochast, SortedWeightedSamples x)
        {
            var extremes = x.GetExtremes();

            var min = extremes[0];
            var max = extremes[1];

            // Widens the sample range by 10% on each side before ToStochastRange is called with
            // 100.
            var offset = (max - min) *
                         0.1; // add 10% left and right of the minimum and maximum value of the samples
            min -= offset;
            max += offset;

            stochast.Ranges.Clear();
            var ranges = x.ToStochastRange(min, max, 100);
            Normalize(ranges);
            stochast.Ranges.AddRange(ranges);
        }

        public override void Fit(Stochast stochast, double[] xx)
        {
            // The samples are read as sorted ascending: the first and last give the minimum and
            // maximum, and gaps are measured between neighbours. The starting bin count is 90% of
            // the distinct values rounded by Convert.ToInt32, capped at 100; 10 distinct values
            // give 9. An empty array fails at x[0].
            var x = new List<double>(xx);
            var nrofIntervals = Math.Min(Convert.ToInt32(x.Distinct().Count() * 0.90), 100);
            var min = x[0];
            var max = x[x.Count - 1];

            var smallestDiff = double.MaxValue;
            for (int i = 0; i < x.Count - 1; i++)
            {
                var diff = x[i + 1] - x[i];
                // Gaps of 1e-10 or less count as duplicates and are ignored.
                if (diff < smallestDiff && diff > 1e-10)
                {
                    smallestDiff = diff;
                }
            }

            var offset = (max - min) * 0.1; // add 10% left and right of the minimum and maximum value of the samples

            // If all samples are nearly equal, the margin is 0.5 around zero, or else a tenth of
            // the value up to 0.5. Samples all equal to 3 give bounds 2.7 and 3.3.
            if (offset < 1e-10 )
            {
                if(Math.Abs(x[0]) < 1e-10)
                {
                    offset = 0.5;
                }
                else
                {
                    offset = Math.Min(0.5, Math.Abs(x[0] / 10));
                }
            }

            // The margin is at least half the smallest gap. Being positive, it keeps the largest
            // sample below the last, exclusive, upper bound.
            if (smallestDiff != double.MaxValue)
            {
                offset = Math.Max(offset, smallestDiff / 2.0);
            }

            min -= offset;
            max += offset;

            // inching algorithm to make sure enough intervals are actually non-zero
            var ok = false;
            var n = nrofIntervals;
            var nrOfLoops = 0;
            // Each pass cuts [min, max] into n equal bins, counts samples with the lower bound
            // inclusive and upper bound exclusive, and drops empty bins. It stops once at least
            // min(nrofIntervals/2, 3) bins remain, the bin width falls to the smallest gap, n
            // grows too large, or more than 100 doublings have run. Otherwise n doubles. With 9
            // starting bins, 3 non-empty bins are needed.
            while (!ok)
            {
                var size = ((max - min) / n);

                stochast.Ranges.Clear();
                for (int i = 0; i < n; i++)
                {
                    var range = new StochastRange();

                    range.LowerBound = min + i * size;
                    range.UpperBound = min + (i + 1) * size;
                    range.Amount = x.Count(p => (p >= range.LowerBound && p < range.UpperBound));
                    stochast.Ranges.Add(range);
                }

                for (var i = stochast.Ranges.Count -1; i >= 0; i--)
                {
                    if (stochast.Ranges[i].Amount == 0.0)
                    {
                        stochast.Ranges.RemoveAt(i);
                    }
                }

                ok = nrOfLoops > 100 || size <= smallestDiff || n > int.MaxValue / 2 || stochast.Ranges.Count >= Math.Min(nrofIntervals/ 2, 3);
                if (!ok)
                {
                    n *= 2;
                    nrOfLoops++;
                }
            }
            Normalize(stochast.Ranges);
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Ranges":
                    return true;
                default:
                    return false;
            }
        }

        public override void SetDirty()
        {
            dirty = true;
            // Besides setting the flag, an AfterChange event is published for this distribution.
            DataEventPublisher.AfterChange(this);
        }

        private void Normalize(IList<StochastRange> ranges)
        {
            // Sorting relies on StochastRange comparing by lower bound. If all amounts are zero,
            // 0/0 makes every share NaN.
            ranges.Sort();

            var totalAmount = 0.0;
            foreach (StochastRange range in ranges)
            {
                totalAmount += range.Amount;
            }

            foreach (StochastRange range in ranges)
            {
                range.NormalizedAmount = range.Amount / totalAmount;
            }

            var cumulativeTotalAmount = 0.0;
            foreach (StochastRange range in ranges)
            {
                cumulativeTotalAmount += range.NormalizedAmount;
                range.CumulativeNormalizedAmount = cumulativeTotalAmount;
            }
        }

        #endregion
    }
}
