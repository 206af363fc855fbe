using System.Windows.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Geotechnics.Forms
{
    /// <summary>
    /// Control for editing a 2D soil profile (<see cref="SoilProfile2D"/>).
    /// </summary>
    public partial class SoilProfile2DControl : UserControl, IPropertyControl
    {
        private SoilProfile2D? soilProfile;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoilProfile2DControl"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor binds the controls to the profile properties and translates
        /// the UI text.
        /// </remarks>
        public SoilProfile2DControl()
        {
            InitializeComponent();
            ((IPropertyControl) this).Name = "Soil Profile 2D";

            this.BindTextAndValue(NameLabel, NameEdit, typeof(SoilProfile2D), nameof(SoilProfile2D.Name));

            this.Bind<SoilProfile2D>(LocationGroupControl, p => p.Location);
            this.BindTextValueAndUnit<SoilProfile2D>(XStartLabel, XStartEdit, p => p.XBegin);
            this.BindTextValueAndUnit<SoilProfile2D>(YStartLabel, YStartEdit, p => p.YBegin);
            this.BindTextValueAndUnit<SoilProfile2D>(XEndLabel, XEndEdit, p => p.XEnd);
            this.BindTextValueAndUnit<SoilProfile2D>(YEndLabel, YEndEdit, p => p.YEnd);
            this.BindTextValueAndUnit<SoilProfile2D>(LengthLabel, LengthEdit, p => p.Length);

            IdentificationGroupControl.Text = "IdentificationGroupControl";
            LocationGroupControl.Text = "LocationGroupControl";

            LocalizationSupport.RegisterAndTranslate(typeof(SoilProfile2DControl),
                                                     IdentificationGroupControl, LocationGroupControl);

            FormsSupport.RepairRightAnchoredControls(this);
        }

        /// <summary>
        /// Clears the currently bound soil profile.
        /// </summary>
        /// <remarks>
        /// After calling this method the <see cref="SelectedObject"/> property will be <c>null</c>.
        /// </remarks>
        public void ClearControl()
        {
            soilProfile = null;
            // Assigning null detaches the editors from the old profile; IsVisible then reports
            // false.
            this.Assign(soilProfile);
        }

        /// <summary>
        /// Gets or sets the selected model object.
        /// </summary>
        /// <remarks>
        /// Only a <see cref="SoilProfile2D"/> replaces the bound profile; the current profile
        /// is (re)assigned to the control in all cases.
        /// </remarks>
        public object? SelectedObject
        {
            get { return soilProfile; }
            set
            {
                // Only a SoilProfile2D replaces the bound profile; null or any other type keeps
                // the current one, so clearing must go through ClearControl.
                if(value is SoilProfile2D edited)
                    soilProfile = edited;
                
                // Runs even when the value was ignored, so the editors are refreshed from the
                // profile already held.
                this.Assign(soilProfile);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the control contains a valid bound profile and should be visible.
        /// </summary>
        public bool IsVisible => soilProfile != null;

        /// <summary>
        /// Forwards to Control.Name, so the interface and the control share one name.
        /// </summary>
        string IPropertyControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <inheritdoc cref="M:System.Windows.Forms.UserControl.Dispose(Boolean)" />
        protected override void Dispose(bool disposing)
        {
            // components stays null when the designer adds no components.
            if (disposing && (components is { }))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
