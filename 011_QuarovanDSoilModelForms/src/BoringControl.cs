/*
 * Shows a Boring for editing. The constructor links each editor and the layer grid to a Boring
 * property by type and property name. Setting SelectedObject then hands the current boring to all
 * those bindings at once. The lookup controls nest this control and pass it their Boring.
 */
using System.Windows.Forms;
using Quarovan.Geotechnics;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;

namespace Quarovan.DSoilModel.Forms
{
    /// <summary>
    /// Control for binding a <see cref="Boring"/>
    /// </summary>
    public partial class BoringControl : UserControl, IPropertyControl
    {
        private Boring boring;

        /// <summary>
        /// Creates a new instance of <see cref="BoringControl"/>
        /// </summary>
        public BoringControl()
        {
            // Must run first, because every binding call below uses the controls it creates.
            InitializeComponent();

            ((IPropertyControl)this).Name = "Boring";

            BindSupport.BindTextValueAndUnit(this, XLabel, XEdit, typeof(Boring), "X");
            // The Z editor and its label show the Boring property Y.
            BindSupport.BindTextValueAndUnit(this, ZLabel, ZEdit, typeof(Boring), "Y");
            BindSupport.BindTextAndValue(this, NameLabel, NameEdit, typeof(Boring), "Name");
            BindSupport.BindTextAndValue(this, DescriptionLabel, DescriptionEdit, typeof(Boring), "Description");
            BindSupport.Bind<Boring>(this, BoringValuesGridControl, p => p.BoringLayers);
            // Runs after the designer code, so it replaces the designer's ShowToolbar setting of
            // true.
            BoringValuesGridControl.ShowToolbar = false;
            // Each caption is set to its field name just before it is registered for translation.
            IdentificationGroupControl.Text = nameof(IdentificationGroupControl);
            LocationGroupControl.Text = nameof(LocationGroupControl);
            BoringValuesGroupControl.Text = nameof(BoringValuesGroupControl);
            LocalizationSupport.RegisterAndTranslate(typeof(BoringControl), IdentificationGroupControl, LocationGroupControl, BoringValuesGroupControl);
            FormsSupport.RepairRightAnchoredControls(this);
        }

        /// <summary>
        /// Gets or sets the selected object <seealso cref="Boring"/>.
        /// </summary>
        public object SelectedObject
        {
            get { return boring; }
            set
            {
                // Any value that is not a Boring, including null, keeps the previous boring. Until
                // a boring is set, null is bound.
                if (value is Boring node)
                {
                    boring = node;
                }

                BindSupport.Assign(this, boring);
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
