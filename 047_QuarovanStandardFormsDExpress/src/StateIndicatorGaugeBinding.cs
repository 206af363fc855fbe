/*
 * Shows a bool as the state of a gauge's first indicator: true selects state index 3 and false
 * selects 1.
 */
using System.ComponentModel;
using DevExpress.XtraGauges.Win.Gauges.State;

namespace Quarovan.Standard.Forms.DExpress
{
    public class StateIndicatorGaugeBinding : BaseControlBinding
    {
        StateIndicatorGauge stateIndicatorGauge;

        public StateIndicatorGaugeBinding(Component component) : base(component)
        {
            stateIndicatorGauge = (StateIndicatorGauge) component;
        }

        public override void SetValue(object value)
        {
            // A null or non-bool value throws on this cast.
            bool b = (bool) value;
            if (b)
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
