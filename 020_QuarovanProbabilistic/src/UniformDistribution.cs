/*
 * Implements a uniform distribution stored as Mean and half-width Deviation, exposing Minimum and
 * Maximum as derived properties equal to Mean ∓ Deviation. Setting either bound rewrites Mean and
 * Deviation from the new bound and the current other bound. GetCDF and GetInverseCDF work from the
 * bounds, and a zero width is handled as a single point at Mean in GetPDF and SetXAtU.
 */
namespace Quarovan.Probabilistic
{
    using Quarovan.Standard;

    public class UniformDistribution : Distribution
    {
        #region Public Methods

        public override bool IsDerivedProperty(string property)
        {
            switch (property)
            {
                case "Minimum":
                case "Maximum":
                    return true;
                default:
                    return base.IsDerivedProperty(property);
            }
        }

        public override double GetDerivedValue(IStochastProperties stochast, string property)
        {
            switch (property)
            {
                case "Minimum":
                    // Mean 5 and Deviation 2 give Minimum 3 and Maximum 7.
                    return stochast.Mean - stochast.Deviation;
                case "Maximum":
                    return stochast.Mean + stochast.Deviation;
                default:
                    return base.GetDerivedValue(stochast, property);
            }
        }

        public override void SetDerivedValue(IStochastProperties stochast, string property, double value)
        {
            switch (property)
            {
                case "Minimum":
                    // Reads the current Maximum before Mean changes; with bounds 3 and 7, a new
                    // Minimum of 1 gives Mean 4 and Deviation 3, so the bounds become 1 and 7.
                    stochast.Mean = ((value + stochast.Maximum) / 2.0);
                    stochast.Deviation = (stochast.Mean - value);
                    break;
                case "Maximum":
                    stochast.Mean = ((stochast.Minimum + value) / 2.0);
                    stochast.Deviation = (value - stochast.Mean);
                    break;
                default:
                    base.SetDerivedValue(stochast, property, value);
                    break;
            }
        }

        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            var pq = u.GetPQFromU();
            // Solves Mean + (2p − 1)·Deviation = x, which is GetInverseCDF(p) with Minimum and
            // Maximum written as Mean ∓ Deviation; x = 5, p = 0.75 and Deviation 1 give Mean 4.5.
            var q = pq.p;

            if (stochast.Minimum == stochast.Maximum)
            {
                stochast.Mean = x;
            }
            else
            {
                stochast.Mean = x - (2 * q - 1) * stochast.Deviation;
            }
        }
        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            return stochast.Minimum + p*(stochast.Maximum - stochast.Minimum);
        }

        public override double GetCDF(double x, IStochastProperties stochast)
        {
            // The result is clamped to the range 0 to 1 outside [Minimum, Maximum].
            if (x < stochast.Minimum)
            {
                return 0.0;
            }
            if (x >= stochast.Maximum)
            {
                return 1.0;
            }
            // Equals (x − Minimum)/(Maximum − Minimum); bounds 3 and 7 with x = 4 give 0.25. When
            // Minimum equals Maximum, the two checks above return before this division.
            return 1.0 - ((stochast.Maximum - x)/(stochast.Maximum - stochast.Minimum));
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            // test if we are a deterministic uniform distribution
            if (stochast.Minimum == stochast.Maximum)
            {
                return (x == stochast.Mean) ? 1.0 : 0.0;
            }

            // ok, we're dealing with a real uniform distribution
            return (x >= stochast.Minimum && x <= stochast.Maximum) ? 1.0/(stochast.Maximum - stochast.Minimum) : 0.0;
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Minimum <= stochast.Maximum;
        }

        public override bool IsVarying(IStochastProperties stochast)
        {
            // Tests Deviation, while GetPDF and SetXAtU test Minimum == Maximum for the zero-width
            // case.
            return (stochast.Deviation != 0.0);
        }
        #endregion
        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            // Density at Mean is the flat height 1/(Maximum − Minimum) for a real interval and is
            // reused for both bound points; the 1e-07 offsets add zero-density points just
            // outside, marking the step.
            var  yAtU = GetPDF(stochast.Mean, stochast);

            return new StochastValue[] 
            { 
                new StochastValue(stochast.Minimum - 1e-07, 0d, 0d),
                new StochastValue(stochast.Minimum, yAtU, 0d),
                new StochastValue(stochast.Maximum, yAtU, 1d),
                new StochastValue(stochast.Maximum + 1e-07, 0d, 1d)
            };
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Mean":
                case "Deviation":
                case "Minimum":
                case "Maximum":
                    return true;
                default:
                    return false;
            }
        }
    }
}
