using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// The XRSubreportBinding class offers support for binding XRSubreports to a data source
    /// </summary>
    public class XRSubreportBinding : XRControlBinding
    {
        private readonly XRSubreport subreport;

        /// <summary>
        /// Constructs an instance of XRSubreportBinding.
        /// </summary>
        /// <param name="component">The component on which the binding should be active</param>
        public XRSubreportBinding(Component component)
            : base(component)
        {
            subreport = (XRSubreport) component;
        }

        /// <summary>
        /// Updates the bound control with the passed value.
        /// </summary>
        /// <param name="value">The value to which to update the bound control</param>
        public override void SetValue(object value)
        {
            // The value is passed on to the subreport's report source, not to the subreport
            // control, so the nested report takes the data.
            BindSupport.Assign(subreport.ReportSource, value);
        }
    }
}
