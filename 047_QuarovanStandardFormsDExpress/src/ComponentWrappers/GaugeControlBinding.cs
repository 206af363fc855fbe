/*
 * Binds a DevExpress GaugeControl; it does no value handling, and only reports itself as
 * transparent and disposes its own components container.
 */
using System.ComponentModel;

using DevExpress.XtraGauges.Core.Styles;
using DevExpress.XtraGauges.Win;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class GaugeControlBinding : BaseControlBinding
    {
        private DevExpress.XtraGauges.Win.GaugeControl gaugeControl;
        private System.ComponentModel.IContainer components;

        public GaugeControlBinding(Component component) : base(component)
        {
            gaugeControl = (GaugeControl)component;
        }


        public override bool IsTransparant
        {
            get { return true; }
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only when disposing is true and the container has been
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
