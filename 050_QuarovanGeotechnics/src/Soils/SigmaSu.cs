/*
 * Holds four pressures: Sigma, Su, SuCharacteristic and SuMean. Each setter brackets its
 * assignment between DataEventPublisher.BeforeChange and AfterChange under the property's own
 * name, without checking the old value. HasSomeValuesEqualToValuesOf is what SigmaSuCurve calls to
 * compare its entries one by one.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// List of sigmaSu
    /// </summary>
    [TrackChanges]
    public class SigmaSu : IAreEqual
    {
        /// <summary>
        /// All four fields start at 0, the lower end of the 0 to 1000 range each property declares.
        /// </summary>
        private double sigma;
        private double su;
        private double suCharacteristic;
        private double suMean;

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
        public double Su
        {
            get { return su; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Su");
                su = value;
                DataEventPublisher.AfterChange(this, "Su");
            }
        }

        [Unit(UnitType.Pressure)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(1000, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(3)]
        [Format("F3")]
        public double SuCharacteristic
        {
            get { return suCharacteristic; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SuCharacteristic");
                suCharacteristic = value;
                DataEventPublisher.AfterChange(this, "SuCharacteristic");
            }
        }

        [Unit(UnitType.Pressure)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(1000, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(4)]
        [Format("F3")]
        public double SuMean
        {
            get { return suMean; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SuMean");
                suMean = value;
                DataEventPublisher.AfterChange(this, "SuMean");
            }
        }

        #region IAreEqual Members

        public bool HasSomeValuesEqualToValuesOf(object other)
        {
            // The cast throws InvalidCastException for any other type, and a null other fails when
            // its fields are read.
            var sigmaSuOther = (SigmaSu) other;

            // Each value is matched with AlmostEquals at a tolerance of 1e-09 instead of ==. Tiny
            // rounding differences therefore still count as equal, such as 0.1 + 0.2 against 0.3,
            // which differ by about 5.6e-17.
            bool sigmaSame = sigma.AlmostEquals(sigmaSuOther.sigma, 1e-09);
            bool suSame = su.AlmostEquals(sigmaSuOther.su, 1e-09);
            bool suCharacteristicSame = suCharacteristic.AlmostEquals(sigmaSuOther.suCharacteristic, 1e-09);
            bool suMeanSame = suMean.AlmostEquals(sigmaSuOther.suMean, 1e-09);

            // All four values must match; a single differing value makes the whole pair unequal.
            return sigmaSame && suSame && suCharacteristicSame && suMeanSame;
        }

        #endregion
    }
}
