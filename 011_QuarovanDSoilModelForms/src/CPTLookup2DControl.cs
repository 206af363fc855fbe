/*
 * Property panel for a 2D CPT lookup: an X offset editor bound to the lookup's Xlocal member sits
 * above a CPTControl that shows the lookup's CPT data. Setting SelectedObject stores the lookup,
 * rebinds the panel to it and passes its CPT data on to the embedded control.
 */
using Quarovan.Geotechnics.ConePenetrationTest;
using System.Windows.Forms;
using DevExpress.Utils;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;

namespace Quarovan.DSoilModel.Forms
{
    public partial class CPTLookup2DControl : UserControl, IPropertyControl
    {
        private ConePenetrationTestLookup2D conePenetrationTestLookup;

        public CPTLookup2DControl()
        {
            InitializeComponent();
            ((IPropertyControl)this).Name = LocalizationManager.GetTranslatedText(this, "CPT Lookup");

            // The binding is set up by type, before any lookup exists; the Assign call in the
            // SelectedObject setter later supplies the instance whose value is shown.
            BindSupport.BindTextValueAndUnit(this, XLabel, XEdit, typeof(ConePenetrationTestLookup2D), "Xlocal");

            // The caption is set in English first, then the group control is registered for
            // translation.
            OffsetGroupControl.Text = "CPT Lookup";
            LocalizationSupport.RegisterAndTranslate(typeof(CPTLookup2DControl), new object[] { OffsetGroupControl });

            FormsSupport.RepairRightAnchoredControls(this);
        }

        public object SelectedObject
        {
            get { return conePenetrationTestLookup; }
            set
            {
                // Null or any other type keeps the current lookup, which is then rebound; before
                // any lookup is assigned, null is bound.
                if (value is ConePenetrationTestLookup2D penetrationTestLookup)
                {
                    conePenetrationTestLookup = penetrationTestLookup;
                }
                BindSupport.Assign(this, conePenetrationTestLookup);
                // While no lookup has been assigned, the embedded control gets null.
                CptControl.SelectedObject = conePenetrationTestLookup?.ConePenetrationTestData;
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
