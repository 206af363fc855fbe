/*
 * Wraps a single probability value per year so it can be edited, sorted, copied and displayed.
 * Writes to Probability go through the event-publisher helper, so each change is announced rather
 * than stored silently. ToString shows the value in the user's chosen unit for probability per
 * year, CompareTo orders instances by the stored value, and Clone builds a new instance through
 * that same notifying setter.
 */
using System;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// The probability definition class.
    /// </summary>
    public class ProbabilityDefinition : IComparable, ICloneable<ProbabilityDefinition>
    {

        private double probability;

        public ProbabilityDefinition()
        {
        }

        /// <summary>
        /// Assigns the field directly, so building an instance this way raises no change
        /// notification.
        /// </summary>
        public ProbabilityDefinition(double probability)
        {
            this.probability = probability;
        }

        #region Properties

        /// <summary>
        /// Gets the (failure) probability defined.
        /// </summary>
        [Label("Probability")]
        [PropertyOrder(0, 1)]
        [Format("g3", true)]
        [Unit(UnitType.ProbabilityPerYear)]
        [Minimum(0, true)]
        [Maximum(1, true)]
        public virtual double Probability {
            get {
                return probability;
            }

            set {
                DataEventPublisherHelper.SetAndNotify2(this, out probability, value, x => x.Probability, true, true);
            }
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return UnitsManager.GetUserValue(UnitType.ProbabilityPerYear, Probability).ToString("g3") + " " + UnitsManager.GetUserUnitString(UnitType.ProbabilityPerYear);
        }

        #endregion

        #region Implementation of ICloneable<ProbabilityDefinition>

        /// <summary>
        /// Returns a clone of the <see cref="ProbabilityDefinition"/>.
        /// </summary>
        /// <returns>A clone of the <see cref="ProbabilityDefinition"/>.</returns>
        public ProbabilityDefinition Clone()
        {
            // The copy is set through the Probability setter, so creating a clone also goes
            // through the change notification path.
            var clone = new ProbabilityDefinition
            {
                Probability = Probability
            };
            return clone;
        }

        #endregion

        public int CompareTo(object obj)
        {
            var chance = obj as ProbabilityDefinition;
            if (chance != null)
            {
                return Probability.CompareTo(chance.Probability);
            }
            // Anything that is not a ProbabilityDefinition ends here with an ArgumentException
            // naming its type.
            throw new ArgumentException(string.Format("Could not compare with type {0}.", obj.GetType()));
        }
    }
}
