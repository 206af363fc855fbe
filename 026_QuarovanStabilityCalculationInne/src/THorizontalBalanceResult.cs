/*
 * Collects the outcome of a horizontal-balance run: one entry per tested plane, plus the factor
 * and slices of the critical plane. AddSliceDimension allocates an empty slice array that the
 * caller fills by index, so it must be called before Slices is indexed.
 */
using System.Collections.Generic;

namespace Quarovan.Stability.Calculation.Inner
{
    public class THorizontalBalanceResult
    {
        private List<TSingleHorizontalBalanceResult> FAllResults = new List<TSingleHorizontalBalanceResult>();
        private Tslice[] FSlices;
        private double FMinStability;

        public THorizontalBalanceResult()
        {
        }

        public List<TSingleHorizontalBalanceResult> AllResults
        {
            get
            {
                return FAllResults;
            }
        }

        public Tslice[] Slices
        {
            get
            {
                return FSlices;
            }
            set
            {
                FSlices = value;
            }
        }

        public double MinStability
        {
            get
            {
                return FMinStability;
            }
            set
            {
                FMinStability = value;
            }
        }
        public void AddResult(TSingleHorizontalBalanceResult AResult)
        {
            FAllResults.Add(AResult);
        }

        /// <summary>
        /// Replaces any earlier array. Its entries hold their default value until they are
        /// assigned.
        /// </summary>
        public void AddSliceDimension(int LNSlices)
        {
            FSlices = new Tslice[LNSlices];
        }
    }
}
