using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Extensions;

namespace Quarovan.Standard
{
    /// <summary>
    /// A Control [Y] as a function of a Source [X], 
    /// for example: the filling degree of a reservoir [Y]
    /// as a function of time [X]. The points do not have to be equidistant.
    /// </summary>
    public class XYSeries
    {

        /// <summary>
        /// The points are assumed to be sorted by X. Lookups never sort them.
        /// </summary>
        private List<XY> values = new List<XY>();
        private object owner = null;

        /// <summary>
        /// The constructor that does nothing besides
        /// object creation.
        /// </summary>
		public XYSeries() { }

        public XYSeries(List<XY> series)
        {
            // The XY instances are shared with the caller's list, not copied.
            values.AddRange(series);
        }

        #region os

        /// <summary>
        /// The values in this series.
        /// </summary>
        public List<XY> Values
        {
            get { return values; }
        }

        public object Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        #endregion os


        #region Methods

        /// <summary>
        /// Computes the corresponding Y-value that is linearly
        /// interpolated, preferably extrapolated it isn't.
        /// </summary>
        public double GetValue(double x, bool extrapolate = true)
        {
            // Catch some special cases (last or only value) first.
            if (Values.Any())
            {
                double extrapolatedValue;

                // Outside the X range, this returns the nearest end Y, or NaN if extrapolate is
                // false.
                if (ShouldExtrapolate(extrapolate, x, out extrapolatedValue))
                {
                    return extrapolatedValue;
                }
            }

            List<double> peakValues = null;
            int peakIndexOffset = 0;
            // A plain linear scan. peakIndexOffset is a local and starts at 0, so it never
            // persists between calls.
            for (var i = 0; i < values.Count - 1; i++)
            {
                int index = i;
                if (index >= values.Count - 1)
                    index -= (values.Count - 1); // wrap around
                var point0 = values[index];
                var point1 = values[index + 1];
                var distance0 = x - point0.X;
                var distance1 = point1.X - x;

                // A vertical step, where both neighbours sit at x: collect every Y at this X and
                // return the maximum.
                if ((distance0.AlmostEquals(0.0, 1e-09)) &&
                     (distance1.AlmostEquals(0.0, 1e-09)))
                {
                    //in case of multiple values for the X value: use largest Y
                    if (peakValues == null)
                    {
                        peakValues = new List<double>() { point0.Y, };
                    }
                    peakValues.Add(point1.Y);
                    continue;
                }

                // We didn't break into top or bottom, so return the highest value, before moving on
                if (peakValues != null)
                {
                    peakIndexOffset = 0;
                    return peakValues.Max(); 
                }

                if (distance0.AlmostEquals(0.0, 1e-09))
                {
                    peakIndexOffset = index;
                    return point0.Y;
                }

                if (distance1.AlmostEquals(0.0, 1e-09))
                {
                    peakIndexOffset = index;
                    if ((index + 1) != (values.Count - 1))
                    {
                        // If the next point has the same X, the loop continues so the step can be
                        // handled as a peak.
                        if (values[index + 2].X.AlmostEquals(x, 1e-09))
                        {
                            continue;
                        }
                    }
                    return point1.Y;
                }


                if ((distance0 >= 0.0) && (distance1 >= 0.0))
                {
                    // Linear interpolation. For example, points (0,10) and (4,30) at x=1 give
                    // weight 0.25 and a result of 15.
                    var weight = distance0/(distance0 + distance1);
                    return ((1.0 - weight)*point0.Y) + (weight*point1.Y);
                }
            }

            if (peakValues != null)
            {
                return peakValues.Max();
            }

            // Reached for an empty series, or when no segment brackets x, which happens for
            // unsorted data.
            return Double.NaN;
        }

        /// <summary>
        /// Whether we should extrapolate, and then calculate the extrapolated value
        /// </summary>
        private bool ShouldExtrapolate(bool extrapolate, double x, out double extrapolatedValue)
        {
            if (values.Count > 0)
            {
                var point0 = values[0];
                if (x < point0.X)
                {
                    extrapolatedValue = extrapolate ? point0.Y : Double.NaN;
                    return true;
                }

                // Move on to last
                var pointN = values[values.Count-1];
                if (x > pointN.X)
                {
                    extrapolatedValue = extrapolate ? pointN.Y : Double.NaN;
                    return true;
                }
            }
            extrapolatedValue = double.NaN;
            return false;
        }

        /// <summary>
        /// NaN for either bound means that side is not clamped. The Y values are changed in place.
        /// </summary>
        public void Truncate(double minValue, double maxValue)
        {
            if (!double.IsNaN(minValue))
            {
                foreach (var p in values)
                {
                    p.Y = Math.Max(p.Y, minValue);
                }
            }
            if (!double.IsNaN(maxValue))
            {
                foreach (var p in values)
                {
                    p.Y = Math.Min(p.Y, maxValue);
                }
            }
        }

        /// <summary>
        /// Gets the average value of the time series in a period around mx
        /// </summary>
        /// <param name="midX">The point in x value in the middle around which we average</param>
        /// <param name="period">The width of the averaging period</param>
        /// <param name="startIndex">An optional estimate for the index of the first point to consider, speeds up calculation in case it is correct</param>
        /// <param name="contributions"> a series containing as value the area before that point
        /// contributions[i] = contributions[i-1] + 0.5*(x[i]-x[i-1])*(y[i]+y[i-1]) </param>
        /// <returns>The average value</returns>
        public double GetMovingAverage(double midX, double period, ref int startIndex, List<double> contributions = null)
        {
            if (period <= 0)
            {
                // A period of zero or less degenerates to a point lookup.
                return this.GetValue(midX, extrapolate: true);
            }

            var minX = midX - period / 2;
            var maxX = midX + period / 2;

            var minValue = GetValue(minX, extrapolate: true);
            var maxValue = GetValue(maxX, extrapolate: true);

            var prevX = minX;
            var prevY = minValue;

            double totalArea = 0.0;

            var startIndex2 = startIndex;
            startIndex2 = Math.Min(startIndex2, this.Values.Count - 1);
            startIndex2 = Math.Max(0, startIndex2);
            // Steps back until the point is at or before minX, so a startIndex guess that is too
            // high is corrected.
            while (startIndex2 > 0 && this.Values[startIndex2].X > minX)
            {
                startIndex2--;
            }

            var fullAverage = false;

            for (var i = startIndex2; i < this.Values.Count; i++)
            {
                if (this.Values[i].X > maxX)
                {
                    // The partial tail is estimated from the last point inside the window and the
                    // value at the window end.
                    totalArea += (maxX - prevX) * (maxValue + prevY) / 2;
                    prevX = maxX;
                    break;
                }
                else if (this.Values[i].X > prevX)
                {
                    // The precomputed contribution replaces the trapezoid only after a first
                    // in-window point has set prevX to a grid point.
                    if (fullAverage && contributions != null)
                    {
                        totalArea += contributions[i] - contributions[i - 1];
                    }
                    else
                    {
                        totalArea += (this.Values[i].X - prevX) * (this.Values[i].Y + prevY) / 2;
                    }
                    prevX = this.Values[i].X;
                    prevY = this.Values[i].Y;
                    fullAverage = true;
                }
                else
                {
                    // This changes the caller's startIndex so that the next call can skip points
                    // before the window.
                    startIndex++;
                }
            }

            if (prevX < maxX)
            {
                totalArea += (maxX - prevX) * (maxValue + prevY) / 2;
            }

            // Average = area / width. For example, a constant Y of 2 over period 4 gives area 8
            // and a result of 2.
            return totalArea / period;
        }

        public double GetMovingAverage(double midX, double period)
        {
            var i = 0;
            return GetMovingAverage(midX, period, ref i, null);
        }

        /// <summary>
        /// Gets all values of the series for the x values in x
        /// </summary>
        /// <remarks>
        /// In case the current XYSeries has a different setup of X values than the one in xValues,
        /// interpolation is used to determine the values. This may give unexpected results.
        /// For example a XYSeries with constant value 0.5 between x=0 and x=100 has a value of 
        /// 0.75 at x=50, even though the line value at that point should be 0.5.
        /// </remarks>
        /// <param name="xValues">Array of x values for which to get the corresponding values of the series</param>
        public double[] GetArrayValues(double[] xValues)
        {
            // When the X grid matches exactly, the stored Y values are returned without any
            // interpolation.
            if (ListSupport.AreEqual(Values.Select(p => p.X).ToArray(), xValues))
            {
                return Values.Select(p => p.Y).ToArray();
            }

            var result = new List<double>();
            foreach (var x in xValues)
            {
                // Outside the series range the result is NaN because extrapolation is off.
                result.Add(GetValue(x, extrapolate: false));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Gets a <see cref="XYSeries"/> that is part of this <see cref="XYSeries"/>, limited to a range between
        /// <paramref name="start"/> and <paramref name="end"/>.
        /// </summary>
        public XYSeries GetPartialSeries(double start, double end)
        {
            var result = new XYSeries();
            for (var i=0; i<Values.Count; i++)
            {
                if (Values[i].X >= start && Values[i].X <= end)
                {
                    result.Values.Add(new XY(Values[i].X, Values[i].Y));
                }
            }
            // Adds interpolated end points so that the partial series covers exactly [start, end].
            // The check on end runs first, so Insert(0) keeps start at the front.
            if (result.Values.All(p => !p.X.AlmostEquals(end)))
            {
                result.Values.Add(new XY(end, GetValue(end)));
            }
            if (result.Values.All(p => !p.X.AlmostEquals(start)))
            {
                result.Values.Insert(0, new XY(start, GetValue(start)));
            }
            return result;
        }

        /// <summary>
        /// Gets an <see cref="XYSeries"/> where there are values at every <paramref name="step"/>-th point.
        /// </summary>
        /// <param name="step">The step size with which X should increase between the values in the result</param>
        /// <param name="startValue">The start value. There are no values before this value. Use this to align the steps</param>
        public XYSeries GetEquidistantSeries(double step, double startValue)
        {
            if (Values.Count == 0)
            {
                return new XYSeries();
            }

            var minX = Values.Min(p => p.X);
            var maxX = Values.Max(p => p.X);

            var result = new XYSeries();
            
            var curX = startValue;
            // Steps back by whole steps to the first grid point at or below minX, keeping the grid
            // aligned to startValue. A step of zero or less loops forever.
            while (curX >= minX)
            {
                curX -= step;
            }
            // Moves forward to the first grid point greater than or equal to minX.
            curX += step;

            while (curX <= maxX)
            {
                result.Values.Add(new XY(curX, GetValue(curX, extrapolate:true)));

                curX += step;
            }
            return result;
        }

        /// <summary>
        /// Makes sure that the X values have the same value as the Y values.
        /// </summary>
        public void MakeXYEqual()
        {
            foreach (var v in values)
            {
                v.X = v.Y;
            }
        }

        /// <summary>
        /// Creates a copy of the current <see cref="XYSeries"/> 
        /// </summary>
        /// <returns>Copy of the current <see cref="XYSeries"/></returns>
        public XYSeries Clone()
        {
            var series = new XYSeries();
            series.Owner = Owner;
            foreach (var point in Values)
            {
                series.Values.Add(new XY() { X = point.X, Y = point.Y });
            }
            return series;
        }

        #endregion
    }
}
