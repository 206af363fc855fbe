/*
 * Edits one soil layer. The constructor binds each label and editor pair to a layer property.
 * Setting SelectedObject pushes the layer into those bindings and its soil into the nested
 * material editor. A published change for that layer keeps the nested editor in step when the
 * layer's soil is replaced elsewhere.
 */
using System.Windows.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Geotechnics.Forms
{
    public partial class SoilLayerControl: UserControl, IPropertyControl
    {
        private SoilLayer1D soilLayer;
        public SoilLayerControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // use binding for simple widgets
            this.BindTextAndValue(SoilLabel, SoilEdit, typeof(SoilLayer1D), "Soil");
            this.BindTextValueAndUnit<SoilLayer1D>(TopLabel, TopEdit, lyr => lyr.TopLevel);
            this.BindTextValueAndUnit<SoilLayer1D>(BottomLabel, BottomEdit, lyr => lyr.BottomLevel);
            this.BindTextValueAndUnit<SoilLayer1D>(HeightLabel, HeightEdit, lyr => lyr.Height);
            this.Bind<SoilLayer1D>(AquiferCheckEdit, lyr => lyr.IsAquifer, BindingType.Value);
            this.Bind<SoilLayer1D>(MaintainLayerOrderCheckEdit, l => l.MaintainLayerOrder, BindingType.Value);

            // use context:
            LocalizationSupport.Register(typeof(SoilLayerControl), LayerGroupControl);

            // repair anchors:
            this.RepairRightAnchoredControls();

            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        public object SelectedObject
        {
            get =>soilLayer;
            // A layer is used as is, and a layer surface gives its layer; any other value, null
            // included, keeps the previous layer, which is then assigned again.
            set
            {
                if (value is SoilLayer1D layer)
                {
                    soilLayer = (SoilLayer1D)value;
                }
                else if (value is SoilLayerSurface surface)
                {
                    soilLayer = surface.SoilLayer;
                }

                this.Assign(soilLayer);
                // Until a layer has been set, soilLayer is null and the nested editor gets null.
                SoilControl.Assign(soilLayer?.Soil);
            }
        }

        public bool IsVisible => true;

        string IPropertyControl.Name { get => Name; set => Name = value; }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Reassigns only when the soil reference has changed, so edits to other layer
            // properties don't reload the nested editor.
            if (sender == soilLayer && soilLayer.Soil != SoilControl.SelectedObject)
            {
                SoilControl.Assign(soilLayer.Soil);
            }
        }
    }
}
