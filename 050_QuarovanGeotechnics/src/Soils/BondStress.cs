/*
 * Holds two pressure values, sigma and tau, each tagged by attributes with a 0 to 1000 range and
 * three-decimal display. Each setter passes the new value to
 * DataEventPublisherHelper.SetAndNotify2, which assigns the backing field through its out
 * parameter. Two instances are compared by testing both fields within a tolerance of 1e-9.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// BondStress data.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.BondStress")]
    public class BondStress : IAreEqual
    {
        private double sigma;
        private double tau;

        /// <summary>
        /// Initializes a new instance of the <see cref="BondStress"/> class.
        /// </summary>
        public BondStress()
        {
            tau = 0.0;
            sigma = 0.0;
        }

        [UnitAttribute(UnitType.Pressure)]
        [Minimum(0.0, true, 1e-6)]
        [Maximum(1000.0, true, 1e-6)]
        [PropertyOrder(1)]
        [Format("F3")]
        public double Sigma
        {
            get
            {
                return sigma;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out sigma, value, bs => bs.Sigma, true, true);
            }
        }

        [UnitAttribute(UnitType.Pressure)]
        [Minimum(0.0, true, 1e-6)]
        [Maximum(1000.0, true, 1e-6)]
        [PropertyOrder(2)]
        [Format("F3")]
        public double Tau
        {
            get
            {
                return tau;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out tau, value, bs => bs.Tau, true, true);
            }
        }

        public bool HasSomeValuesEqualToValuesOf(object other)
        {
            // The cast throws InvalidCastException when other is a different type. A null other
            // gets past the cast but fails when its fields are read below.
            var otherAsBs = (BondStress)other;
            bool hasEqualSigma = sigma.AlmostEquals(otherAsBs.sigma, 1e-09);
            bool hasEqualTau = tau.AlmostEquals(otherAsBs.tau, 1e-09);

            // Both fields must agree for a true result, so a match on only one gives false.
            return hasEqualSigma && hasEqualTau;
        }
    }
}
