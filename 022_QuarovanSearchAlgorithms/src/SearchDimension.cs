using System.Collections.Generic;
using System.Linq;

namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// One axis of the search space. It is either an explicit list of values or numberOfValues
    /// evenly spaced points from MinValue to MaxValue.
    /// </summary>
    public class SearchDimension
    {
        private int numberOfValues = 1;
        private readonly List<double> enumeratedValues = new List<double>();
        private bool move;
        private SearchValuesType searchValuesType;
        private double startValue = double.NaN;
        private double minValue;
        private double maxValue;
        private double interval;
        private int numberOfRefinements;

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public double GetValue(int index)
        {
            if (searchValuesType == SearchValuesType.Enumerated)
            {
                return enumeratedValues[index];
            }
            else
            {
                // Not range-checked. An index at or beyond NumberOfValues extrapolates past
                // MaxValue.
                return minValue + index * interval;
            }
        }

        /// <summary>
        /// Gets all values in case of enumeration the actual list is cloned (and returned) , by interval the 
        /// relevant values are calculated and returned
        /// </summary>
        /// <returns>
        /// calculated/cloned values
        /// </returns>
        public double[] GetValues()
        {
            if (searchValuesType == SearchValuesType.Enumerated)
            {
                // Returns a copy, so changes to the array do not affect EnumeratedValues.
                return enumeratedValues.ToArray();
            }

            var values = new double[Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = GetValue(i);
            }

            return values;
        } 

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public int Length
        {
            get
            {
                if (searchValuesType == SearchValuesType.Enumerated)
                {
                    return enumeratedValues.Count;
                }
                else
                {
                    return numberOfValues;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the algorithm is allowed to move beyond the parameter range.
        /// </summary>
        /// <value>
        /// <c>true</c> if move; otherwise, <c>false</c>.
        /// </value>
        public bool Move
        {
            get
            {
                return move;
            }
            set
            {
                move = value;
            }
        }

        /// <summary>
        /// Gets or sets the type values (enumerated or interval).
        /// </summary>
        /// <value>
        /// The type of the values.
        /// </value>
        public SearchValuesType SearchValuesType
        {
            get
            {
                return searchValuesType;
            }
            set
            {
                searchValuesType = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        public double MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                minValue = value;
                // The interval is recomputed on every setter, so the three properties can be set
                // in any order. For example, min 0, max 10 and 5 values gives an interval of 2.5.
                // With 1 or fewer values the interval is 0.
                interval = numberOfValues > 1 ? (maxValue - minValue) / (numberOfValues - 1) : 0;
            }
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        public double MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
                interval = numberOfValues > 1 ? (maxValue - minValue) / (numberOfValues - 1) : 0;
            }
        }

        /// <summary>
        /// Gets or sets the start value.
        /// </summary>
        /// <value>
        /// The start value.
        /// </value>
        public double StartValue
        {
            get
            {
                // NaN means not set. The midpoint of the range is used instead, for example 5 for
                // a range of 0 to 10.
                if (double.IsNaN(startValue))
                {
                    return (MinValue + MaxValue) / 2;
                }
                return startValue;
            }
            set
            {
                startValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of values.
        /// </summary>
        /// <value>
        /// The number of values.
        /// </value>
        public int NumberOfValues
        {
            get
            {
                return numberOfValues;
            }
            set
            {
                numberOfValues = value;
                interval = numberOfValues > 1 ? (maxValue - minValue) / (numberOfValues - 1) : 0;
            }
        }

        /// <summary>
        /// Gets the list of enumerated values (in case of SearchValueType is enumerated).
        /// </summary>
        /// <value>
        /// The enumerated values.
        /// </value>
        public List<double> EnumeratedValues
        {
            get
            {
                return enumeratedValues;
            }
        }

        /// <summary>
        /// Gets the interval between two succeeding sample values.
        /// </summary>
        /// <value>
        /// The interval.
        /// </value>
        public double Interval
        {
            get
            {
                return interval;
            }
        }

        /// <summary>
        /// Gets the number of refinements.
        /// </summary>
        /// <value>
        /// The number of refinements.
        /// </value>
        public int NumberOfRefinements
        {
            get
            {
                return numberOfRefinements;
            }
            set
            {
                numberOfRefinements = value;
            }
        }

        /// <summary>
        /// Gets the absolute value.
        /// </summary>
        /// <param name="ratio">The ratio is a value from 0.0 to 1.0 indicating the place on the interval between min and max.</param>
        public double GetAbsoluteValue(double ratio)
        {
            double range = MaxValue - MinValue;
            return MinValue + ratio * range;
        }

        /// <summary>
        /// Gets the relative value.
        /// </summary>
        /// <param name="value">The absolute value.</param>
        /// <returns>The position on the interval from 0.0 to 1.0. </returns>
        public double GetRelativeValue(double value)
        {
            // Divides by zero when MinValue equals MaxValue.
            return (value - MinValue) / (MaxValue - MinValue);
        }
    }
}
