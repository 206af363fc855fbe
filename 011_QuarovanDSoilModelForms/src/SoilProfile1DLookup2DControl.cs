/*
 * Provides a property panel for a SoilProfile1DLookup2D. The constructor builds the layout, binds
 * the X offset editor to the lookup's "Xlocal" property and translates the captions. Setting
 * SelectedObject stores the lookup, passes its 1D soil profile to the embedded profile control and
 * assigns the lookup to the bindings.
 */
using Quarovan.Geotechnics.Soils;
using System.Windows.Forms;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;

namespace Quarovan.DSoilModel.Forms
{
    public partial class SoilProfile1DLookup2DControl : UserControl, IPropertyControl
    {

        private SoilProfile1DLookup2D lookup;

        public SoilProfile1DLookup2DControl()
        {
            
            InitializeComponent();
            ((IPropertyControl)this).Name = LocalizationManager.GetTranslatedText(this, "SoilProfile1DLookup2DControl");
            // Ties the label text, the spin editor's value and its unit to the "Xlocal" property.
            BindSupport.BindTextValueAndUnit(this, XLabel, XEdit, typeof(SoilProfile1DLookup2D), "Xlocal");
            OffsetGroupControl.Text = "SoilProfile1DLookup2DControl";
            LocalizationSupport.RegisterAndTranslate(GetType(), OffsetGroupControl);
            FormsSupport.RepairRightAnchoredControls(this);
        }

        public object SelectedObject
        {
            get { return lookup; }
            set
            {
                // Any value that is not a SoilProfile1DLookup2D becomes null, and that null is
                // what the binding below receives.
                lookup = value as SoilProfile1DLookup2D;

                if (lookup != null)
                {
                    // link soil profile to this control
                    sosSoilProfile1DControl1.SelectedObject = lookup.SoilProfile1D;
                }
                BindSupport.Assign(this, lookup);
            }
        }


      
        public bool IsVisible { get { return true; } }

       
    }
}
