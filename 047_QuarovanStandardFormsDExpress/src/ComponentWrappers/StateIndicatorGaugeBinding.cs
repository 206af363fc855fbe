using System.ComponentModel;
using DevExpress.XtraGauges.Win.Gauges.State;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// <see cref="StateIndicatorGaugeBinding"/> handles a single component,
    /// attempting to map it to a bindable property.
    /// </summary>
    public class StateIndicatorGaugeBinding : BaseControlBinding
    {
        private readonly StateIndicatorGauge stateIndicatorGauge;

        /// <summary>
        /// Create <see cref="StateIndicatorGaugeBinding"/> for given component.
        /// </summary>
        /// <param name="component">Checks to see if given component is supported.</param>
        public StateIndicatorGaugeBinding(Component component) : base(component)
        {
            // The cast throws if the component is not a StateIndicatorGauge.
            stateIndicatorGauge = (StateIndicatorGauge) component;
        }

        /// <summary>
        /// Set value for this component, according to actual value of property.
        /// </summary>
        /// <param name="value">The actual value of property that this component is bind to.</param>
        public override void SetValue(object value)
        {
            // The value must be a non-null bool, or the unboxing cast throws. Only the first
            // indicator is driven: true selects state 3 and false selects state 1.
            if ((bool) value)
            {
                stateIndicatorGauge.Indicators[0].StateIndex = 3;
            }
            else
            {
                stateIndicatorGauge.Indicators[0].StateIndex = 1;
            }
        }
    }
}
