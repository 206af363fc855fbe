/*
 * Models a Student-t distribution from Mean, Deviation and Observations, with Observations - 1
 * degrees of freedom. The density is closed form. Quantiles come from a critical-value table read
 * once from embedded XML into a shared static list. GetXFromU looks up or interpolates the row for
 * the degrees of freedom and takes the coefficient for u's probability. Only probabilities at the
 * tabulated levels or their mirror images convert, hence SupportsAllUValues is false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Quarovan.Standard;
using MathNet.Numerics;

namespace Quarovan.Probabilistic
{
    public class StudentTDistribution : Distribution
    {
        /// <summary>
        /// Shared by all instances and loaded lazily on first use; it is shared only once it is
        /// complete.
        /// </summary>
        static List<StudentTValue> values;

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            // G((n+1)/2)/SQRT(PI()*$D$2)/G(n/2)/$C$3
            // *(1+(($E10-$C$2)/$C$3)^2/$D$2)^(-0.5*($D$2+1))
            // where $D$2 is the number of degrees of freedom = number of observations - 1

            var n = stochast.Observations - 1;
            // Because n = Observations - 1, Gamma(0.5·Observations) is Γ((n+1)/2) and the exponent
            // -0.5·Observations is -(n+1)/2. With Observations 2, Mean 0, Deviation 1 and x = 0
            // the result is 1/(√π·√π) = 1/π ≈ 0.318.
            var z = (x - stochast.Mean) / stochast.Deviation;
            var numerator = SpecialFunctions.Gamma(0.5 * stochast.Observations);
            var denominator = Math.Sqrt(Math.PI * n) * SpecialFunctions.Gamma(0.5 * n) * stochast.Deviation;
            var z2 = Math.Pow(1 + z * z / n, -0.5 * stochast.Observations);
            return numerator * z2 / denominator;
        }

        public override bool SupportsAllUValues()
        {
            return false;
        }

        public override double GetXFromU(double u, IStochastProperties stochast)
        {
            if (values == null)
            {
                LoadValues();
            }

            var v = stochast.Observations - 1;
            var st = GetStudentValue(v);
            // No row exists for zero or negative degrees of freedom, or when every entry's N is
            // below the request and none carries int.MaxValue.
            if (st == null)
            {
                return double.NaN;
            }
            
            var cdf = Reliability.GetPQFromU(u).p;
            // For p = 0.95 GetCoefficient returns -P0_050, so x = Mean + P0_050·Deviation; a p
            // away from the tabulated levels throws NotSupportedException.
            var coefficient = st.GetCoefficient(cdf);
            return stochast.Mean - coefficient * stochast.Deviation;
        }


        /// <summary>
        /// The coefficient depends only on Observations and u, so shifting Mean by the gap between
        /// x and the current quantile lands the quantile exactly on x.
        /// </summary>
        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            var uValue = GetXFromU(u, stochast);
            var delta = x - uValue;
            stochast.Mean += delta;
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Mean":
                case "Deviation":
                case "Observations":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Scans the list in stored order, so entries are expected to be sorted by ascending N. The
        /// first entry with N at or above the request decides the result. An exact match or an
        /// int.MaxValue row is returned as is. Otherwise every coefficient is interpolated linearly
        /// from the previous entry: 25 between rows 20 and 30 gives f = 0.5, the average of both
        /// rows.
        /// </summary>
        private StudentTValue GetStudentValue(int degreesOfFreedom)
        {
            if (degreesOfFreedom <= 0)
            {
                return null;
            }

            for (var i = 0; i < values.Count; i++)
            {
                var v = values[i];

                if (v.N < degreesOfFreedom)
                {
                    continue;
                }

                if (v.N == degreesOfFreedom)
                {
                    return v;
                }

                if (v.N == int.MaxValue)
                {
                    return v;
                }

                // value not found
                // apply interpolation
                var f = Convert.ToDouble(degreesOfFreedom - values[i - 1].N) / Convert.ToDouble(values[i].N - values[i - 1].N);

                var value = new StudentTValue()
                {
                    N = degreesOfFreedom,
                    P0_100 = (1 - f) * values[i - 1].P0_100 + f * values[i].P0_100,
                    P0_050 = (1 - f) * values[i - 1].P0_050 + f * values[i].P0_050,
                    P0_025 = (1 - f) * values[i - 1].P0_025 + f * values[i].P0_025,
                    P0_010 = (1 - f) * values[i - 1].P0_010 + f * values[i].P0_010,
                    P0_005 = (1 - f) * values[i - 1].P0_005 + f * values[i].P0_005
                };

                return value;
            }

            return null;
        }

        private static void LoadValues()
        {
            var loadedValues = new List<StudentTValue>();

            var assembly = typeof(StudentTDistribution).Assembly;
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            // Rows from every resource ending in StudentT.xml go into one list, in the order they
            // are read.
            var resources = assembly.GetManifestResourceNames().Where(res => res.EndsWith("StudentT.xml"));

            foreach (var r in resources)
            {
                var stream = assembly.GetManifestResourceStream(r);
                var reader = XmlReader.Create(stream);

                var mDoc = new XmlDocument();
                mDoc.Load(reader);
                mDoc.Normalize();

                var nodeList = mDoc.GetElementsByTagName("Value");

                foreach (XmlNode node in nodeList)
                {
                    if (node.Attributes == null)
                    {
                        throw new ArgumentException("node has no attributes");
                    }

                    var value = new StudentTValue();

                    value.N = Convert.ToInt32(node.Attributes["N"].Value);
                    value.P0_005 = Convert.ToDouble(node.Attributes["P0_005"].Value);
                    value.P0_010 = Convert.ToDouble(node.Attributes["P0_010"].Value);
                    value.P0_025 = Convert.ToDouble(node.Attributes["P0_025"].Value);
                    value.P0_050 = Convert.ToDouble(node.Attributes["P0_050"].Value);
                    value.P0_100 = Convert.ToDouble(node.Attributes["P0_100"].Value);

                    loadedValues.Add(value);
                }

                reader.Close();
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;

            // The list is published only if values is still null. Readers never see a partly
            // filled list, and a list loaded by a racing thread is dropped.
            System.Threading.Interlocked.CompareExchange(ref values, loadedValues, null);
        }
    }

    class StudentTValue
    {
        const double tolerance = 0.0001;

        public int N { get; set; }
        public double P0_100 { get; set; }
        public double P0_050 { get; set; }
        public double P0_025 { get; set; }
        public double P0_010 { get; set; }
        public double P0_005 { get; set; }

        /// <summary>
        /// p within 0.0001 of 0.5 gives 0, and p above 0.5 gives the negated coefficient of 1 - p,
        /// so 0.9 gives -P0_100. Any p not near 0.1, 0.05, 0.025, 0.01 or 0.005 throws
        /// NotSupportedException.
        /// </summary>
        public double GetCoefficient(double p)
        {
            if (Mathematics.Routines2D.AreEqual(p, 0.5, tolerance))
            {
                return 0.0;
            }
            if (p > 0.5)
            {
                return -GetCoefficient(1 - p);
            }
            if (Mathematics.Routines2D.AreEqual(p, 0.100, tolerance))
            {
                return P0_100;
            }
            if (Mathematics.Routines2D.AreEqual(p, 0.050, tolerance))
            {
                return P0_050;
            }
            if (Mathematics.Routines2D.AreEqual(p, 0.025, tolerance))
            {
                return P0_025;
            }
            if (Mathematics.Routines2D.AreEqual(p, 0.010, tolerance))
            {
                return P0_010;
            }
            if (Mathematics.Routines2D.AreEqual(p, 0.005, tolerance))
            {
                return P0_005;
            }

            throw new NotSupportedException(string.Format("Probability {0} is not supported by student-T distribution", p));
        }
    }
}
