using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Calculation
{
    /// <summary>
    /// Splits the section into vertical columns between the model's x coordinates. Each column is
    /// split into four-cornered areas along layer boundaries, and values are interpolated inside
    /// the area that holds the point.
    /// </summary>
    public class InterpolationGrid
    {
        /// <summary>
        /// Call back method to get column coordinates from a model
        /// </summary>
        public delegate double[] GetColumnCoordinates();

        /// <summary>
        /// Call back method to get z coordinates from a model
        /// </summary>
        public delegate double[] GetZCoordinates(double x);

        /// <summary>
        /// Call back method to get data values from a model
        /// </summary>
        public delegate double[] GetDataValue(double x, double z);

        /// <summary>
        /// Call back method to get data objects from a model
        /// </summary>
        public delegate object[] GetObjectValue(double x, double z);

        /// <summary>
        /// A single-entry cache per data identifier of the last x, z and result. Repeated queries
        /// at one point skip the column search.
        /// </summary>
        private readonly Dictionary<int, double> lastX = new Dictionary<int, double>();
        private readonly Dictionary<int, double> lastZ = new Dictionary<int, double>();
        private readonly Dictionary<int, double> lastValue = new Dictionary<int, double>();
        private int lastUsedColumn;
        private const double tolerance = 0.00001;
        /// <summary>
        /// Keyed on the exact double x, with no tolerance, so nearly equal x values get separate
        /// entries.
        /// </summary>
        private readonly Dictionary<double, InterpolationColumn2> cachedColumnsX = new Dictionary<double, InterpolationColumn2>();

        public InterpolationGrid()
        {
            InterpolationColumns = new List<InterpolationColumn2>();
            LogMessages = new List<LogMessage>();
        }

        public List<LogMessage> LogMessages { get; }

        public List<InterpolationColumn2> InterpolationColumns { get; }

        /// <summary>
        /// Creates an interpolation grid from data supplied by a model
        /// This requires 3 call back functions from the model
        /// </summary>
        /// <param name="getColumnCoordinates">Call back function to get column coordinates</param>
        /// <param name="getZCoordinates">Call back function to get z coordinates</param>
        /// <param name="getDataValue">Call back function to get the data values</param>
        /// <param name="getObjectValue">Call back function to get data objects</param>
        public void Initialize(GetColumnCoordinates getColumnCoordinates, GetZCoordinates getZCoordinates, GetDataValue getDataValue, GetObjectValue getObjectValue = null)
        {
            // The steps must run in this order. Areas need the help verticals, and the help
            // verticals need the columns.
            var xCoordinates = getColumnCoordinates();
            // The callback's array is sorted in place.
            SortPoints(xCoordinates);
            CreateInterpolationColumns(xCoordinates);
            CreateHelpVerticals();
            CreateAreas(getZCoordinates);
	        FillPointsWithData(getDataValue);

	        if (getObjectValue != null)
		        FillAreasWithData(getObjectValue);
        }

	    /// <summary>
		/// Gets the interpolated value for a given dataIdentifier at a certain point in the interpolation grid
		/// </summary>
		/// <param name="dataIdentifier">the dataIdentifier (number) for the data</param>
		/// <param name="x">x coordinate</param>
		/// <param name="z">z coordinate</param>
		/// <param name="defaultValue">value which needs to be returned if grid is not initialized</param>
		/// <returns>the interpolated value</returns>
		public double GetInterpolatedValue(int dataIdentifier, double x, double z = Double.NaN, double defaultValue = Double.NaN)
        {
            // A miss caused by an x outside the grid is cached too, together with its default
            // value.
            if (HasLastValue(x, z, dataIdentifier))
                return lastValue[dataIdentifier];

            var column = GetColumnAtX(x);
            if (column != null)
            {
	            InterpolationArea2 area;

				// When z is NaN, or this value is constant down the column, the first area is
				// enough; it is interpolated horizontally at the current x.
				if (Double.IsNaN(z) || column.HasSameValues(dataIdentifier)) // get first area, because all of the column has the same data
				{
					area = (column.Areas.Count > 0) ? column.Areas[0] : null;
					
					// A column with no areas falls through to GetArea, which finds nothing for it.
					if (area != null)
						return InterpolatedValue(dataIdentifier, x, z, area, column);
				}
				
				area = column.GetArea(z);
                if (area != null)
                    return InterpolatedValue(dataIdentifier, x, z, area);
            }

            SetLastValue(x, z, defaultValue, dataIdentifier);
            return defaultValue;
        }

	    /// <summary>
	    /// Gets an object for a given dataIdentifier at a certain point in the interpolation grid
	    /// </summary>
	    /// <param name="dataIdentifier">the dataIdentifier (number) for the object</param>
	    /// <param name="x">x coordinate</param>
	    /// <param name="z">z coordinate</param>
	    /// <param name="defaultValue">value which needs to be returned if grid is not initialized</param>
	    /// <returns>the retrieved object</returns>
	    public Object GetObject(int dataIdentifier, double x, double z, Object defaultValue = null)
	    {
		    var column = GetColumnAtX(x);
		    if (column != null)
		    {
				InterpolationArea2 area;
				
				if (Double.IsNaN(z))
				{
					area = (column.Areas.Count > 0) ? column.Areas[0] : null;
					// Throws if the grid was initialized without an object callback, because Data
					// is then never set.
					if (area != null)
						return area.Data[dataIdentifier];
				}
				
				area = column.GetArea(z);
				if (area != null)
				{
					return area.Data[dataIdentifier];
				}
		    }
		    return defaultValue;
	    }

	    private void SortPoints(double[] xCoordinates)
        {
            Array.Sort(xCoordinates);
        }
        private void CreateInterpolationColumns(double[] xCoordinates)
        {
            InterpolationColumns.Clear();
            cachedColumnsX.Clear();
            lastX.Clear();
            lastZ.Clear();
            lastValue.Clear();
            lastUsedColumn = 0;
            // n sorted coordinates give n-1 columns. Fewer than two coordinates give none, and
            // every query then returns the default.
            for (var i = 0; i < xCoordinates.Length - 1; i++)
            {
                var column = new InterpolationColumn2{XLeft = xCoordinates[i], XRight = xCoordinates[i + 1] };

                InterpolationColumns.Add(column);
            }
        }

        private void CreateHelpVerticals()
        {
            for (var i = 0; i < InterpolationColumns.Count; i++)
            {
                InterpolationColumns[i].CreateHelpVerticals();
            }
        }
        private void CreateAreas(GetZCoordinates getZCoordinates)
        {
            for (var i = 0; i < InterpolationColumns.Count; i++)
            {
                InterpolationColumns[i].CreateAreas(getZCoordinates);
            }
        }

        private void FillPointsWithData(GetDataValue getDataValue)
        {
            for (var i = 0; i < InterpolationColumns.Count; i++)
            {
                var column = InterpolationColumns[i];

                var leftValues = new List<double[]>();
                var rightValues = new List<double[]>();

                for (int j = 0; j < InterpolationColumns[i].Areas.Count; j++)
                {
                    var area = column.Areas[j];

                    // These are the same rounded x values that the help verticals use.
                    var xOneThird = column.GetXAtOneThird();
                    var xTwoThird = column.GetXAtTwoThird();
                    
                    // one and two thirds positions on the top line
                    var valueOneThirdTopLine = getDataValue(xOneThird, area.HelpZTopLeft);
                    var valueTwoThirdTopLine = getDataValue(xTwoThird, area.HelpZTopRight);

                    // one and two thirds positions on bottom line
                    var valueOneThirdBottomLine = getDataValue(xOneThird, area.HelpZBottomLeft);
                    var valueTwoThirdBottomLine = getDataValue(xTwoThird, area.HelpZBottomRight);

		            // The raw samples are stored here, so the constant-value check below runs on
		            // the values as sampled, before the in-place extrapolation.
		            leftValues.Add(valueOneThirdTopLine);
		            leftValues.Add(valueOneThirdBottomLine);
					
		            rightValues.Add(valueTwoThirdTopLine);
		            rightValues.Add(valueTwoThirdBottomLine);
		            
                    // extrapolate with ->(y = a + bx)
					// calculate left and right extrapolated result over z for each position in the area
					// (equals z=1/3 and z=2/3 for the y row on x = xOneThird and x = xTwoThird
                    for (int index = 0; index < valueOneThirdTopLine.Length; index++)
                    {
                        // Each value is first extended over x to the column edges, then over z
                        // from the one-third and two-third heights to the area's top and bottom.
                        var aBoundaryTop = column.GetAreaBoundaryValuesByExtrapolationOverX(valueOneThirdTopLine[index], valueTwoThirdTopLine[index]);
                        var aBoundaryBottom = column.GetAreaBoundaryValuesByExtrapolationOverX(valueOneThirdBottomLine[index], valueTwoThirdBottomLine[index]);
                        // A bottom-then-top order gives [0] at the bottom and [1] at the top; the
                        // names say "Top" and "Bottom" but mean the left and right edges.
                        var extrapolatedValueTopLine =  ExtrapolateDataOverZ(aBoundaryBottom.LeftValue, aBoundaryTop.LeftValue);
						var extrapolatedValueBottomLine = ExtrapolateDataOverZ(aBoundaryBottom.RightValue, aBoundaryTop.RightValue);

	                    // The sample arrays are overwritten in place and then added as corner
	                    // values.
	                    valueOneThirdBottomLine[index] = extrapolatedValueTopLine[0];
						valueOneThirdTopLine[index] = extrapolatedValueTopLine[1];
						
						valueTwoThirdBottomLine[index] = extrapolatedValueBottomLine[0];
						valueTwoThirdTopLine[index] = extrapolatedValueBottomLine[1];
                    }

                    area.TopLeftPoint.DataValue.AddRange(valueOneThirdTopLine);
                    area.TopRightPoint.DataValue.AddRange(valueTwoThirdTopLine);
                    area.BottomLeftPoint.DataValue.AddRange(valueOneThirdBottomLine);
                    area.BottomRightPoint.DataValue.AddRange(valueTwoThirdBottomLine);

                    //We check if on an vertical all values stayed the same. In that case a 
                    //different and faster interpolation mechanism is used.
                    area.InspectSameValues();
                }

				column.InspectSameValues(leftValues, rightValues);
			}
        }
		
		private void FillAreasWithData(GetObjectValue getObjectValue)
		{
			for (var i = 0; i < InterpolationColumns.Count; i++)
			{
				for (var j = 0; j < InterpolationColumns[i].Areas.Count; j++)
				{
					var area = InterpolationColumns[i].Areas[j];

					// The object is sampled at the middle of the column and the mean of the four
					// help points, which keeps it well inside the area.
					var x = (InterpolationColumns[i].XLeft + InterpolationColumns[i].XRight) / 2.0;
					// center from helpZ left + right
					var z = (area.HelpZTopLeft + area.HelpZTopRight + area.HelpZBottomLeft + area.HelpZBottomRight) / 4.0;
					area.Data = getObjectValue(x, z);
				}
			}
		}

        /// <summary>
        /// The samples sit at one third and two thirds of the height, so their spacing is one third
        /// of the area. Going back one step gives the bottom, and three steps up gives the top.
        /// Example: 4 and 5 give 3 and 6.
        /// </summary>
        private static double[] ExtrapolateDataOverZ(double valueOneThird, double valueTwoThird)
        {
			double[] extrapolatedResult = new double[2];

			if (Math.Abs(valueOneThird - valueTwoThird) < 1e-6)
			{
				extrapolatedResult[0] = valueOneThird;
				extrapolatedResult[1] = valueTwoThird;
				
				return extrapolatedResult;
			}

	        extrapolatedResult[0] = 2*valueOneThird - valueTwoThird;
	        extrapolatedResult[1] = extrapolatedResult[0] + 3*(valueTwoThird-valueOneThird);
			
			return extrapolatedResult;
        }
		
		private InterpolationColumn2 GetColumnAtX(double aXCoor)
        {
            if (cachedColumnsX.ContainsKey(aXCoor))
            {
                var cachedColumn = cachedColumnsX[aXCoor];
                // The horizontal factor is reset on a cache hit because XIsInColumn, which would
                // set it, is skipped.
                cachedColumn.HorizInterpolFactor = (aXCoor - cachedColumn.XLeft) / (cachedColumn.XRight - cachedColumn.XLeft);
				return cachedColumn;
            }

            if (InterpolationColumns.Count == 0)
                return null;

            // The search resumes from the last column it found; an x left of that column restarts
            // from 0.
            if (aXCoor < InterpolationColumns[lastUsedColumn].XLeft)
                lastUsedColumn = 0;

            for (var i = lastUsedColumn; i < InterpolationColumns.Count; i++)
            {
                if (InterpolationColumns[i].XIsInColumn(aXCoor))
                {
                    lastUsedColumn = i;
                    cachedColumnsX[aXCoor] = InterpolationColumns[i];
                    return InterpolationColumns[i];
                }
            }
            // An x outside every column returns null.
            return null;
        }

        private void SetLastValue(double x, double z, double value, int dataIdentifier)
        {
            lastX[dataIdentifier] = x;
            lastZ[dataIdentifier] = z;
            lastValue[dataIdentifier] = value;
        }

        private bool HasLastValue(double x, double z, int dataIdentifier)
        {
            // NaN never equals itself, so a NaN z needs its own match.
            return (lastX.ContainsKey(dataIdentifier) && (Math.Abs(x - lastX[dataIdentifier]) < tolerance) && (Math.Abs(z - lastZ[dataIdentifier]) < tolerance || (Double.IsNaN(z) && Double.IsNaN(lastZ[dataIdentifier]))));
        }

        private double InterpolatedValue(int dataIdentifier, double x, double z, InterpolationArea2 interpolationArea, InterpolationColumn2 interpolationColumn = null)
        {
            // A fixed value, meaning any value that is not NaN, skips interpolation.
            var value = interpolationArea.GetFixedValue(dataIdentifier);
            if (Double.IsNaN(value))
            {
                if (interpolationColumn != null)
                {
                    // Only the first-area path needs this, because GetArea has not set a
                    // horizontal factor there.
                    interpolationArea.HorizontalInterpolationFactor = (x - interpolationColumn.XLeft) / (interpolationColumn.XRight - interpolationColumn.XLeft);
                }
                var resultValue = interpolationArea.Interpolate(dataIdentifier);
                SetLastValue(x, z, resultValue, dataIdentifier);
                return resultValue;
            }
            SetLastValue(x, z, value, dataIdentifier);
            return value;
        }
    }
}
