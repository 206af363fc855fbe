/*
 * Stores a normal stress and three shear stress values in kilopascals, each of which announces its
 * change to DataEventPublisher before and after assignment. HasSomeValuesEqualToValuesOf compares
 * two instances field by field with a small tolerance.
 */
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;

namespace Quarovan.Geotechnics
{
    [TrackChanges]
    public class SigmaTau : IAreEqual
    {
        private double sigma;
        private double tau;
        private double tauCharacteristic;
        private double tauMean;

        [PropertyOrder(1)]
        [Unit(UnitType.KiloPascal)]
        [Minimum(0.0)]
        [Maximum(1000.0)]
        [Format("F3")]
        public double Sigma
        {
            get => sigma;

            set
            {
                // BeforeChange runs while the field still holds the old value and AfterChange once
                // the new value is stored, so this order must be kept; the same bracketing wraps
                // the write in each of the four setters.
                DataEventPublisher.BeforeChange(this, nameof(Sigma));
                sigma = value;
                DataEventPublisher.AfterChange(this, nameof(Sigma));
            }
        }

        [PropertyOrder(2)]
        [Unit(UnitType.KiloPascal)]
        [Minimum(0.0)]
        [Maximum(1000.0)]
        [Format("F3")]
        public double Tau
        {
            get => tau;

            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Tau));
                tau = value;
                DataEventPublisher.AfterChange(this, nameof(Tau));
            }
        }

        [PropertyOrder(3)]
        [Unit(UnitType.KiloPascal)]
        [Minimum(0.0)]
        [Maximum(1000.0)]
        [Format("F3")]
        public double TauCharacteristic
        {
            get => tauCharacteristic;

            set
            {
                DataEventPublisher.BeforeChange(this, nameof(TauCharacteristic));
                tauCharacteristic = value;
                DataEventPublisher.AfterChange(this, nameof(TauCharacteristic));
            }
        }

        [PropertyOrder(4)]
        [Unit(UnitType.KiloPascal)]
        [Minimum(0.0)]
        [Maximum(1000.0)]
        [Format("F3")]
        public double TauMean
        {
            get => tauMean;

            set
            {
                DataEventPublisher.BeforeChange(this, nameof(TauMean));
                tauMean = value;
                DataEventPublisher.AfterChange(this, nameof(TauMean));
            }
        }

        /// <summary>
        /// Despite its name, the method returns true only when all four fields match. The cast
        /// throws InvalidCastException if other is not a SigmaTau, and a null argument fails once
        /// the first field is read.
        /// </summary>
        public bool HasSomeValuesEqualToValuesOf(object other)
        {
            var otherSigmaTau = (SigmaTau) other;

            // Each field is compared with AlmostEquals at a tolerance of 1e-09 rather than with
            // ==, so values that differ only by rounding count as equal.
            var sigmaEqual = sigma.AlmostEquals(otherSigmaTau.sigma, 1e-09);
            var tauEqual = tau.AlmostEquals(otherSigmaTau.tau, 1e-09);
            var tauCharEqual = tauCharacteristic.AlmostEquals(otherSigmaTau.tauCharacteristic, 1e-09);
            var tauMeanEqual = tauMean.AlmostEquals(otherSigmaTau.tauMean, 1e-09);

            // A single field outside the tolerance makes the whole comparison false.
            return sigmaEqual && tauEqual && tauCharEqual && tauMeanEqual;
        }
    }
}
