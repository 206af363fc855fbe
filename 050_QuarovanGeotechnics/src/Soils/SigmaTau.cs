/*
 * Holds four pressures: Sigma, Tau, TauCharacteristic and TauMean. Each setter brackets its
 * assignment between DataEventPublisher.BeforeChange and AfterChange under the property's name,
 * even when the value is unchanged. HasSomeValuesEqualToValuesOf compares two such objects with a
 * small tolerance and is the per-entry test for any list comparison built on it.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// List of SigmaTau
    /// </summary>
    [TrackChanges]
    [XmlOldName("Quarovan.Geotechnics.SigmaTau")]
    public class SigmaTau : IAreEqual
    {
        /// <summary>
        /// The fields have no initializers, so they start at 0, the lower end of the 0 to 1000
        /// range each property declares.
        /// </summary>
        double sigma;
        double tau;
        double tauCharacteristic;
        double tauMean;

        [Unit(UnitType.Pressure)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(1000, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(1)]
        [Format("F3")]
        public double Sigma
        {
            get { return sigma; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Sigma");
                sigma = value;
                DataEventPublisher.AfterChange(this, "Sigma");
            }
        }

        [Unit(UnitType.Pressure)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(1000, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(2)]
        [Format("F3")]
        public double Tau
        {
            get { return tau; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Tau");
                tau = value;
                DataEventPublisher.AfterChange(this, "Tau");
            }
        }

        [Unit(UnitType.Pressure)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(1000, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(3)]
        [Format("F3")]
        public double TauCharacteristic
        {
            get { return tauCharacteristic; }
            set
            {
                DataEventPublisher.BeforeChange(this, "TauCharacteristic");
                tauCharacteristic = value;
                DataEventPublisher.AfterChange(this, "TauCharacteristic");
            }
        }

        [Unit(UnitType.Pressure)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(1000, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(4)]
        [Format("F3")]
        public double TauMean
        {
            get { return tauMean; }
            set
            {
                DataEventPublisher.BeforeChange(this, "TauMean");
                tauMean = value;
                DataEventPublisher.AfterChange(this, "TauMean");
            }
        }

        #region IAreEqual Members

        public bool HasSomeValuesEqualToValuesOf(object other)
        {
            // The cast throws InvalidCastException when other is not a SigmaTau, and a null other
            // fails when its sigma is read.
            var sigmaTauOther = (SigmaTau) other;

            // Each field is compared with AlmostEquals at a tolerance of 1e-09 rather than exact
            // equality. For example, tau values 12.0 and 12.0000000001 differ by 1e-10 and count
            // as equal, while 12.0 and 12.00001 do not.
            bool sigmaSame = sigma.AlmostEquals(sigmaTauOther.sigma, 1e-09);
            bool tauSame = tau.AlmostEquals(sigmaTauOther.tau, 1e-09);
            bool tauCharacteristicSame = tauCharacteristic.AlmostEquals(sigmaTauOther.tauCharacteristic, 1e-09);
            bool tauMeanSame = tauMean.AlmostEquals(sigmaTauOther.tauMean, 1e-09);

            // The result is true only when all four fields match within the tolerance.
            return sigmaSame && tauSame && tauCharacteristicSame && tauMeanSame;
        }

        #endregion
    }
}
