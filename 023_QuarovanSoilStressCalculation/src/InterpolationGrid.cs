/*
 * Builds a grid of columns over x from caller-supplied callbacks and answers interpolated values
 * and attached objects at arbitrary points (x, z). Initialize must run first. It sorts the x
 * coordinates, makes one column per neighbouring pair and lets each column build help verticals
 * and z areas. It then samples data at each column's one-third and two-third verticals,
 * extrapolates those samples to the area corners, and optionally stores one object array per area.
 * GetInterpolatedValue and GetObject find the column by x and then the area by z. Column lookups
 * are cached per exact x and the last answer per data identifier is remembered, and Initialize
 * clears both.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Calculation
{
	/// <summary>
	/// The interpolation grid takes care of stress interpolation functions.
	/// 
	/// The interpolation grid is defined by its x axis coordinates
	/// The interpolation grid can be initialized with different z axis values
	/// </summary>
	public class InterpolationGrid
	{
		/// <summary>
		/// Index of the column found by the previous search; GetColumnAtX resumes scanning here, so
		/// queries with rising x skip the columns already passed.
		/// </summary>
		private int lastUsedColumn;
		/// <summary>
		/// lastX, lastZ and lastValue together form a one-entry memo per data identifier, written
		/// by SetLastValue and read by HasLastValue.
		/// </summary>
		private readonly Dictionary<int, double> lastX = new Dictionary<int, double>();
		private readonly Dictionary<int, double> lastZ = new Dictionary<int, double>();
		private readonly Dictionary<int, double> lastValue = new Dictionary<int, double>();
		/// <summary>
		/// Maps an exact queried x to the column found for it; only successful lookups are stored,
		/// so a miss is searched again every time.
		/// </summary>
		private readonly Dictionary<double, InterpolationColumn2> cachedColumnsX = new Dictionary<double, InterpolationColumn2>();

		public List<double> XCoordList { get; } = new List<double>();

		public InterpolationGrid()
		{
			InterpolationColumns = new List<InterpolationColumn2>();
			LogMessages = new List<LogMessage>();
		}
		public List<LogMessage> LogMessages { get; private set; }

		public List<InterpolationColumn2> InterpolationColumns { get; private set; }

		private void SortPoints(double[] xCoordinates)
		{
			Array.Sort(xCoordinates);
		}

		/// <summary>
		/// n sorted coordinates give n - 1 columns over neighbouring pairs, e.g. 0, 2, 5 gives [0,
		/// 2] and [2, 5]; fewer than two coordinates give no columns, and every later lookup then
		/// returns the default.
		/// </summary>
		private void CreateInterpolationColumns(double[] xCoordinates)
		{
			// Reset, remove all columns and caches
			InterpolationColumns.Clear();
			cachedColumnsX.Clear();
			lastX.Clear();
			lastZ.Clear();
			lastValue.Clear();
			// Must go back to 0 because the rebuilt list may have fewer columns, and GetColumnAtX
			// indexes the list with this value.
			lastUsedColumn = 0;

			// Collect coordinates and create columns in between.
			for (int i = 0; i < xCoordinates.Length - 1; i++)
			{
				var column = new InterpolationColumn2 { XLeft = xCoordinates[i], XRight = xCoordinates[i + 1] };
				InterpolationColumns.Add(column);
			}
		}

		private void CreateHelpVerticals()
		{
			for (int i = 0; i < InterpolationColumns.Count; i++)
			{
				InterpolationColumns[i].CreateHelpVerticals();
			}
		}

		private void CreateAreas(GetZCoordinates getZCoordinates)
		{
			for (int i = 0; i < InterpolationColumns.Count; i++)
			{
				InterpolationColumns[i].CreateAreas(getZCoordinates);
			}
		}

		private void DetermineColumnData()
		{
			for (int i = 0; i < InterpolationColumns.Count; i++)
			{
				InterpolationColumns[i].DetermineColumnData();
			}
		}
		
		/// <summary>
		/// Samples each area at the one-third and two-third x of its column, using the area's help
		/// z values, then extrapolates the samples to the corner points: first over x to the column
		/// edges, then over z to the top and bottom. The four arrays are overwritten in place, so
		/// column1 and lastColumn, which hold the same array references, see the extrapolated
		/// values when the column is inspected.
		/// </summary>
		private void FillPointsWithData(GetDataValue getDataValue)
		{
			for (int i = 0; i < InterpolationColumns.Count; i++)
			{
				var interpolationColumn = InterpolationColumns[i];

				// column1 collects the one-third samples and lastColumn the two-third samples, top
				// then bottom for each area in turn.
				var column1 = new List<double[]>();
				var lastColumn = new List<double[]>();

				for (int j = 0; j < InterpolationColumns[i].Areas.Count; j++)
				{
					var currentIntArea = interpolationColumn.Areas[j];
					double xOneThird = interpolationColumn.GetXAtOneThird();
					double xTwoThird = interpolationColumn.GetXAtTwoThird();

					double[] first2ndColumnDataValue = getDataValue(xOneThird, currentIntArea.HelpZTopLeft);
					double[] first3rdColumnDataValue = getDataValue(xTwoThird, currentIntArea.HelpZTopRight);
					double[] last2ndColumnDataValue = getDataValue(xOneThird, currentIntArea.HelpZBottomLeft);
					double[] last3rdColumnDataValue = getDataValue(xTwoThird, currentIntArea.HelpZBottomRight);

					column1.Add(first2ndColumnDataValue);
					column1.Add(last2ndColumnDataValue);
					lastColumn.Add(first3rdColumnDataValue);
					lastColumn.Add(last3rdColumnDataValue);

					// Extrapolate data over z direction for all data values
					for (int k = 0; k < first2ndColumnDataValue.Length; k++)
					{
						var columnBoundaryValues1 = interpolationColumn.GetAreaBoundaryValuesByExtrapolationOverX(first2ndColumnDataValue[k], first3rdColumnDataValue[k]);
						var columnBoundaryValues2 = interpolationColumn.GetAreaBoundaryValuesByExtrapolationOverX(last2ndColumnDataValue[k], last3rdColumnDataValue[k]);

						// Bottom goes in first, so result[0] becomes the bottom value and
						// result[1] the top value.
						var extrapolatedValueFirst2ndColumn = extrapolateDataOverZ(columnBoundaryValues2.LeftValue, columnBoundaryValues1.LeftValue);
						var extrapolatedValueFirst3rdColumn = extrapolateDataOverZ(columnBoundaryValues2.RightValue, columnBoundaryValues1.RightValue);

						last2ndColumnDataValue[k] = extrapolatedValueFirst2ndColumn[0];
						first2ndColumnDataValue[k] = extrapolatedValueFirst2ndColumn[1];
						last3rdColumnDataValue[k] = extrapolatedValueFirst3rdColumn[0];
						first3rdColumnDataValue[k] = extrapolatedValueFirst3rdColumn[1];
					}
					
					currentIntArea.TopLeftPoint.DataValue.AddRange(first2ndColumnDataValue);
					currentIntArea.TopRightPoint.DataValue.AddRange(first3rdColumnDataValue);
					currentIntArea.BottomLeftPoint.DataValue.AddRange(last2ndColumnDataValue);
					currentIntArea.BottomRightPoint.DataValue.AddRange(last3rdColumnDataValue);

					currentIntArea.InspectSameValues();
				}
				// Check values in column
				interpolationColumn.InspectSameValues(column1, lastColumn);
			}
		}

		private void FillAreasWithData(GetObjectValue getObjectValue)
		{
			for (int i = 0; i < InterpolationColumns.Count; i++)
			{
				for (int j = 0; j < InterpolationColumns[i].Areas.Count; j++)
				{
					var currentIntArea = InterpolationColumns[i].Areas[j];
					// The area's centre is the column's mid x and the mean of its four help z
					// values, e.g. column [2, 6] with z values 0, 0, -4, -4 gives (4, -2).
					var xMiddle = (InterpolationColumns[i].XLeft + InterpolationColumns[i].XRight) / 2;
					var yMiddle = (currentIntArea.HelpZTopLeft + currentIntArea.HelpZTopRight + currentIntArea.HelpZBottomLeft + currentIntArea.HelpZBottomRight) / 4;
					currentIntArea.Data = getObjectValue(xMiddle, yMiddle);
				}
			}
		}

		/// <summary>
		/// Treats the inputs a and b as samples at one third and two thirds of a span and extends
		/// the line through them to both ends: result[0] = 2a - b and result[1] = 2b - a. For a = 4
		/// and b = 7 this gives 1 and 10. Inputs closer than 1E-6 are returned unchanged, so a flat
		/// profile keeps its exact value.
		/// </summary>
		private double[] extrapolateDataOverZ(double valueOneThird, double valueTwoThird)
		{
			var result = new double[2];

			if ((Math.Abs(valueOneThird - valueTwoThird)) < 1E-6)
			{
				result[0] = valueOneThird;
				result[1] = valueTwoThird;
				return result;
			}

			result[0] = (2 * valueOneThird) - valueTwoThird;
			result[1] = result[0] + (3 * (valueTwoThird - valueOneThird));
			return result;
		}

		private InterpolationColumn2 GetColumnAtX(double aXCoor)
		{
			if (cachedColumnsX.ContainsKey(aXCoor))
			{
				var CachedColumnX = cachedColumnsX[aXCoor];
				// A cache hit refreshes HorInpolFactor for this x, e.g. x = 3 in column [2, 6]
				// gives 0.25.
				CachedColumnX.HorInpolFactor = (aXCoor - CachedColumnX.XLeft) / (CachedColumnX.XRight - CachedColumnX.XLeft);
				return CachedColumnX;
			}

			if (InterpolationColumns.Count == 0)
			{
				return null;
			}
			// The scan only moves forward, so a query left of the last used column restarts at the
			// first column.
			if (aXCoor < InterpolationColumns[lastUsedColumn].XLeft)
			{
				lastUsedColumn = 0;
			}

			for (int i = lastUsedColumn; i < InterpolationColumns.Count; i++)
			{
				if (InterpolationColumns[i].XIsInColumn(aXCoor))
				{
					lastUsedColumn = i;
					cachedColumnsX[aXCoor] = InterpolationColumns[i];
					return InterpolationColumns[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Callbacks for Initialize: the column x coordinates, the z coordinates for one x, the
		/// data values at a point, and the objects at a point, which GetObject indexes by data
		/// identifier.
		/// </summary>
		public delegate double[] GetColumnCoordinates();
		public delegate double[] GetZCoordinates(double x);
		public delegate double[] GetDataValue(double x, double z);
		public delegate object[] GetObjectValue(double x, double z);

		/// <summary>
		/// Steps run in a fixed order: columns need sorted coordinates, areas are built after the
		/// help verticals, and data is filled only once the areas exist. Object data is skipped
		/// when no object callback is given.
		/// </summary>
		public void Initialize(GetColumnCoordinates getColumnCoordinates, GetZCoordinates getZCoordinates, GetDataValue getDataValue, GetObjectValue getObjectValue = null)
		{
			double[] aColumnCoordinates = getColumnCoordinates();

			// Sorts the caller's array in place, so that array is reordered as well.
			SortPoints(aColumnCoordinates);
			CreateInterpolationColumns(aColumnCoordinates);
			CreateHelpVerticals();
			CreateAreas(getZCoordinates);
			DetermineColumnData();

			FillPointsWithData(getDataValue);
			if (getObjectValue != null)
			{
				FillAreasWithData(getObjectValue);
			}
		}

		private void SetLastValue(double x, double z, double value, int dataIdentifier)
		{
			lastX[dataIdentifier] = x;
			lastZ[dataIdentifier] = z;
			lastValue[dataIdentifier] = value;
		}

		/// <summary>
		/// Compares x and z exactly; NaN never equals itself, so a NaN z matches only when the
		/// stored z is also NaN.
		/// </summary>
		private bool HasLastValue(double x, double z, int dataIdentifier)
		{
			return lastX.ContainsKey(dataIdentifier) && x == lastX[dataIdentifier] && (z == lastZ[dataIdentifier] || (double.IsNaN(z) && double.IsNaN(lastZ[dataIdentifier])));
		}

		/// <summary>
		/// Answers from the memo when x and z repeat for this identifier. Otherwise it finds the
		/// column and returns the area's fixed value, or interpolates when that value is NaN. Each
		/// outcome, the default included, is stored in the memo.
		/// </summary>
		public double GetInterpolatedValue(int dataIdentifier, double x, double z = double.NaN, double defaultValue = double.NaN)
		{
			if (HasLastValue(x, z, dataIdentifier))
			{
				return lastValue[dataIdentifier];
			}

			var column = GetColumnAtX(x);

			if (column != null)
			{
				InterpolationArea2 interpolationArea = null;
				// Without a z, or when the column holds one value throughout for this identifier,
				// the first area stands for the whole column.
				if (double.IsNaN(z) || column.HasSameValues(dataIdentifier))
				{
					interpolationArea = column.Areas.Count > 0 ? column.Areas[0] : null;
					if (interpolationArea != null)
					{
						var Value = interpolationArea.GetFixedValue(dataIdentifier);
						if (double.IsNaN(Value))
						{
							// This branch sets the horizontal factor on the area itself before
							// interpolating, e.g. x = 5 in column [2, 6] gives 0.75.
							interpolationArea.HorizontalInterpolationFactor = (x - column.XLeft) / (column.XRight - column.XLeft);
							var valueOneColumn = interpolationArea.Interpolate(dataIdentifier);
							SetLastValue(x, z, valueOneColumn, dataIdentifier);
							return valueOneColumn;
						}
						SetLastValue(x, z, Value, dataIdentifier);
						return Value;
					}
				}

				interpolationArea = column.GetArea(z);
				if (interpolationArea != null)
				{
					var value = interpolationArea.GetFixedValue(dataIdentifier);
					if (double.IsNaN(value))
					{
						var interpolatedValue = interpolationArea.Interpolate(dataIdentifier);
						SetLastValue(x, z, interpolatedValue, dataIdentifier);
						return interpolatedValue;
					}
					SetLastValue(x, z, value, dataIdentifier);
					return value;
				}
			}
			// A miss is memoised as well, so repeating the same point returns the default without
			// searching.
			SetLastValue(x, z, defaultValue, dataIdentifier);
			return defaultValue;
		}

		/// <summary>
		/// Uses the same column and area search as GetInterpolatedValue but without the memo; area
		/// Data arrays are filled only when Initialize received an object callback.
		/// </summary>
		public object GetObject(int dataIdentifier, double x, double z, object defaultValue = null)
		{
			var column = GetColumnAtX(x);

			if (column != null)
			{
				InterpolationArea2 interpolationArea = null;
				if (double.IsNaN(z))
				{
					interpolationArea = column.Areas.Count > 0 ? column.Areas[0] : null;
					if (interpolationArea != null)
					{
						return interpolationArea.Data[dataIdentifier];
					}
				}
				interpolationArea = column.GetArea(z);
				if (interpolationArea != null)
				{
					return interpolationArea.Data[dataIdentifier];
				}
			}
			return defaultValue;
		}
	}
}
