using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Quarovan.Standard
{
    public static class XYSeriesSupport
    {
        /// <summary>
        /// Converts two double arrays to <see cref="List{XY}"/>, where the first is X, 
        /// the second one is Y
        /// </summary>
        /// <param name="xValues">List of X values</param>
        /// <param name="yValues">List of Y values</param>
        public static List<XY> ToList(double[] xValues, double[] yValues)
        {
            var result = new List<XY>();
            AddToList(result, xValues, yValues);

            return result;
        }

        /// <summary>
        /// Converts an array of double values to <see cref="List{XY}"/>, with X=index of values and Y=values
        /// </summary>
        /// <param name="values">List of values. The index serves as X value</param>
        public static List<XY> ToList(double[] values)
        {
            var result = new List<XY>();
            AddToList(result, values);

            return result;
        }

        /// <summary>
        /// Converts two double arrays to a <see cref="XYSeries"/>, where the first is X, 
        /// the second one is Y
        /// </summary>
        /// <param name="xValues">List of X values</param>
        /// <param name="yValues">List of Y values</param>
        public static XYSeries GetSeries(double[] xValues, double[] yValues)
        {
            if (xValues == null || xValues.Length == 0)
            {
                // Without X values, the indices 0..n-1 are used as X.
                List<XY> series = ToList(yValues);
                return new XYSeries(series);
            }

            else
            {
                List<XY> series = ToList(xValues, yValues);
                return new XYSeries(series);
            }
        }


        /// <summary>
        /// Adds coordinates to a list of points, where the X coordinate is given
        /// by xValues and the Y coordinates by yValues. The smallest array size
        /// is chosen. If xValues is not given the index is taking as the X value.
        /// </summary>
        /// <param name="list">The <see cref="List{XY}"/> to get the values for</param>
        /// <param name="xValues">Double values for X</param>
        /// <param name="yValues">Double values for Y</param>
        public static void AddToList(List<XY> list, double[] xValues, double[] yValues)
        {
            if (xValues == null)
            {
                AddToList(list, yValues);
            }

            else
            {
                // Extra values in the longer array are ignored.
                for (var i = 0; i < Math.Min(xValues.Length, yValues.Length); i++)
                {
                    list.Add(new XY() { X = xValues[i], Y = yValues[i] });
                }
            }
        }

        /// <summary>
        /// Adds the coordinates from a list of double values to a list of points,
        /// where the X value is taken as the index of the value in the values list,
        /// offset by the current size of <paramref name="list"/>
        /// </summary>
        /// <param name="list">The <see cref="List{XY}"/> to get the values for</param>
        /// <param name="values">Double value for Y</param>
        public static void AddToList(List<XY> list, double[] values)
        {
            // The offset continues the index sequence after points already in the list, so
            // appended values do not restart at X=0.
            var offset = list.Count;
            for (var i = 0; i < values.Length; i++)
            {
                list.Add( new XY() {X = i+offset, Y = values[i]});
            }
        }

        public static XYSeries GetCombinedSeries(List<XYSeries> seriesList)
        {
            var result = new XYSeries();
                    
            foreach (var series in seriesList)
            {
                // The XY instances are shared and not re-sorted, so overlapping X ranges give a
                // series that is not ordered.
                result.Values.AddRange(series.Values);
            }
            return result;
        }

        public static string GetTextFromSeries(XYSeries series)
        {
            var xArray = series.Values.Select(p => p.X).ToArray();
            var yArray = series.Values.Select(p => p.Y).ToArray();

            var zipped = ListSupport.ZipValues(xArray, yArray);

            // Values are written as x y x y ... in G17 with the invariant culture, so they
            // round-trip exactly regardless of locale.
            return string.Join(" ", zipped.Select(p => p.ToString("G17", CultureInfo.InvariantCulture)));
        }

        public static XYSeries GetSeriesFromText(string text)
        {
            var values = StringSupport.GetNumericValues(text);
            double[] xArray;
            double[] yArray;
            ListSupport.UnzipValues(values, out xArray, out yArray);
            return GetSeries(xArray, yArray);
        }
    }
}
