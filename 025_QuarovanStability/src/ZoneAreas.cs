/*
 * Holds the zoning inputs of a stability model (per-zone safety values, remolding and
 * schematization factors, dike table and road dimensions, the DOV start values) and announces
 * edits through DataEventPublisher. Each setter raises BeforeChange, stores the value, then raises
 * AfterChange with the property name. The owning StabilityModel is attached afterwards through its
 * property and drives the effective ZonePolicy and the answers of IsVisible and IsEnabled. The
 * constructor subscribes to the static after-change event so that a HasZonePlot change on that
 * model is relayed as a change of this object; Dispose removes that subscription.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Stability
{
    [Impact(Standard.Impact.Zoning)]
    public class ZoneAreas : IVisibleEnabled, IDisposable
    {
        private double dikeTableHeight;
        /// <summary>
        /// Dike table width starts at 3 length units; dikeTableHeight starts at 0.
        /// </summary>
        private double dikeTableWidth = 3;

        /// <summary>
        /// Defaults for the factors and per-zone safety values; 2a and 2b start equal, as do 3a and
        /// 3b, while 1a and 1b differ.
        /// </summary>
        private double remoldingFactor = 0.5;
        private double safetyZone1a = 1.19;
        private double safetyZone1b = 1.11;
        private double safetyZone2a = 1.00;
        private double safetyZone2b = 1.00;
        private double safetyZone3a = 0.9;
        private double safetyZone3b = 0.9;
        private double schematizationFactor = 0.8;
        private double leftSideMinimalRoad = 0.0;
        private double rightSideMinimalRoad = 0.0;
        /// <summary>
        /// Defaults to the right side; Calculationside publishes events only when a different side
        /// is assigned.
        /// </summary>
        private StabilityCalculationSide calculationside = StabilityCalculationSide.RightSide;

        /// <summary>
        /// Not serialized, since the property is XmlIgnore; it must be set before IsDOVCalculation
        /// or ZonePolicy is read, because both getters dereference it.
        /// </summary>
        private StabilityModel stabilityModel;
        private ZoneOvertoppingType standardOvertopping;

        /// <summary>
        /// Stored policy; the ZonePolicy getter can override it, so read the property rather than
        /// this field outside the setter.
        /// </summary>
        private ZonePolicy zonePolicy;
        private double designLevelInfluenceX;
        private double designLevelInfluenceY;
        private double restProfileStartX;

        private double xSafeProfileStart;
        private double xStartDov;
        private double yStartDov;
        /// <summary>
        /// Safety value for the DikesOnPeat layout; IsVisible shows it only under that policy, in
        /// place of the 1a to 3b values.
        /// </summary>
        private double safetyZone1DOV = 1.19;

        public ZoneAreas()
        {
            // Subscribes to a static event; the handler stays attached until Dispose runs, so each
            // instance should be disposed once it is no longer used.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        [FormatAttribute("F3")]
        [UnitAttribute(UnitType.None)]
        [Minimum(0, true)]
        [Maximum(1, true)]
        public double RemoldingFactor
        {
            get { return remoldingFactor; }
            set
            {
                // The 0 to 1 range comes only from the Minimum and Maximum attributes; the setter
                // stores any value and raises both events even when the value is unchanged.
                DataEventPublisher.BeforeChange(this, "RemoldingFactor");
                remoldingFactor = value;
                DataEventPublisher.AfterChange(this, "RemoldingFactor");
            }
        }

        [Maximum(1, true)]
        [FormatAttribute("F3")]
        [Minimum(0, true)]
        [UnitAttribute(UnitType.None)]
        public double SchematizationFactor
        {
            get { return schematizationFactor; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SchematizationFactor");
                schematizationFactor = value;
                DataEventPublisher.AfterChange(this, "SchematizationFactor");
            }
        }

        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        public double DikeTableHeight
        {
            get { return dikeTableHeight; }
            set
            {
                DataEventPublisher.BeforeChange(this, "DikeTableHeight");
                dikeTableHeight = value;
                DataEventPublisher.AfterChange(this, "DikeTableHeight");
            }
        }

        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        public double DikeTableWidth
        {
            get { return dikeTableWidth; }
            set
            {
                DataEventPublisher.BeforeChange(this, "DikeTableWidth");
                dikeTableWidth = value;
                DataEventPublisher.AfterChange(this, "DikeTableWidth");
            }
        }

        /// <summary>
        /// RestProfileStartX and DesignLevelInfluenceX and Y follow the same pattern: a length
        /// formatted to two decimals, with no range declared.
        /// </summary>
        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        public double RestProfileStartX
        {
            get { return restProfileStartX; }
            set
            {
                DataEventPublisher.BeforeChange(this, "RestProfileStartX");
                restProfileStartX = value;
                DataEventPublisher.AfterChange(this, "RestProfileStartX");
            }
        }

        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        public double DesignLevelInfluenceX
        {
            get { return designLevelInfluenceX; }
            set
            {
                DataEventPublisher.BeforeChange(this, "DesignLevelInfluenceX");
                designLevelInfluenceX = value;
                DataEventPublisher.AfterChange(this, "DesignLevelInfluenceX");
            }
        }

        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        public double DesignLevelInfluenceY
        {
            get { return designLevelInfluenceY; }
            set
            {
                DataEventPublisher.BeforeChange(this, "DesignLevelInfluenceY");
                designLevelInfluenceY = value;
                DataEventPublisher.AfterChange(this, "DesignLevelInfluenceY");
            }
        }

        public ZoneOvertoppingType StandardOvertopping
        {
            get { return standardOvertopping; }
            set
            {
                // Unlike most setters here, this one skips both events when the value is
                // unchanged.
                if(standardOvertopping != value)
                {
                    DataEventPublisher.BeforeChange(this, "StandardOvertopping");
                    standardOvertopping = value;
                    DataEventPublisher.AfterChange(this, "StandardOvertopping");
                }
            }
        }

        /// <summary>
        /// The attributes declare a 0.5 to 10 range for every zone safety value; the setters
        /// themselves store any value.
        /// </summary>
        [Maximum(10, true)]
        [FormatAttribute("F3")]
        [Minimum(0.5, true)]
        public double SafetyZone1a
        {
            get { return safetyZone1a; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SafetyZone1a");
                safetyZone1a = value;
                DataEventPublisher.AfterChange(this, "SafetyZone1a");
            }
        }

        [Minimum(0.5, true)]
        [Maximum(10, true)]
        [FormatAttribute("F3")]
        public double SafetyZone1b
        {
            get { return safetyZone1b; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SafetyZone1b");
                safetyZone1b = value;
                DataEventPublisher.AfterChange(this, "SafetyZone1b");
            }
        }

        [FormatAttribute("F3")]
        [Minimum(0.5, true)]
        [Maximum(10, true)]
        public double SafetyZone2a
        {
            get { return safetyZone2a; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SafetyZone2a");
                safetyZone2a = value;
                DataEventPublisher.AfterChange(this, "SafetyZone2a");
            }
        }

        [Maximum(10, true)]
        [FormatAttribute("F3")]
        [Minimum(0.5, true)]
        public double SafetyZone2b
        {
            get { return safetyZone2b; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SafetyZone2b");
                safetyZone2b = value;
                DataEventPublisher.AfterChange(this, "SafetyZone2b");
            }
        }

        [Minimum(0.5, true)]
        [FormatAttribute("F3")]
        [Maximum(10, true)]
        public double SafetyZone3a
        {
            get { return safetyZone3a; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SafetyZone3a");
                safetyZone3a = value;
                DataEventPublisher.AfterChange(this, "SafetyZone3a");
            }
        }

        [FormatAttribute("F3")]
        [Maximum(10, true)]
        [Minimum(0.5, true)]
        public double SafetyZone3b
        {
            get { return safetyZone3b; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SafetyZone3b");
                safetyZone3b = value;
                DataEventPublisher.AfterChange(this, "SafetyZone3b");
            }
        }

        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        public double LeftSideMinimalRoad
        {
            get { return leftSideMinimalRoad; }
            set
            {
                DataEventPublisher.BeforeChange(this, "LeftSideMinimalRoad");
                leftSideMinimalRoad = value;
                DataEventPublisher.AfterChange(this, "LeftSideMinimalRoad");
            }
        }

        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        public double RightSideMinimalRoad
        {
            get { return rightSideMinimalRoad; }
            set
            {
                DataEventPublisher.BeforeChange(this, "RightSideMinimalRoad");
                rightSideMinimalRoad = value;
                DataEventPublisher.AfterChange(this, "RightSideMinimalRoad");
            }
        }

        public StabilityCalculationSide Calculationside
        {
            get { return calculationside; }
            set
            {
                if(calculationside != value)
                {
                    DataEventPublisher.BeforeChange(this, "Calculationside");
                    calculationside = value;
                    DataEventPublisher.AfterChange(this, "Calculationside");
                }
            }
        }

        [XmlIgnore]
        public bool IsDOVCalculation
        {
            // True under the DegreeOfConsolidation model option even when the stored policy is
            // Standard; throws a NullReferenceException if StabilityModel is not set.
            get { return StabilityModel.ModelOption == ModelOptions.DegreeOfConsolidation || ZonePolicy == ZonePolicy.DikesOnPeat; }
            // Writes through ZonePolicy, so the events name ZonePolicy, not IsDOVCalculation;
            // setting false has no visible effect while the model option is DegreeOfConsolidation.
            set { ZonePolicy = (value ? ZonePolicy.DikesOnPeat : ZonePolicy.Standard); }
        }

        public ZonePolicy ZonePolicy
        {
            get
            {
                // The model option overrides the stored field without changing it: under
                // DegreeOfConsolidation this returns DikesOnPeat, and once the option changes the
                // stored value, for example Standard, is returned again.
                if(StabilityModel.ModelOption == ModelOptions.DegreeOfConsolidation)
                {
                    return ZonePolicy.DikesOnPeat;
                }
                return zonePolicy;
            }
            set
            {
                // Always publishes, even for an equal value, and the getter may keep reporting
                // DikesOnPeat after the events.
                DataEventPublisher.BeforeChange(this, "ZonePolicy");
                zonePolicy = value;
                DataEventPublisher.AfterChange(this, "ZonePolicy");
            }
        }

        /// <summary>
        /// The DOV start coordinates and XSafeProfileStart are shown only under DikesOnPeat, as
        /// IsVisible decides.
        /// </summary>
        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        public double XStartDOV
        {
            get { return xStartDov; }
            set
            {
                DataEventPublisher.BeforeChange(this, "XStartDOV");
                xStartDov = value;
                DataEventPublisher.AfterChange(this, "XStartDOV");
            }
        }

        [FormatAttribute("F2")]
        [Unit(UnitType.Length)]
        public double YStartDOV
        {
            get { return yStartDov; }
            set
            {
                DataEventPublisher.BeforeChange(this, "YStartDOV");
                yStartDov = value;
                DataEventPublisher.AfterChange(this, "YStartDOV");
            }
        }

        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        public double XSafeProfileStart
        {
            get { return xSafeProfileStart; }
            set
            {
                DataEventPublisher.BeforeChange(this, "XSafeProfileStart");
                xSafeProfileStart = value;
                DataEventPublisher.AfterChange(this, "XSafeProfileStart");
            }
        }

        [FormatAttribute("F3")]
        [Minimum(0.5, true)]
        [Maximum(10, true)]
        public double SafetyZone1DOV
        {
            get { return safetyZone1DOV; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SafetyZone1DOV");
                safetyZone1DOV = value;
                DataEventPublisher.AfterChange(this, "SafetyZone1DOV");
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public StabilityModel StabilityModel
        {
            get { return stabilityModel; }
            set { stabilityModel = value; }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Detaches the handler added in the constructor; after this, HasZonePlot changes on
            // the model are no longer relayed.
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
        }

        #endregion

        #region IVisibleEnabled Members

        /// <summary>
        /// Only IsDOVCalculation and ZonePolicy can be disabled: they are off with no model
        /// attached, or under DegreeOfConsolidation, where the getter forces DikesOnPeat anyway.
        /// Every other property name is enabled.
        /// </summary>
        public bool IsEnabled(string property)
        {
            switch(property)
            {
                case "IsDOVCalculation":
                case "ZonePolicy":
                    return stabilityModel != null && !(StabilityModel.ModelOption == ModelOptions.DegreeOfConsolidation);
            }

            return true;
        }

        /// <summary>
        /// Nothing is visible without a model or while HasZonePlot is false. With a zone plot,
        /// IsDOVCalculation and ZonePolicy always show, the DOV fields and SafetyZone1DOV show only
        /// under DikesOnPeat, and every other property shows only under Standard, so the two
        /// layouts never appear together.
        /// </summary>
        public bool IsVisible(string property)
        {
            switch(property)
            {
                case "IsDOVCalculation":
                case "ZonePolicy":
                    return stabilityModel != null ? StabilityModel.HasZonePlot : false;
                case "SafetyZone1DOV":
                case "XStartDOV":
                case "YStartDOV":
                case "XSafeProfileStart":
                    return stabilityModel != null && StabilityModel.HasZonePlot ? ZonePolicy == ZonePolicy.DikesOnPeat : false;
                default:
                    return stabilityModel != null && StabilityModel.HasZonePlot ? !(ZonePolicy == ZonePolicy.DikesOnPeat) : false;
            }
        }

        #endregion

        /// <summary>
        /// Relays a HasZonePlot change on the attached model as an after-change of this object
        /// without a property name, because IsVisible depends on HasZonePlot.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // The sender is compared by reference, so events from any other object, other models
            // included, are ignored; the Length check requires at least one published property
            // name before e.Property is compared.
            if(sender == StabilityModel && e.Properties.Length > 0 && e.Property == "HasZonePlot")
            {
                DataEventPublisher.AfterChange(this);
            }
        }
    }
}
