/*
 * Shows one SoilProfile1D in a property panel. The constructor binds each editor, the check box
 * and the layers grid to a profile property through BindSupport, localizes the group captions and
 * adjusts the layout. SelectedObject then resolves the given object into a SoilProfile1D and hands
 * it to BindSupport.Assign. The soilProfile field is the only state, and ClearControl and
 * IsVisible both work from it.
 */
using System.Windows.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Geotechnics.Forms
{
    public partial class SoilProfile1DControl : UserControl, IPropertyControl
    {
        /// <summary>
        /// The profile currently shown; null when nothing is bound, which IsVisible reports.
        /// </summary>
        private SoilProfile1D soilProfile;

        public SoilProfile1DControl()
        {
            InitializeComponent();

            ((IPropertyControl) this).Name = "SoilProfile";

            // Bindings are registered against the profile type before any profile exists; actual
            // values arrive later through BindSupport.Assign.
            BindSupport.BindTextAndValue(this, NameLabel, NameEdit,
                typeof (SoilProfile1D), "Name");

            BindSupport.BindTextValueAndUnit<SoilProfile1D>(this, ProbabilityLabel, ProbabilityEdit,
                p => p.ProbabilityOfOccurrence);
            BindSupport.BindTextValueAndUnit<SoilProfile1D>(this, XLabel, XEdit,
                p => p.X);
            BindSupport.BindTextValueAndUnit<SoilProfile1D>(this, ZLabel, ZEdit,
                p => p.Y);
            BindSupport.BindTextValueAndUnit<SoilProfile1D>(this, TopLabel, TopEdit,
                p => p.TopLevel);
            BindSupport.BindTextValueAndUnit<SoilProfile1D>(this, BottomLabel, BottomEdit,
                p => p.BottomLevel);
            BindSupport.BindTextValueAndUnit<SoilProfile1D>(this, HeightLabel, HeightEdit,
                p => p.Height);

            BindSupport.Bind<SoilProfile1D>(this, LayersGridControl,
                p => p.Layers);

            BindSupport.Bind<SoilProfile1D>(this, MaintainLayerOrderCheckEdit, p => p.MaintainLayerOrderNonStatic, BindingType.Checked); 
            
            // Each group caption is replaced by its control's name before RegisterAndTranslate
            // receives these controls.
            IdentificationGroupControl.Text = @"IdentificationGroupControl";
            LocationGroupControl.Text = @"LocationGroupControl";
            ProfileGroupControl.Text = @"ProfileGroupControl";
            LayersGroupControl.Text = @"LayersGroupControl";

            LocalizationSupport.RegisterAndTranslate(typeof (SoilProfile1DControl),
                                                     IdentificationGroupControl,
                                                     LocationGroupControl, 
                                                     ProfileGroupControl, 
                                                     LayersGroupControl);
            
            // fix for docing
            FormsSupport.RepairRightAnchoredControls(this);

            // Only the three top-docked groups are shrunk to fit their contents; the layers group
            // is docked to fill and takes the remaining height.
            FormsSupport.AdjustSizeToContents(IdentificationGroupControl);
            FormsSupport.AdjustSizeToContents(LocationGroupControl);
            FormsSupport.AdjustSizeToContents(ProfileGroupControl);
        }

		/// <summary>
		/// Write-only; passes the value straight to the grid's toolbar flag, which the designer
		/// sets to true.
		/// </summary>
		public bool LayersGridControlShowToolbar
        {
            set { LayersGridControl.ShowToolbar = value; }
        }

        /// <summary>
        /// Drops the profile and passes null to Assign, so IsVisible returns false afterwards.
        /// </summary>
        public void ClearControl()
        {
            soilProfile = null;
            BindSupport.Assign(this, soilProfile);
        }

        public object SelectedObject
        {
            get { return soilProfile; }
            // A SoilProfile1D is used as is, and a provider yields its SoilProfile. A
            // StochasticSoilProfile counts only if its Profile is a SoilProfile1D. Any other
            // value, including null, leaves soilProfile unchanged, so the previous profile is
            // assigned again.
            set
            {
                if (value is SoilProfile1D)
                {
                    soilProfile = (SoilProfile1D) value;
                }
                else if (value is ISoilProfileProvider)
                {
                    soilProfile = ((ISoilProfileProvider) value).SoilProfile;
                }
                else if (value is StochasticSoilProfile)
                {
                    var manualSoilProfile = ((StochasticSoilProfile) value).Profile;
                    if (manualSoilProfile is SoilProfile1D)
                    {
                        soilProfile = (SoilProfile1D)manualSoilProfile;
                    }
                    else
                    {
                        // ClearControl sets soilProfile to null and assigns it; the Assign call
                        // below then assigns null a second time.
                        ClearControl();
                    }                   
                }
                BindSupport.Assign(this, soilProfile); 
            }
        }

        /// <summary>
        /// True while a profile is bound; ClearControl, or a stochastic profile whose Profile is
        /// not a SoilProfile1D, makes it false.
        /// </summary>
        public bool IsVisible
        {
            get { return soilProfile != null; }
        }

    }
}
