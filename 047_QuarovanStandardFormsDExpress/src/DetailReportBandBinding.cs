/*
 * Binds report controls to a property of the row being printed. XRControlBinding hooks BeforePrint
 * in Initialize, then on each print reads the bound property from the report's current row and
 * passes it to SetValue. DetailReportBandBinding turns list values into the band's data source.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraReports.UI;
using System.Collections;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Events;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

namespace Quarovan.Standard.Forms.DExpress
{
    public class XRControlBinding : ComponentBinding
    {
        private XRControl control;

        public XRControlBinding(Component component) : base(component)
        {
            control = (XRControl)component;
        }
        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Each Initialize call adds another handler, so initializing twice makes each print
            // run the binding twice.
            control.BeforePrint += new PrintEventHandler(BindSupport_BeforePrint);

            base.Initialize(propertyInfo, properties);
        }
        public override void SetLabel(string text)
        {
            control.Text = text;
        }
        public override void SetVisible(bool visible)
        {
            control.Visible = visible;
            base.SetVisible(visible);
        }
        public override void SetForegroundColor(System.Drawing.Color color)
        {
            control.ForeColor = color;
            base.SetForegroundColor(color);
        }
        public override void SetBackgroundColor(System.Drawing.Color color)
        {
            control.BackColor = color;
            base.SetBackgroundColor(color);
        }

        protected virtual void BindSupport_BeforePrint(object sender, PrintEventArgs e)
        {
            object currentRow = control.Report.GetCurrentRow();
            // With no current row the control keeps its previous value.
            if (currentRow != null)
            {
                // The cast assumes the base class stored a PropertyInfo and throws
                // InvalidCastException otherwise.
                object value = ((PropertyInfo)propInfo).GetValue(currentRow, null);
                SetValue(value);
            }
        }
    }

    public class DetailReportBandBinding : XRControlBinding
    {
        private DetailReportBand band;
        public DetailReportBandBinding(Component component) : base(component)
        {
            band = (DetailReportBand)component;
        }

        public override void SetValue(object value)
        {
            // A list becomes the detail band's data source so its items print as band rows; any
            // other value, including null, goes through BindSupport.Assign.
            if (value != null && value is IList)
                ((XtraReportBase)band).DataSource = value;
            else
                BindSupport.Assign(this, value);
        }
    }
}
