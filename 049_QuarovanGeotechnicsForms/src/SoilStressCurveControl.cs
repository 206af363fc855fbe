/*
 * Shows and edits the stress table of a soil, whether a Soil or a SoilLayer is selected. Setting
 * SelectedObject resolves the soil, binds the combo box to it and hands its StressTable to the
 * curve control below. Change events from the publisher then refresh the curve and pass soil
 * changes on to a selected layer.
 */
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace Quarovan.Geotechnics.Forms
{
    public partial class SoilStressCurveControl : UserControl, IPropertyControl
    {
        private object selectedObject;
        private Soil soil;
        public SoilStressCurveControl()
        {
            InitializeComponent();
            Name = "Stress table";

            BindSupport.BindTextAndValue(this, StressTableLabel, StressTableValue, typeof(Soil), "StressTable");

            StressCurveGroup.Text = "Stress table";
            LocalizationSupport.RegisterAndTranslate(typeof(StressCurveControl), StressCurveGroup);
            FormsSupport.RepairRightAnchoredControls(this);

            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            // Unsubscribes on Disposed so the shared publisher stops calling into a disposed
            // control.
            Disposed += (s, e) => DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (sender == soil && e.Property == "StressTable") StressTableControl.SelectedObject = soil.StressTable;

            // When a layer is selected, a change on its soil is also published as a change of that
            // layer.
            if (sender == soil && selectedObject != soil) DataEventPublisher.AfterChange(selectedObject);
        }

        public object SelectedObject
        {
            get
            {
                return selectedObject;
            }
            set
            {
                selectedObject = value;
                // A Soil is used directly and a SoilLayer gives its Soil; anything else, null
                // included, clears soil and the curve control.
                Soil soilLayer = selectedObject as Soil;
                SoilLayer layer = selectedObject as SoilLayer;
                if (soilLayer != null)
                {
                    soil = soilLayer;
                }
                else if (layer != null)
                {
                    soil = layer.Soil;
                }
                else
                {
                    soil = null;
                }

                BindSupport.Assign(this, soil);
                StressTableControl.SelectedObject = soil != null ? soil.StressTable : null;
            }
        }

        public bool IsVisible
        {
            get
            {
                // Hidden when no soil is resolved or the soil reports StressTable as not visible.
                return soil != null && soil.IsVisible("StressTable");
            }
        }
    }
}
