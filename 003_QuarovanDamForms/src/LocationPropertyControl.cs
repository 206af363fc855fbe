/*
 * Shows the properties of a Location in four docked groups: identification, load, design and
 * calculation. The constructor binds each label and editor pair to a Location property named by
 * string, registers the groups for localization, and sizes two of them to their contents. Setting
 * SelectedObject stores the location and passes it to BindSupport.Assign, so the bindings must
 * already exist when it is set.
 */
using Quarovan.Dam.Data;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using System.Windows.Forms;

namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// Location properties
    /// </summary>
    public partial class LocationPropertyControl : UserControl, IPropertyControl
    {
        /// <summary>
        /// Last accepted Location; null until a Location or a LocationJob is assigned.
        /// </summary>
        private Location location;

        public LocationPropertyControl()
        {
            InitializeComponent();
            Name = "Location";

            // Property names are plain strings, so renaming a Location property is not caught by
            // the compiler. Text and combo editors use BindTextAndValue, while spin editors use
            // BindTextValueAndUnit.
            BindSupport.BindTextAndValue(this, NameLabel, NameValue, typeof (Location), "Name");
            BindSupport.BindTextValueAndUnit(this, XLabel, XEdit, typeof (Location), "XRd");
            BindSupport.BindTextValueAndUnit(this, YLabel, YEdit, typeof (Location), "YRd");

            // Load
            BindSupport.BindTextValueAndUnit(this, TrafficLoadLabel, TrafficLoadEdit, typeof (Location), "TrafficLoad");
            BindSupport.BindTextValueAndUnit(this, TrafficLoadDistributionAngleLabel, TrafficLoadDistributionAngleEdit,
                                             typeof (Location), "TrafficLoadDistributionAngle");

            // Design
            BindSupport.BindTextAndValue(this, DikeEmbankmentMaterialLabel, DikeEmbankmentMaterialEdit, typeof (Location),
                                         "DikeEmbankmentMaterial");

            BindSupport.BindTextAndValue(this, ShoulderEmbankmentMaterialLabel, ShoulderEmbankmentMaterialEdit,
                                         typeof (Location), "ShoulderEmbankmentMaterial");

            BindSupport.BindTextValueAndUnit(this, StabilityShoulderGrowSlopeLabel, StabilityShoulderGrowSlopeEdit,
                                             typeof (Location), "StabilityShoulderGrowSlope");

            BindSupport.BindTextValueAndUnit(this, StabilityShoulderGrowDeltaXLabel, StabilityShoulderGrowDeltaXEdit,
                                             typeof (Location), "StabilityShoulderGrowDeltaX");

            BindSupport.BindTextValueAndUnit(this, StabilitySlopeAdaptionDeltaXLabel, StabilitySlopeAdaptionDeltaXEdit,
                                             typeof (Location), "StabilitySlopeAdaptionDeltaX");

            // Calculation
            BindSupport.BindTextAndValue(this, PLLineCreationMethodLabel, PLLineCreationMethodComboBox, typeof (Location), "PLLineCreationMethod");
            // The zone combo is bound to StabilityZoneType, not to a property named Zone.
            BindSupport.BindTextAndValue(this, ZoneLabel, ZoneEdit, typeof (Location), "StabilityZoneType");
            BindSupport.BindTextValueAndUnit(this, MininumCircleDepthLabel, MinimumCircleDepthEdit, typeof (Location), "MinimalCircleDepth");

            // The four group controls are registered together under the Location type.
            LocalizationSupport.Register(typeof (Location), new Control[] {IdentificationGroupControl, LoadGroupControl, DesignGroupControl, CalculationGroupControl});
            FormsSupport.RepairRightAnchoredControls(this);

            // Only the calculation and design groups are resized here; the identification and load
            // groups keep their designer heights.
            FormsSupport.AdjustSizeToContents(CalculationGroupControl);
            FormsSupport.AdjustSizeToContents(DesignGroupControl);
        }

        public object SelectedObject
        {
            get
            {
                return location;
            }
            set
            {
                // Any other value, including null, leaves the stored location unchanged, and
                // Assign still runs with the previous object.
                if (value is Location)
                {
                    location = value as Location;
                }
                else if (value is LocationJob)
                {
                    location = (value as LocationJob).Location;
                }

                BindSupport.Assign(this, location);
            }
        }

        /// <summary>
        /// Always true, so this control is shown for every selected object.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return true;
            }
        }
    }
}
