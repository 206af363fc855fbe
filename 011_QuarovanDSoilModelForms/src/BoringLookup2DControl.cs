using Quarovan.Geotechnics;
using Quarovan.Standard;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;
using System.Windows.Forms;

namespace Quarovan.DSoilModel.Forms
{
    /// <summary>
    /// Control for binding a <see cref="BoringLookup2D"/>
    /// </summary>
    public partial class BoringLookup2DControl : UserControl, IPropertyControl
    {
        private BoringLookup2D boringLookup;

        /// <summary>
        /// Creates a new instance of <see cref="BoringLookup2DControl"/>
        /// </summary>
        public BoringLookup2DControl()
        {
            InitializeComponent();
            ((IPropertyControl)this).Name = LocalizationManager.GetTranslatedText(this, "Boring Lookup");
            // XEdit edits the lookup's Xlocal value, its horizontal offset.
            BindSupport.BindTextValueAndUnit(this, XLabel, XEdit, typeof(BoringLookup2D), "Xlocal");
            // This overwrites the designer caption before it is registered for translation.
            OffsetGroupControl.Text = "Boring Lookup";
            LocalizationSupport.RegisterAndTranslate(typeof(BoringLookup2DControl), OffsetGroupControl);
            FormsSupport.RepairRightAnchoredControls(this);
        }

        /// <summary>
        /// Gets or sets the selected object <seealso cref="BoringLookup2D"/>.
        /// </summary>
        public object SelectedObject
        {
            get { return boringLookup; }
            set
            {
                // Any other value, including null, keeps the previous lookup. Before any lookup is
                // assigned, null is bound here and in the nested control.
                if (value is BoringLookup2D boringLookup2D)
                {
                    boringLookup = boringLookup2D;
                }

                // Binding the lookup fills the offset edit, and its Boring then goes to the nested
                // BoringControl.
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
