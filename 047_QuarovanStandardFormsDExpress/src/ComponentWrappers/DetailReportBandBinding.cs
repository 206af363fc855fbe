/*
 * Binds a DevExpress DetailReportBand: a list value becomes the band's data source, and any other
 * value is handed to BindSupport.Assign.
 */
using System.Collections;
using System.ComponentModel;

using DevExpress.XtraReports.UI;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class DetailReportBandBinding : XRControlBinding
    {
        private readonly DetailReportBand band;

        public DetailReportBandBinding(Component component) : base(component)
        {
            band = (DetailReportBand) component;
        }

        public override void SetValue(object value)
        {
            if ((value != null) && (value is IList))
            {
                band.DataSource = value;
            }
            else
            {
                // A null value also takes this path.
                BindSupport.Assign(this, value);
            }
        }
    }
}
