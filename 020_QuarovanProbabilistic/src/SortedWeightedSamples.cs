/*
 * Collects weighted samples and answers queries over their distribution: percentile values, the
 * weight inside an interval, the extremes, and a split of the value axis into ranges. Add only
 * appends the sample and marks the collection dirty. Each query first sorts by F if needed and
 * rebuilds the running-weight array wsum. Search scans wsum to turn a target weight into a sample
 * index.
 */
using System;
using System.Collections.Generic;
using Quarovan.Probabilistic.Distributions;

namespace Quarovan.Probabilistic
{
    public class SortedWeightedSamples
    {
        #region Fields (3)

        private readonly List<WeightedSample> samples = new List<WeightedSample>();

        /// <summary>
        /// Set by Add and cleared by Sort, so sorting and rebuilding wsum happen once per batch of
        /// additions rather than on every query.
        /// </summary>
        private bool dirty = true;
        /// <summary>
        /// Running weight totals aligned with the sorted samples: index 0 holds 0 and wsum[i] adds
        /// the weights of indices 1 through i.
        /// </summary>
        private double[] wsum;
        #endregion Fields

        #region Constructors (1)

        public SortedWeightedSamples()
        {
        }

        #endregion Constructors

        #region Properties (1)

        public double WeightedCount { get; private set; }

        #endregion Properties

        #region Methods (7)

        public double[] GetExtremes()
        {
            if (dirty) { Sort(); }
            return new[] { samples[0].F, samples[samples.Count - 1].F };
        }

        public void Add(WeightedSample sample)
        {
            samples.Add(sample);
            WeightedCount += sample.W;
            dirty = true;
        }

        public double[] GetBandWidths(double[] percentages)
        {
            if (dirty) { Sort(); }
            var retval = new double[percentages.Length];
            for (int k = 0; k < percentages.Length; k++)
            {
                // Percentages are on a 0–100 scale. With a total weight of 10, an entry of 25
                // gives a target of 2.5, and the result is the F of the sample that Search finds
                // for it.
                double sum = WeightedCount * percentages[k] * 0.01;
                int i = Search(sum);
                retval[k] = samples[i].F;
            }

            return retval;
        }

        public double Count(double lowerBound, double upperBound)
        {
            if (lowerBound > upperBound) { throw new ArgumentOutOfRangeException("lowerBound"); }
            if (dirty) { Sort(); }

            if (lowerBound > samples[samples.Count - 1].F || upperBound < samples[0].F)
            {
                return 0;
            }

            // a becomes the first index with F above lowerBound, and b the first index after it
            // with F above upperBound. The sum therefore covers samples with lowerBound < F <=
            // upperBound.
            int a = samples.Count;
            int b = samples.Count;
            for (int i = 0; i < samples.Count; i++)
            {
                if (samples[i].F > lowerBound)
                {
                    a = i;
                    break;
                }
            }

            for (int i = a; i < samples.Count; i++)
            {
                if (samples[i].F > upperBound)
                {
                    b = i;
                    break;
                }
            }

            double sum = 0;
            for (int i = a; i < b; i++)
            {
                sum += samples[i].W;
            }

            return sum;
        }

        public List<StochastRange> ToStochastRange(double min, double max, int maxRanges)
        {
            if (dirty) { Sort(); }

            var retval = new List<StochastRange>();
            // With fewer samples than allowed ranges, each sample gets its own range whose edges
            // lie halfway to its neighbours; min and max supply the outer edges.
            if (samples.Count < maxRanges)
            {
                for (int i = 0; i < samples.Count; i++)
                {
                    var range = new StochastRange();
                    range.LowerBound = i == 0 ? min : 0.5 * (samples[i].F + samples[i - 1].F);
                    range.UpperBound = i == samples.Count - 1 ? max : 0.5 * (samples[i].F + samples[i + 1].F);
                    range.Amount = samples[i].W;
                    retval.Add(range);
                }
            }
            else
            {
                var ranges = new List<int>();
                ranges.Add(0);
                double pos = 0;
                for (int i = 0; i < maxRanges; i++)
                {
                    // Cut targets sit at equal fractions of the total weight. With 8 distinct
                    // unit-weight samples and maxRanges 4, the targets 0, 2, 4 and 6 give cuts at
                    // indices 2, 4 and 6, which yields four ranges of two samples each. Target 0
                    // never exceeds pos, so index 0 enters only as the initial cut.
                    double sum = WeightedCount * i / maxRanges;
                    if (sum > pos)
                    {
                        // find range
                        int j = Search(sum);
                        // Search returns the last member of a tie group; start after it instead.
                        if (j > 0 && samples[j - 1].F == samples[j].F)
                        {
                            j++;
                        }
                        // If a tie run reaches the end, j moves past the last index and no cut is
                        // added.
                        if (j < samples.Count)
                        {
                            pos = this.wsum[j];
                            ranges.Add(j);
                        }
                    }
                }
                ranges.Add(samples.Count);

                for (int i = 0; i < ranges.Count - 1; i++)
                {
                    int min1 = ranges[i];
                    int max1 = ranges[i + 1] - 1;
                    var range = new StochastRange();
                    // Inner edges lie halfway between neighbouring samples, so adjacent ranges
                    // share an edge.
                    range.LowerBound = min1 == 0 ? min : 0.5 * (samples[min1].F + samples[min1 - 1].F);
                    range.UpperBound = max1 == samples.Count - 1 ? max : 0.5 * (samples[max1].F + samples[max1 + 1].F);
                    double sum = 0;
                    for (int j = min1; j <= max1; j++)
                    {
                        sum += this.samples[j].W;
                    }
                    range.Amount = sum;
                    retval.Add(range);
                }
            }

            return retval;
        }

        private void Sort()
        {
            // List.Sort is not stable, so samples with equal F may change order.
            samples.Sort(new MemberSorterWSample());
            wsum = new double[samples.Count];
            wsum[0] = 0;
            for (int i = 1; i < samples.Count; i++)
            {
                wsum[i] = wsum[i - 1] + samples[i].W;
            }

            dirty = false;
        }

        /// <summary>
        /// Scans linearly for the first index whose running total reaches w and that ends its run
        /// of equal F values. If no index qualifies, it returns the last index.
        /// </summary>
        private int Search(double w)
        {
            for (int i = 0; i < samples.Count; i++)
            {
                if (wsum[i] >= w)
                {
                    if (i == samples.Count - 1 || samples[i].F != samples[i + 1].F)
                    {
                        return i;
                    }
                }
            }

            return samples.Count - 1;
        }

        #endregion Methods

        private class MemberSorterWSample : IComparer<WeightedSample>
        {
            public int Compare(WeightedSample a, WeightedSample b)
            {
                if (a.F > b.F) { return 1; }
                if (a.F < b.F) { return -1; }

                return 0;
            }
        }
    }
}
