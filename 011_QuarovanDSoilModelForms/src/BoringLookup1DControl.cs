using Quarovan.Geotechnics;
using Quarovan.Standard;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using System.Windows.Forms;
using Quarovan.Standard.Language;

namespace Quarovan.DSoilModel.Forms
{
    /// <summary>
    /// Control for binding a <see cref="BoringLookup1D"/>
    /// </summary>
    public partial class BoringLookup1DControl : UserControl, IPropertyControl
    {
        private BoringLookup1D boringLookup;

        /// <summary>
        /// Creates a new instance of <see cref="BoringLookup1DControl"/>
        /// </summary>
        public BoringLookup1DControl()
        {
            InitializeComponent();
            ((IPropertyControl)this).Name = LocalizationManager.GetTranslatedText(this, "Boring Lookup");
            FormsSupport.RepairRightAnchoredControls(this);
        }

        /// <summary>
        /// Gets or sets the selected object <seealso cref="BoringLookup1D"/>.
        /// </summary>
        public object SelectedObject
        {
            get { return boringLookup; }
            set
            {
                // Any other value, including null, keeps the previous lookup. Before any lookup is
                // assigned, null is bound here and in the nested control.
                if (value is BoringLookup1D boringLookup1D)
                {
                    boringLookup = boringLookup1D;
                }

                // The lookup is bound before its Boring goes to the nested control. This control
                // binds no editors of its own.
                BindSupport.Assign(this, boringLookup);
                this.BoringControl.SelectedObject = boringLookup?.Boring;
            }
        }

        /// <summary>
        /// Allways true
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return true;
            }
        }

        string IPropertyControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }
    }
}
