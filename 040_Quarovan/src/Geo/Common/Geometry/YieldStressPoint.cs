using System;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// A stress value at a point of a <see cref="YieldStressLine"/>, valid just above and/or just below the line.
    /// Points order by x.
    /// </summary>
    public class YieldStressPoint : StressValue, IComparable<YieldStressPoint>, IComparable
    {
        public double X { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// The value holds just above the line.
        /// </summary>
        public bool AboveLine { get; set; } = true;

        /// <summary>
        /// The value holds just below the line.
        /// </summary>
        public bool BelowLine { get; set; } = true;

        public bool IsValidOnSide(VerticalSideType side)
        {
            return side == VerticalSideType.Above ? AboveLine : BelowLine;
        }

        /// <summary>
        /// The value of the given kind.
        /// </summary>
        public double GetValue(StressValueType stressValueType)
        {
            switch (stressValueType)
            {
                case StressValueType.Yield:
                    return YieldStress;
                case StressValueType.Measured:
                    return MeasuredStress;
                case StressValueType.POP:
                    return POP;
                case StressValueType.OCR:
                    return OCR;
                case StressValueType.Qt:
                    return Qt;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stressValueType));
            }
        }

        /// <summary>
        /// Sets the value of the given kind.
        /// </summary>
        public void SetValue(StressValueType stressValueType, double value)
        {
            switch (stressValueType)
            {
                case StressValueType.Yield:
                    YieldStress = value;
                    break;
                case StressValueType.Measured:
                    MeasuredStress = value;
                    break;
                case StressValueType.POP:
                    POP = value;
                    break;
                case StressValueType.OCR:
                    OCR = value;
                    break;
                case StressValueType.Qt:
                    Qt = value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stressValueType));
            }
        }

        public int CompareTo(YieldStressPoint other)
        {
            return other == null ? 1 : X.CompareTo(other.X);
        }

        int IComparable.CompareTo(object obj)
        {
            return CompareTo(obj as YieldStressPoint);
        }
    }
}
