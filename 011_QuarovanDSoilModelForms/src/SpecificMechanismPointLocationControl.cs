/*
 * A property panel that shows a SpecificMechanismPointLocation through an X coordinate, a
 * mechanism choice and a read-only 2D soil profile. The constructor binds each label and editor
 * pair to the named property of that type and then translates and lays out the group. Assigning
 * SelectedObject later attaches a concrete instance to those bindings.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quarovan.Geotechnics.IO;
using Quarovan.DSoilModel;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;

namespace Quarovan.DSoilModel.Forms
{
    public partial class SpecificMechanismPointLocationControl : UserControl, IPropertyControl
    {
        /// <summary>
        /// Holds the last accepted instance, which is kept when a value of another type is
        /// assigned.
        /// </summary>
        private SpecificMechanismPointLocation location;

        public SpecificMechanismPointLocationControl()
        {
            InitializeComponent();
            Name = LocalizationManager.GetTranslatedText(this, "SpecificMechanismPointLocation");

            BindSupport.BindTextValueAndUnit(this, XcoordinateLabel, XcoordinateEdit,
                typeof(SpecificMechanismPointLocation), "XCoordinate");
            BindSupport.BindTextAndValue(this, MechanismLabel, MechanismEdit, typeof(SpecificMechanismPointLocation),
                "Mechanism");
            BindSupport.BindTextAndValue(this, SoilProfileLabel, SoilProfileEdit, typeof(SpecificMechanismPointLocation),
                "SoilProfile2D");
            
            LocalizationSupport.RegisterAndTranslate(typeof(DataEventPublisherHelper), new object[]
            {
                IdentificationGroupControl
            });
            FormsSupport.RepairRightAnchoredControls(this);
            FormsSupport.AdjustSizeToContents(IdentificationGroupControl);
        }

        /// <summary>
        /// Get/Set object as data source.
        /// </summary>
        public object SelectedObject
        {
            get { return location; }
            set
            {
                // Null or any other type leaves the previous location unchanged, so the bindings
                // below are reassigned to that older object, or to null if none was ever set.
                if (value is SpecificMechanismPointLocation)
                {
                    location = (SpecificMechanismPointLocation)value;
                }

                //Bind to data source method, updates and refresh localization
                BindSupport.Assign(this, location);
                // The editors sit inside IdentificationGroupControl, so the group is assigned the
                // same object as the control itself.
                BindSupport.Assign(IdentificationGroupControl, location);
            }
        }

        public bool IsVisible { get { return true; } }

        /// <summary>
        /// Forwards to Control.Name, which the constructor fills with translated text.
        /// </summary>
        string IPropertyControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }
    }
}
