/*
 * Presents one sample point as X and Y coordinates read from a combined index space. Indices below
 * the sample length address sample, and the indices after them address result. The StochastSet
 * gives the full indices used for X and Y. The value type routes Y into exactly one of four
 * properties, so each category can be read as its own series while the other three read NaN.
 */
using Quarovan.Standard;
using Quarovan.Probabilistic;
using System;

namespace Quarovan.Probabilistic.Calculation
{
    public class XYValue {
        private readonly double[] sample;
        private readonly double[] result;
        private readonly StochastSet set;
        private readonly XYValueType valueType;

        /// <summary>
        /// valueType defaults to Realization when it is not given.
        /// </summary>
        public XYValue(StochastSet set, double[] sample, double[] result, XYValueType valueType = XYValueType.Realization) {
            this.set = set;
            this.sample = sample;
            this.result = result;
            this.valueType = valueType;
        }

        public double X { get { return GetValue(set.XIndexFull); } }

        public double Y 
        { 
            get 
            {
                switch (this.valueType)
                {
                    case XYValueType.Realization:
                        return YRealization;
                    case XYValueType.Failed:
                        return YFailed;
                    case XYValueType.NotFailed:
                        return YNotFailed;
                    case XYValueType.Excluded:
                        return YExcluded;
                    default:
                        // Any enum value outside the four handled cases gives NaN.
                        return Double.NaN;                        
                }
            }
        }

        /// <summary>
        /// Each of the four Y properties returns the Y value only when it matches this point's
        /// type, and NaN otherwise.
        /// </summary>
        public double YRealization {
            get {
                if(this.valueType == XYValueType.Realization)
                    return GetValue(set.YIndexFull);
                else
                    return Double.NaN;
            }
        }

        public double YFailed {
            get {
                if(this.valueType == XYValueType.Failed)
                    return GetValue(set.YIndexFull);
                else
                    return Double.NaN;
            }
        }
        public double YNotFailed {
            get {
                if(this.valueType == XYValueType.NotFailed)
                    return GetValue(set.YIndexFull);
                else
                    return Double.NaN;
            }
        }
        public double YExcluded {
            get {
                if(this.valueType == XYValueType.Excluded)
                    return GetValue(set.YIndexFull);
                else
                    return Double.NaN;
            }
        }
        /// <summary>
        /// Example: with a sample of length 3 and a result of length 2, index 1 gives sample[1],
        /// index 4 gives result[1], and index 5 gives NaN. Negative indices give NaN, and so does
        /// any index past the sample when result is null.
        /// </summary>
        private double GetValue(int valueIndex) {
            if(valueIndex < 0)
                return double.NaN;
            
            if(valueIndex < sample.Length)
                return sample[valueIndex];
            
            if(result != null && valueIndex - sample.Length < result.Length)
                return result[valueIndex - sample.Length];

            return double.NaN;
        }
    }
}
