/*
 * Holds two shared probabilities, LowDefinition and HighDefinition, reached through the static
 * Definition instance. Each setter wraps the field assignment in DataEventPublisher BeforeChange
 * and AfterChange calls that name the property. Listeners are therefore notified both before and
 * after the stored value changes. The attributes declare LowDefinition between 0.0001 and
 * HighDefinition, and HighDefinition between LowDefinition and 0.9999.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic
{
    /// <summary>
    ///     The default values for stochast definitions.
    /// </summary>
    public class StochastDefaultValues
    {
        /// <summary>
        ///     Gets and sets the current default object.
        /// </summary>
        public static StochastDefaultValues Definition { get; set; } = new();

        #region Default LowDefinition and HighDefinition

        #region LowDefinition

        /// <summary>
        /// The default 0.1 lies below the default high value 0.9, so the paired bounds hold from
        /// the start.
        /// </summary>
        private double lowDefinition = 0.1;

        /// <summary>
        ///     Probability used for variation coefficient of low definition stochasts.
        /// </summary>
        [Format("G5")]
        [Minimum(0.0001)]
        [Maximum("HighDefinition")]
        [Unit(UnitType.None)]
        [NotClear]
        public double LowDefinition
        {
            get => lowDefinition;
            set
            {
                DataEventPublisher.BeforeChange(this, new[]
                {
                    "LowDefinition"
                });
                // The setter stores the value as given, and the bounds are expressed only through
                // the attributes.
                lowDefinition = value;
                DataEventPublisher.AfterChange(this, new[]
                {
                    "LowDefinition"
                });
            }
        }

        #endregion

        #region HighDefinition

        /// <summary>
        /// The default 0.9 lies between LowDefinition's default and the 0.9999 maximum.
        /// </summary>
        private double highDefinition = 0.9;

        /// <summary>
        ///     Probability used for variation coefficient of high definition stochasts.
        /// </summary>
        [Format("G5")]
        [Minimum("LowDefinition")]
        [Maximum(0.9999)]
        [Unit(UnitType.None)]
        [NotClear]
        public double HighDefinition
        {
            get => highDefinition;
            set
            {
                DataEventPublisher.BeforeChange(this, new[]
                {
                    "HighDefinition"
                });
                // The field changes only between the two notifications, so a listener on
                // BeforeChange still reads the old value.
                highDefinition = value;
                DataEventPublisher.AfterChange(this, new[]
                {
                    "HighDefinition"
                });
            }
        }

        #endregion

        #endregion
    }
}
