/*
 * Pairs an uplift factor with a multiplication factor as two double properties that notify on
 * change. Their attributes give each one a label key, a unit type, a three-decimal format and an
 * order.
 */
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;

namespace Quarovan.Stability
{
    public class MultiplicationFactorOnCPhiForUplift
    {
        private double multiplicationFactor;
        private double upliftFactor;

        [Translation("UpliftFactor")]
        [Unit(UnitType.F2)]
        [Format("F3")]
        [PropertyOrder(1, 1)]
        public double UpliftFactor
        {
            get
            {
                return upliftFactor;
            }
            set
            {
                // The backing field and the property are passed as lambdas rather than as strings,
                // so a rename done through the compiler keeps the two in step.
                this.SetAndNotify(() => upliftFactor, value, () => UpliftFactor);
            }
        }

        [Unit(UnitType.F2)]
        [Format("F3")]
        [PropertyOrder(1, 2)]
        [Translation("MultiplicationFactor")]
        public double MultiplicationFactor
        {
            get
            {
                return multiplicationFactor;
            }
            set
            {
                this.SetAndNotify(() => multiplicationFactor, value, () => MultiplicationFactor);
            }
        }
    }
}
