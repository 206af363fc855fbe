/*
 * Builds a piecewise-uniform distribution from weighted ranges held on the stochast. Before any
 * evaluation the ranges are normalized once: sorted by lower bound, each amount divided by the
 * total, and running sums stored. The inverse CDF, CDF and density then interpolate linearly
 * inside each range. The dirty flag belongs to this distribution object, not to the ranges, so
 * only SetDirty makes the next evaluation renormalize. Both Fit overloads replace the stochast's
 * ranges with histogram bins built from samples.
 */
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Quarovan.Probabilistic.Distributions
{
    [XmlOldName("Quarovan.Probabilistic.TableDistribution")]
    public class TableDistribution : Distribution
    {
        private bool dirty = true;

        public override double GetInverseCDF(double pu, IStochastProperties stochast)
        {
            if (dirty)
            {
                Normalize(stochast.Ranges);
                dirty = false;
            }

            if (stochast.Ranges.Count == 0)
            {
                return double.NaN;
            }

            // Finds the first range whose cumulative share reaches pu and interpolates within it.
            // Example: ranges 0–1 with amount 1 and 1–3 with amount 3 normalize to cumulative 0.25
            // and 1.0. pu = 0.5 lands in the second range, giving f = 0.25/0.75 = 1/3 and x = 3/3
            // + 2/3 ≈ 1.667.
            for (var i = 0; i < stochast.Ranges.Count; i++)
            {
                if (!(stochast.Ranges[i].CumulativeNormalizedAmount < pu))
                {
                    var previousValue = i > 0 ? stochast.Ranges[i - 1].CumulativeNormalizedAmount : 0;
                    var f = (pu - previousValue) / (stochast.Ranges[i].CumulativeNormalizedAmount - previousValue);

                    return (f * stochast.Ranges[i].UpperBound + (1 - f) * stochast.Ranges[i].LowerBound);
                }
            }

            // Reached only when pu exceeds the last cumulative value, for instance pu above 1 or
            // sums that end slightly under 1; the result is then clamped to the top bound.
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

            // Adds the full share of each range lying entirely below x and a linear fraction of
            // the range containing x. With the example ranges, x = 2 gives 0.25 + 0.75 × 0.5 =
            // 0.625. Gaps between ranges keep the CDF flat.
            var iPu = 0.0;
            for (int i = 0; i < stochast.Ranges.Count; i++)
            {
                if (stochast.Ranges[i].LowerBound < x)
                {
                    if (stochast.Ranges[i].UpperBound < x)
                    {
                        iPu += stochast.Ranges[i].NormalizedAmount;
                    }
                    else
                    {
                        var f = (x - stochast.Ranges[i].LowerBound) / (stochast.Ranges[i].UpperBound - stochast.Ranges[i].LowerBound);
                        iPu += stochast.Ranges[i].NormalizedAmount * f;
                    }
                }
            }

            return iPu;
        }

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

            for (var i = 0; i < stochast.Ranges.Count; i++)
            {
                // Ranges are half-open, so a shared bound belongs to the upper range. With the
                // example ranges, x = 2 has density 0.75 / 2 = 0.375 and x = 3 has density 0.
                if (x >= stochast.Ranges[i].LowerBound && x < stochast.Ranges[i].UpperBound)
                {
                    return stochast.Ranges[i].NormalizedAmount / (stochast.Ranges[i].UpperBound - stochast.Ranges[i].LowerBound);
                }
            }

            return 0;
        }

        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {

            if (stochast.Ranges.Count == 0)
            {
                return new StochastValue[0];
            }

            if (dirty)
            {
                Normalize(stochast.Ranges);
                dirty = false;
            }

            // Each bound gets a point 1e-7 below and one 1e-7 above it, so a plot shows the steps
            // in density. Distinct drops the repeats that arise where neighbouring ranges share a
            // bound.
            var numbers = new List<double>();
            foreach(var range in stochast.Ranges)
            {
                numbers.Add(range.LowerBound - 0.0000001);
                numbers.Add(range.LowerBound + 0.0000001);

                numbers.Add(range.UpperBound - 0.0000001);
                numbers.Add(range.UpperBound + 0.0000001);
            }

            var values = new List<StochastValue>();
            foreach (var x in numbers.Distinct())
            {
                // Points left of the first range or right of the last get probability 0 or 1
                // directly. The rest take their probability from GetUFromX, turned back into p.
                if (x < stochast.Ranges[0].LowerBound)
                {
                    values.Add(new StochastValue(x, 0,0));
                }
                else if (x > stochast.Ranges[stochast.Ranges.Count - 1].UpperBound)
                {
                    values.Add(new StochastValue(x, 0, 1));
                }
                else
                {
                    var u = GetUFromX(x, stochast);
                    var pdfAtU = GetPDF(x, stochast);
                    var pq = Reliability.GetPQFromU(u);
                    values.Add(new StochastValue(x, pdfAtU, pq.p));
                }
            }

            return values.ToArray();
        }

        public override void Fit(Stochast stochast, SortedWeightedSamples x)
        {
            // Pads the sample extremes by 10% of their span on each side, so 0 and 10 become -1
            // and 11, and builds 100 ranges over that span with ToStochastRange.
            var extremes = x.GetExtremes();
            var min = extremes[0];
            var max = extremes[1];

            var difference = (max - min) * 0.1;

            min -= difference;
            max += difference;

            stochast.Ranges.Clear();

            var ranges = x.ToStochastRange(min, max, 100);

            // The new ranges are normalized before being added, but the dirty flag is left as it
            // is.
            Normalize(ranges);

            stochast.Ranges.AddRange(ranges);

        }

        /// <summary>
        /// Fits the specified stochast based on an array of xx.
        /// </summary>
        /// <param name="stochast">Stochast which is being fitted.</param>
        /// <param name="xx">Sample values.</param>
        /// <strong>Note that the values in xx should be 
        /// sorted from low to high values.</strong>
        public override void Fit(Stochast stochast, double[] xx)
        {
            var valueList = new List<double>(xx);
            // Aims for at most 90% of the distinct values and never more than 100 bins.
            // Convert.ToInt32 rounds to even, so 5 distinct values give 4.
            var maxNumberOfBins = Math.Min(Convert.ToInt32(valueList.Distinct().Count() * 0.9), 100);

            var currentMin = valueList[0];
            var currentMax = valueList[valueList.Count - 1];

            //find the smallest difference
            double minimumDifference = double.MaxValue;
            // Finds the smallest positive gap between neighbours, ignoring near-equal values. This
            // relies on xx being sorted, and the result stays double.MaxValue when all values are
            // equal.
            for (int i = 0; i < valueList.Count - 1; i++)
            {
                var difference = valueList[i + 1] - valueList[i];
                if (difference < minimumDifference && difference > 1E-10)
                {
                    minimumDifference = difference;
                }
            }

            // Padding is 10% of the span. For a near-zero span it falls back to 0.5 around zero,
            // or otherwise to a tenth of the value capped at 0.5. Padding is then raised to at
            // least half the smallest gap.
            var difference1 = (currentMax - currentMin) * 0.1;
            if (difference1 < 1e-10)
            {
                if (Math.Abs(valueList[0]) < 1e-10)
                {
                    difference1 = 0.5;
                }
                else
                {
                    difference1 = Math.Min(0.5, Math.Abs(valueList[0] / 10));
                }

            }

            if (minimumDifference != double.MaxValue)
            {
                difference1 = Math.Max(difference1, minimumDifference / 2);
            }

            currentMin -= difference1;
            currentMax += difference1;

            var continueLooking = false;
            var numberOfBins = maxNumberOfBins;
            var numberOfLoops = 0;
            // Equal-width bins are filled with the values in [lower, upper), empty bins are
            // dropped, and the bin count doubles until enough bins are occupied, the width reaches
            // the smallest gap, or 100 retries pass. Example: 1, 2, 2, 4 give 3 bins over 0.5 to
            // 4.5, all occupied, which meets the goal min(3/2, 3) = 1 at once.
            while (!continueLooking)
            {
                var range = (currentMax - currentMin) / numberOfBins;

                stochast.Ranges.Clear();
                for (int i = 0; i < numberOfBins; i++)
                {
                    var range1 = new StochastRange
                    {
                        LowerBound = currentMin + (i) * range,
                        UpperBound = currentMin + (i + 1) * range,
                    };
                    range1.Amount = valueList.Count(p => ((p >= range1.LowerBound) && (p < range1.UpperBound)));
                    stochast.Ranges.Add(range1);
                }

                //remove empty ranges
                for (var i = stochast.Ranges.Count - 1; i >= 0; i--)
                {
                    if (stochast.Ranges[i].Amount == 0)
                    {
                        stochast.Ranges.RemoveAt(i);
                    }
                }

                continueLooking = (numberOfLoops > 100) || (range <= minimumDifference) || (numberOfBins > int.MaxValue / 2) || (stochast.Ranges.Count >= Math.Min(maxNumberOfBins / 2, 3));
                if (!continueLooking)
                {
                    numberOfBins *= 2;
                    numberOfLoops++;
                }
            }

            Normalize(stochast.Ranges);
        }

        public override bool IsVisible(string property)
        {
            if (property == "Ranges")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only marks the table for renormalization and raises AfterChange for the distribution.
        /// </summary>
        public override void SetDirty()
        {
            dirty = true;
            DataEventPublisher.AfterChange(this, new object[] { });
        }

        /// <summary>
        /// Sort uses StochastRange.CompareTo, so ranges are ordered by lower bound. When the total
        /// is positive, the running sums end at 1 up to rounding.
        /// </summary>
        private void Normalize(IList<StochastRange> ranges)
        {
            ranges.Sort();

            var totalAmount = 0d;
            foreach (var range in ranges)
            {
                totalAmount += range.Amount;
            }

            foreach (var range in ranges)
            {
                range.NormalizedAmount = range.Amount / totalAmount;
            }

            var cumAmount = 0d;
            foreach (var range in ranges)
            {
                cumAmount += range.NormalizedAmount;
                range.CumulativeNormalizedAmount = cumAmount;
            }
        }
    }
}
