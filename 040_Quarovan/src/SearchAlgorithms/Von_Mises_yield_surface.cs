using System.Collections.Generic;
using System.Linq;

namespace Quarovan.SearchAlgorithms {	
	/// <summary>
	/// This class contains the areas or ranges of all parameters in which the 
	/// calculation of the model result occurs. It is also possible to combine 
	/// certain dimensions.
	/// </summary>
	public class SearchArea {
		#region Properties
		/// <summary>
		/// The dimensions of the area that will be searched.
		/// </summary>
		public List<SearchDimension> Dimensions { get; } = new List<SearchDimension>();

		/// <summary>
		/// The maximum grid moves of the searcharea.
		/// </summary>
		public int MaxGridMoves { get; set; } = 50;

		#endregion
	}

	/// <summary>
	/// This class contains an area or range of a parameter in which the 
	/// calculation of the model result occurs
	/// </summary>
	public class SearchDimension {
		private double minValue;
		private double maxValue;
		private int numberOfValues = 1;
		private double startValue = double.NaN;

		#region Properties

		/// <summary>
		/// Enumerated dimensions take their length from the list, so NumberOfValues is ignored for
		/// them.
		/// </summary>
		public int Length {
			get {
				if (SearchValuesType == SearchValuesType.Enumerated) {
					return EnumeratedValues.Count;
				}
				return numberOfValues;
			}
		}

		/// <summary>
		/// Shall the dimension be moved?
		/// </summary>
		public bool Move { get; set; }

		/// <summary>
		/// Type: which values shall be searched?
		/// </summary>
		public SearchValuesType SearchValuesType { get; set; }

		/// <summary>
		/// The minimal value
		/// </summary>
		public double MinValue {
			get { return minValue; }
			set {
				minValue = value;
				// Interval is recomputed in all three setters so it stays consistent whatever
				// order Min, Max and NumberOfValues are set in. Example: min 0, max 10, 5 values
				// gives an interval of 2.5.
				Interval = numberOfValues > 1 ? (maxValue - minValue) / (numberOfValues - 1) : 0;
			}
		}

		/// <summary>
		/// The maximum value
		/// </summary>
		public double MaxValue {
			get { return maxValue; }
			set {
				maxValue = value;
				Interval = numberOfValues > 1 ? (maxValue - minValue) / (numberOfValues - 1) : 0;
			}
		}

		///<summary>
		/// The start value. If ever this value is not set (==NaN), then it is defaulted to the middle (Min+Max)/2
		///</summary>
		public double StartValue {
			get	{ 
				// When no start value is set, the midpoint is used. Example: min 2 and max 6 give
				// 4.
				return double.IsNaN(startValue)? (MinValue + MaxValue) / 2 : startValue; 
			}
			set { startValue = value; }
		}
		/// <summary>
		/// The number of values that will be tested.
		/// </summary>
		public int NumberOfValues {
			get { return numberOfValues; }
			set { 
				numberOfValues = value;
				Interval = numberOfValues > 1 ? (maxValue - minValue) / (numberOfValues - 1) : 0;
			}
		}

		/// <summary>
		/// The intervals between the enumerated values to be tested
		/// </summary>
		public double Interval { get; private set; }

		/// <summary>
		/// The number of Refinements.
		/// </summary>
		public int NumberOfRefinements { get; set; }

		/// <summary>
		/// The values to be tested when the type is enumerated
		/// </summary>
		public List<double> EnumeratedValues { get; } = new List<double>();

		#endregion Properties

		#region Public Methods
		/// <summary>
		/// Gets all values that needs to be tested for this dimension.
		/// </summary>
		/// <returns>Returns an array of all values.</returns>
		public double[] GetValues() {
			if (SearchValuesType == SearchValuesType.Enumerated) {
				return EnumeratedValues.ToArray();
			}

			// Interval values are min + i * Interval, so the last value equals MaxValue when
			// NumberOfValues > 1. With a single value only MinValue is produced.
			double[] Values = new double[Length];
			for (int i = 0; i < Values.Length; i++) {
				Values[i] = GetValue(i);
			}
			return Values;
		}

		/// <summary>
		/// Get the absolute value given an relative value.
		/// </summary>
		/// <param name="ratio">The relative value.</param>
		/// <returns>If the absolute value, or double.NAN, when the dimension has no minimum or maximum.</returns>
		public double GetAbsoluteValue(double ratio) {
			// Example: min 10, max 20 and ratio 0.25 give 12.5. Ratios outside 0..1 extrapolate
			// past the bounds.
			DetermineExtremeValues(out var minimum, out var maximum);
			double range = maximum - minimum;

			return minimum + ratio * range;
		}

		/// <summary>
		/// Get the relative value given an absolute value.
		/// </summary>
		/// <param name="value">The absolute value.</param>
		/// <returns>The relative value, or dobule.NAN, when this dimension has no minimum or maximum, or when this dimension has one value, while the given value != that single value.</returns>
		public double GetRelativeValue(double value) {
			DetermineExtremeValues(out var minimum, out var maximum);
			// When min equals max the divisor is zero, which gives NaN for value == min and
			// infinity otherwise.
			return (value - minimum) / (maximum - minimum);
		}
		#endregion Public Methods

		#region Private Methods

		private void DetermineExtremeValues(out double min, out double max) {
			if (SearchValuesType == SearchValuesType.Interval) {
				min = MinValue;
				max = MaxValue;
				return;
			}
			// Min() and Max() throw InvalidOperationException when the enumerated list is empty.
			min = EnumeratedValues.Min();
			max = EnumeratedValues.Max();
		}

		/// <summary>
		/// Get the value given the index.
		/// The index may refer to the enumerations or from the range, depending on the type.
		/// </summary>
		/// <param name="index">The index to get the value for.</param>
		private double GetValue(int index) {
			if (SearchValuesType == SearchValuesType.Enumerated) {
				return EnumeratedValues[index];
			}
			// The result depends on Interval, so it is only meaningful for the Interval type.
			return minValue + index * Interval;
		}
		#endregion Private Methods
	}
}
