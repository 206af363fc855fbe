using System.Linq.Expressions;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// <see cref="BondStress"/> defines the sigma and tau pair of a <see cref="BondStressCurve"/>.
    /// </summary>
    public class BondStress : IAreEqual
    {
        private double sigma;
        private double tau ;

        /// <summary>
        /// Creates a new instance of <see cref="BondStress"/>.
        /// </summary>
        public BondStress()
        {
            tau = 0.0;
            sigma = 0.0;
        }

        /// <summary>
        /// Gets or sets the sigma.
        /// </summary>
        /// <value>The sigma.</value>
        [PropertyOrder(1)]
        [Format("F3")]
        [Unit(UnitType.stress)]
        [Minimum(0.0, true, 0.000001)]
        [Maximum(1000.0, true, 0.000001)]
        public double Sigma
        {
            get
            {
                return sigma;
            }
            set
            {
                // SetAndNotify raises the before and after change events around the assignment;
                // the Minimum and Maximum attributes are metadata for editors and are not checked
                // here.
                DataEventPublisherHelper.SetAndNotify(this,out sigma, value, bs => bs.Sigma);
            }
        }

        /// <summary>
        /// Gets or sets the tau.
        /// </summary>
        /// <value>The tau.</value>
        [PropertyOrder(2)]
        [Format("F3")]
        [Unit(UnitType.stress)]
        [Minimum(0.0, true, 0.000001)]
        [Maximum(1000.0, true, 0.000001)]
        public double Tau
        {
            get
            {
                return tau;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this,out tau, value, bs => bs.Tau);
            }
        }

        /// <summary>
        /// Casts without a check, so other must be a non-null BondStress or this throws. Both
        /// values are compared with AlmostEquals, not exact equality.
        /// </summary>
        public bool HasSomeValuesEqualToValuesOf(object other)
        {
            var otherBondStress = (BondStress) other;

            bool sigmaEqual = sigma.AlmostEquals(otherBondStress.sigma);
            bool tauEqual = tau.AlmostEquals(otherBondStress.tau);
            return sigmaEqual && tauEqual;
        }
    }
}
