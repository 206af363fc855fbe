/*
 * Gives a Student-t distribution with Observations - 1 degrees of freedom, located at Mean and
 * scaled by Deviation. The density is computed in closed form and the CDF via MathNet. Mapping u
 * to x, however, goes through a table of critical values loaded once from embedded StudentT.xml
 * resources into a static list shared by all instances. That table covers only a few tail
 * probabilities, so GetXFromU works only when the probability of u is 0.5 or matches a tabulated
 * level or its complement. For the same reason SupportsAllUValues reports false.
 */
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using MathNet.Numerics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;

namespace Quarovan.Probabilistic.Distributions
{
    [XmlOldName("Quarovan.Probabilistic.StudentTDistribution")]
    public class StudentTDistribution : Distribution
    {
        private static List<StudentTValue> values;

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            // n is the degrees of freedom. part1/part2 is Γ((n+1)/2) / (√(πn) Γ(n/2) Deviation),
            // and part3 is the kernel (1 + t²/n)^(-(n+1)/2) on the standardized t.
            var n = stochast.Observations - 1;
            var t = (x - stochast.Mean) / stochast.Deviation;

            var part1 = SpecialFunctions.Gamma(0.5 * stochast.Observations);
            var part2 = Math.Sqrt(Math.PI * n) * SpecialFunctions.Gamma(0.5 * n) * stochast.Deviation;
            var part3 = Math.Pow(1 + (t*t/n), -0.5*stochast.Observations);

            return part1 * part3 / part2;
        }

        /// <summary>
        /// Student-t with Observations - 1 degrees of freedom, located at Mean and scaled by
        /// Deviation; NaN without degrees of freedom. Also gives GetUFromX, which otherwise would
        /// go round through GetCDF for ever.
        /// </summary>
        public override double GetCDF(double x, IStochastProperties stochast)
        {
            var n = stochast.Observations - 1;
            return n > 0 ? MathNet.Numerics.Distributions.StudentT.CDF(stochast.Mean, stochast.Deviation, n, x) : double.NaN;
        }

        public override bool SupportsAllUValues()
        {
            return false;
        }

        public override double GetXFromU(double u, IStochastProperties stochast)
        {
            // The table is loaded lazily on first use. Two threads may both load it, but only the
            // first finished list is kept.
            if (values == null)
            {
                LoadValues();
            }

            var df = stochast.Observations - 1;
            // Null means no row can be built, either for zero or negative degrees of freedom or
            // for a count beyond every tabulated N, and the result is then NaN.
            var value = GetStudentValue(df);
            if (value == null)
            {
                return double.NaN;
            }
            // Example: a u whose p is 0.95 gives coefficient -P0_050, so x = Mean + P0_050 ×
            // Deviation; a p of 0.5 gives x = Mean.
            var p = Reliability.GetPQFromU(u).p;
            var coefficient = value.GetCoefficient(p);

            // For the x that belongs to the predictive probability of p we need to use coeff for 
            // -u (and then flip the sign) or the method GetCoefficient(1-p). 
            // GetCoefficient(p) returns the coefficient that belongs to the  1 - non-exceedance probability 
            // (and not pr for non-exceedance p which is what we need).
            return stochast.Mean - coefficient * stochast.Deviation;

        }

        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            // x at u is Mean minus a fixed multiple of Deviation, so moving Mean by the gap puts x
            // at u exactly while Deviation and Observations stay unchanged.
            var currentValueAtU = GetXFromU(u, stochast);
            var difference = x - currentValueAtU;

            stochast.Mean += difference;
        }

        public override bool IsVisible(string property)
        {
            if (property == "Mean" || property == "Deviation" ||
                property == "Observations")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks the first row whose N reaches the requested degrees of freedom, so rows must be in
        /// ascending N. An exact match, or a row with N = int.MaxValue, is returned as is.
        /// Otherwise each column is interpolated linearly in N between that row and the one before
        /// it; for example, rows 10 and 20 with 15 requested give f = 0.5, the average of both.
        /// </summary>
        private StudentTValue GetStudentValue(int degreesOfFreedom)
        {
            if(degreesOfFreedom <= 0)
            {
                return null;
            }
            for (int i = 0; i < values.Count; i++)
            {
                var value = values[i];
                if (value.N >= degreesOfFreedom)
                {
                    if (value.N == degreesOfFreedom)
                    {
                        return value;
                    }

                    if (value.N == int.MaxValue)
                    {
                        return value;
                    }

                    var f = Convert.ToDouble(degreesOfFreedom - values[i - 1].N) / Convert.ToDouble(values[i].N - values[i - 1].N);

                    return new StudentTValue
                    {
                        N = degreesOfFreedom,
                        P0_100 = (1 - f) * values[i - 1].P0_100 + f * values[i].P0_100,
                        P0_050 = (1 - f) * values[i - 1].P0_050 + f * values[i].P0_050,
                        P0_025 = (1 - f) * values[i - 1].P0_025 + f * values[i].P0_025,
                        P0_010 = (1 - f) * values[i - 1].P0_010 + f * values[i].P0_010,
                        P0_005 = (1 - f) * values[i - 1].P0_005 + f * values[i].P0_005
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Reads every Value element of each manifest resource ending in StudentT.xml, taking N and
        /// the five probability columns from its attributes, and appends the rows in file order.
        /// </summary>
        private static void LoadValues()
        {
            var loadedValues = new List<StudentTValue>();

            var currentAssembly = typeof(StudentTDistribution).Assembly;

            // need to set culture, because of decimal point separator
            var cultureOfThread = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            var resources = currentAssembly.GetManifestResourceNames();

            foreach (var resource in resources.Where(res => res.EndsWith("StudentT.xml")))
            {
                var xmlReader = XmlReader.Create(currentAssembly.GetManifestResourceStream(resource));
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(xmlReader);
                xmlDoc.Normalize();

                var nodes = xmlDoc.GetElementsByTagName("Value");

                foreach (XmlNode valueNode in nodes)
                {
                    if (valueNode.Attributes == null)
                    {
                        throw new ArgumentException("node has no attributes");
                    }

                    var value = new StudentTValue();
                    value.N = Convert.ToInt32(valueNode.Attributes["N"].Value);
                    value.P0_005 = Convert.ToDouble(valueNode.Attributes["P0_005"].Value);
                    value.P0_010 = Convert.ToDouble(valueNode.Attributes["P0_010"].Value);
                    value.P0_025 = Convert.ToDouble(valueNode.Attributes["P0_025"].Value);
                    value.P0_050 = Convert.ToDouble(valueNode.Attributes["P0_050"].Value);
                    value.P0_100 = Convert.ToDouble(valueNode.Attributes["P0_100"].Value);
                    loadedValues.Add(value);
                }

                xmlReader.Close();
            }

            Thread.CurrentThread.CurrentCulture = cultureOfThread;

            // The table is shared only once it is complete.
            Interlocked.CompareExchange(ref values, loadedValues, null);
        }
    }
}
