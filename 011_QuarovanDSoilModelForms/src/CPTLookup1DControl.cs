using Quarovan.Geotechnics.ConePenetrationTest;
using System.Windows.Forms;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;

namespace Quarovan.DSoilModel.Forms
{
    public partial class CPTLookup1DControl : UserControl, IPropertyControl
    {
        private ConePenetrationTestLookup1D conePenetrationTestLookup;

        public CPTLookup1DControl()
        {
            InitializeComponent();
            ((IPropertyControl)this).Name = LocalizationManager.GetTranslatedText(this, "CPT Lookup");

            FormsSupport.RepairRightAnchoredControls(this);
        }

        public object SelectedObject
        {
            get { return conePenetrationTestLookup; }
            set
            {
                // Null or any other type keeps the current lookup, which is then rebound to the
                // panel and its CPT data; before any lookup is assigned, null is bound.
                if (value is ConePenetrationTestLookup1D penetrationTestLookup)
                {
                    conePenetrationTestLookup = penetrationTestLookup;
                }
                
                BindSupport.Assign(this, conePenetrationTestLookup);
               
                cptControl.SelectedObject = conePenetrationTestLookup?.ConePenetrationTestData;
            }
        }
        
        public bool IsVisible => true;

        string IPropertyControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }
    }
}
