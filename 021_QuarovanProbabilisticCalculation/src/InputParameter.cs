/*
 * Holds a named input parameter with an optional legal range and an actual mean, where NaN marks a
 * missing number. The string constructor reads "name,min,max,mean" with ',' or ';' as separators.
 */
using System;
using System.Globalization;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    [XmlNoKeyAttribute]
    public class InputParameter
    {
        #region Constants

        private const double Missing = double.NaN;

        #endregion

        #region Properties

        public string Name { get; set; } = "";

        [XmlOmitAttribute(Missing)]
        public double MeanValueActual { get; set; }

        [XmlOmitAttribute(Missing)]
        public double MinValueLegal { get; set; }

        [XmlOmitAttribute(Missing)]
        public double MaxValueLegal { get; set; }

        #endregion

        public InputParameter()
        {
            MeanValueActual = double.NaN;
            MinValueLegal = double.NaN;
            MaxValueLegal = double.NaN;
        }

        public InputParameter(string modelinfo) :
            this()
        {
            // Because ',' separates fields, decimals must use '.'. For example, "Depth;0;10;5"
            // gives Name Depth, MinValueLegal 0, MaxValueLegal 10 and MeanValueActual 5.
            string[] split = modelinfo.Split(',', ';');
            Name = split[0];
            var values = new double[4];
            for (int j = 0; j < 4; j++)
            {
                values[j] = double.NaN;
                // A field that is absent or fails to parse stays NaN, so "Depth;0" leaves the
                // maximum and the mean missing.
                if (j + 1 < split.Length && double.TryParse(split[j + 1], NumberStyles.Any,
                    CultureInfo.InvariantCulture, out double result))
                {
                    values[j] = result;
                }
            }

            MinValueLegal = values[0];
            MaxValueLegal = values[1];
            MeanValueActual = values[2];
        }
    }
}
