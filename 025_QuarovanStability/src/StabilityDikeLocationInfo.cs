/*
 * Holds the inner-stability input, options and results for one dike location and keeps a
 * StabilityModel in step with them. The constructor builds a default model (Spencer, genetic plus
 * Levenberg-Marquardt search, a 13.3 traffic load) and attaches this object's soil surface
 * profile, piezometric heads and one uniform load to it; the settings constructor then overrides
 * slip-plane and slice limits through ApplySettings. Most setters wrap a change between
 * DataEventPublisher BeforeChange and AfterChange so listeners see each edit. Two handlers on the
 * static publisher react to changes elsewhere. Dike location or head changes copy water level and
 * pl-line options into the model's Location. Moves of the water-side heel or traffic-load points,
 * or of the load's X range, keep the load span and those points matched. Dispose detaches the
 * handlers and disposes the model and scenario manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.WaternetCreator;

using Quarovan.Mathematics;
using Quarovan.Probabilistic;

using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

using Quarovan.AssessmentMechanism;
using Quarovan.DeltaModel;
using MechanismAttribute = Quarovan.Geotechnics.Mechanisms.MechanismAttribute;

namespace Quarovan.Stability
{
    [XmlOldName(new[] {"Quarovan.Stability.RingtoetsStabilityDikeLocationInfo"})]
    [MechanismAttribute(new[] {Mechanism.StabilityInner})]
    public class StabilityDikeLocationInfo : DikeLocationInfo
    {
        // Owns the scenarios of this location; Scenarios and CurrentScenario delegate to it,
        // OnAfterChange compares event senders against it by reference, and Dispose releases it.
        private readonly StabilityScenarioManager scenarioManager;

        // The one traffic load this object tracks. Its Magnitude is TrafficLoad, its X range is
        // derived from characteristic points by UpdateTrafficLoad, and OnAfterChange recognises
        // its events by reference. UpdateStabilityModel therefore reinserts this same instance
        // into any new model rather than adopting the model's own load.
        private readonly UniformLoad uniformLoad;

        // These option fields are local copies; they reach the model's Location only when
        // UpdateLocation runs. The defaults for the pl-line method and the uplift flag match the
        // values the constructor writes straight into Location.
        private PlLineCreationMethod plLineCreationMethod = PlLineCreationMethod.UsePlLine24;
        private PhreaticAdaptionType nwoPhreaticAdaption;
        private bool adjustPl3And4ForUplift = true;
        // NaN marks that no factor has been set yet; StabilityAcceptableResult returns an empty
        // string while the corrected factor is NaN.
        private double safetyFactor = Double.NaN;
        private double safetyFactorCorrected = Double.NaN;
        // The constructor hands this same instance to the model's Location, and OnAfterChange
        // compares senders against it, so edits inside it count as a head change.
        private PiezometricHeads piezometricHeads = new PiezometricHeads();

        // True only while the CurrentScenario setter assigns the manager's active scenario. The
        // setter publishes its own AfterChange, so the handler checks this flag to avoid
        // publishing a second one for the same change.
        private bool settingCurrentScenario;

        private double slopeDampingPiezometricHeightPolderSide;

        private StabilityModel stabilityModel;
        private StabilitySettings settings = new StabilitySettings();
        // Re-entrancy guard for the traffic-load sync. UpdateTrafficLoad changes XStart/XEnd,
        // whose events lead to UpdateCharacteristicPointsTrafficLoad, and that moves point X
        // values whose events lead back to UpdateTrafficLoad. While the flag is set, both methods
        // return at once and the cycle stops.
        private bool updatingTrafficLoadData;
        private bool useWaterLevelPolder;

        public StabilityDikeLocationInfo()
        {
            // Cleared first so StabilityMethod reads the model's ModelOption until a combined
            // method is chosen.
            IsCombinedModel = false;
            stabilityModel = new StabilityModel
            {
                CalculationModel = CalculationModel.RTO,
                PreciseGA = false,
                ModelOption = ModelOptions.Spencer,
                SearchAlgorithm = SearchAlgorithm.GeneticAndLevenbergMarquardt,
                MoveGrid = false,
                GridOrientation = GridOrientation.Inwards,
                AutoGenerateGeneticSpencer = true,
            };
            stabilityModel.SlipPlaneConstraints.SlipPlaneMinDepth = 2.0;
            // The model's own profile is disposed before the shared SoilSurfaceProfile replaces
            // it, so the model and this object work on one profile object.
            stabilityModel.SoilProfile.Dispose();
            stabilityModel.SoilProfile = SoilSurfaceProfile;
            stabilityModel.Location.PenetrationLength = 0.0;
            // The model gets the same heads object this object exposes, so edits made through
            // PiezometricHeads are seen by the model without a copy step.
            stabilityModel.Location.PiezometricHeads = piezometricHeads;
            stabilityModel.Location.WaternetCreationMode = WaternetCreationMode.CreateNew;
            stabilityModel.Location.AdjustPl3And4ForUplift = true;
            stabilityModel.Location.PlLineCreationMethod = PlLineCreationMethod.UsePlLine24;
            stabilityModel.SlipCircle.Auto = true;
            stabilityModel.LevenbergMarquardtOptions.DriftGrant = 0.005;
            // Default traffic load magnitude; TrafficLoad reports it in kN/m2, so a new location
            // starts with 13.3 kN/m2 and zero width until UpdateTrafficLoad sets its X range.
            uniformLoad = new UniformLoad {Magnitude = 13.3};
            stabilityModel.UniformLoads.Add(uniformLoad);
            stabilityModel.SlipPlanes.Add(new SlipPlane());
            stabilityModel.GeneticAlgorithmOptions = new GeneticAlgorithmOptions
            {
                EliteCount = 2,
                CrossOverScatterFraction = 0.0,
                CrossOverSinglePointFraction = 0.4,
                MutationRate = 0.1,
                MutationJumpFraction = 0.05,
                MutationCreepFraction = 0.85,
                MutationCreepReduction = 0.05
            };
            stabilityModel.MultiplicationFactorsCPhiForUpliftList.Add(new MultiplicationFactorOnCPhiForUplift
            {
                UpliftFactor = 0.0,
                MultiplicationFactor = 0.0
            });

            // The manager receives this object as its owner. Dispose releases it.
            scenarioManager = new StabilityScenarioManager(this);

            // The publisher is static, so it keeps these handlers and therefore this object
            // registered until Dispose unsubscribes them.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
        }

        // Runs the default constructor first, so the default model exists before DikeLocation is
        // assigned. That assignment goes through the overridden setter, which calls
        // UpdateLocation. With null settings the default StabilitySettings object stays in place
        // and ApplySettings is not run. The model then keeps the constructor's values, such as the
        // 2.0 minimum slip-plane depth.
        public StabilityDikeLocationInfo(DikeLocation dikeLocation, StabilitySettings settings) : this()
        {
            DikeLocation = dikeLocation;

            // update the surfaceline
            SurfaceLine = dikeLocation.SurfaceLine;

            // apply stability settings
            if (settings != null)
            {
                this.settings = settings;
                ApplySettings();
            }
        }

        [ValidateAttribute]
        [Browsable(false)]
        public virtual PiezometricHeads PiezometricHeads
        {
            get
            {
                return piezometricHeads;
            }
            set
            {
                // Null is ignored, so this property never becomes null. The model's Location is
                // pointed at the new object as well, so the model keeps working on the heads this
                // object exposes.
                if (value != null)
                {
                    this.SetAndNotify(out piezometricHeads, value, dli => dli.PiezometricHeads, true);
                    stabilityModel.Location.PiezometricHeads = value;
                }
            }
        }

        [ValidateAttribute]
        [Browsable(false)]
        public Location Location
        {
            get
            {
                // Read through the current model, so replacing StabilityModel changes which
                // Location instance is returned.
                return stabilityModel.Location;
            }
        }

        public PlLineCreationMethod PLLineCreationMethod
        {
            get
            {
                return plLineCreationMethod;
            }
            // Stores and publishes only. The model's Location gets the value on the next
            // UpdateLocation run, which this setter does not start. The NWOPhreaticAdaption,
            // AdjustPl3And4ForUplift and SlopeDampingPiezometricHeightPolderSide setters below
            // follow the same pattern.
            set
            {
                DataEventPublisher.BeforeChange(this, "PLLineCreationMethod");
                plLineCreationMethod = value;
                DataEventPublisher.AfterChange(this, "PLLineCreationMethod");
            }
        }

        public PhreaticAdaptionType NWOPhreaticAdaption
        {
            get
            {
                return nwoPhreaticAdaption;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "NWOPhreaticAdaption");
                nwoPhreaticAdaption = value;
                DataEventPublisher.AfterChange(this, "NWOPhreaticAdaption");
            }
        }

        public bool AdjustPl3And4ForUplift
        {
            get
            {
                return adjustPl3And4ForUplift;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "AdjustPl3And4ForUplift");
                adjustPl3And4ForUplift = value;
                DataEventPublisher.AfterChange(this, "AdjustPl3And4ForUplift");
            }
        }

        public bool UseWaterLevelPolder
        {
            get
            {
                return useWaterLevelPolder;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "UseWaterLevelPolder");
                useWaterLevelPolder = value;
                DataEventPublisher.AfterChange(this, "UseWaterLevelPolder");
            }
        }

        [Label("Damping Polderside")]
        [Unit(UnitType.None)]
        [Format("F3")]
        public double SlopeDampingPiezometricHeightPolderSide
        {
            get
            {
                return slopeDampingPiezometricHeightPolderSide;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SlopeDampingPiezometricHeightPolderSide");
                slopeDampingPiezometricHeightPolderSide = value;
                DataEventPublisher.AfterChange(this, "SlopeDampingPiezometricHeightPolderSide");
            }
        }

        public GeneticAlgorithmOptions GeneticAlgorithmOptions
        {
            get
            {
                return stabilityModel.GeneticAlgorithmOptions;
            }
            // This setter and the ones that follow write straight into the current model, so the
            // value is lost if the model is later replaced.
            set
            {
                DataEventPublisher.BeforeChange(this, "GeneticAlgorithmOptions");
                stabilityModel.GeneticAlgorithmOptions = value;
                DataEventPublisher.AfterChange(this, "GeneticAlgorithmOptions");
            }
        }

        public bool PreciseGeneticAlgorithm
        {
            get
            {
                return stabilityModel.PreciseGA;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "PreciseGeneticAlgorithm");
                stabilityModel.PreciseGA = value;
                DataEventPublisher.AfterChange(this, "PreciseGeneticAlgorithm");
            }
        }

        public bool MoveGrid
        {
            get
            {
                return stabilityModel.MoveGrid;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "MoveGrid");
                stabilityModel.MoveGrid = value;
                DataEventPublisher.AfterChange(this, "MoveGrid");
            }
        }

        [Format("F1")]
        [Unit(UnitType.Kn_m2)]
        [Label("Traffic Load")]
        public double TrafficLoad
        {
            get
            {
                return uniformLoad.Magnitude;
            }
            // Changes only the magnitude of the shared load; its XStart/XEnd stay as
            // UpdateTrafficLoad set them.
            set
            {
                DataEventPublisher.BeforeChange(this, "TrafficLoad");
                uniformLoad.Magnitude = value;
                DataEventPublisher.AfterChange(this, "TrafficLoad");
            }
        }

        public GridOrientation GridOrientation
        {
            get
            {
                return stabilityModel.GridOrientation;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "GridOrientation");
                stabilityModel.GridOrientation = value;
                DataEventPublisher.AfterChange(this, "GridOrientation");
            }
        }

        [Format("F2")]
        [Unit(UnitType.Meter)]
        public double MinimumCircleDepth
        {
            get
            {
                return stabilityModel.SlipPlaneConstraints.SlipPlaneMinDepth;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "MinimumCircleDepth");
                stabilityModel.SlipPlaneConstraints.SlipPlaneMinDepth = value;
                DataEventPublisher.AfterChange(this, "MinimumCircleDepth");
            }
        }

        public double ToleratedError
        {
            get
            {
                return stabilityModel.LevenbergMarquardtOptions.DriftGrant;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "ToleratedError");
                stabilityModel.LevenbergMarquardtOptions.DriftGrant = value;
                DataEventPublisher.AfterChange(this, "ToleratedError");
            }
        }

        [Browsable(false)]
        [ValidateAttribute]
        public StabilityModel StabilityModel
        {
            get { return stabilityModel; }
            // Swaps the reference only. UpdateStabilityModel is the path that also disposes the
            // old model and reattaches the soil profile and the traffic load.
            set
            {
                DataEventPublisher.BeforeChange(this, sdli => sdli.StabilityModel);
                stabilityModel = value;
                DataEventPublisher.AfterChange(this, sdli => sdli.StabilityModel);
            }
        }

        // Replaces and disposes the previous model. The current soil profile is then attached to
        // the new one, and the 2D profile wins when both exist because it is assigned last. The
        // piezometric heads are not reattached here. The kept traffic load replaces the new
        // model's first load.
        public void UpdateStabilityModel(StabilityModel aStabilityModel)
        {
            DataEventPublisher.BeforeChange(this, sdli => sdli.StabilityModel);

            if (stabilityModel != null)
            {
                stabilityModel.Dispose();
            }
            stabilityModel = aStabilityModel;
            if (SoilSurfaceProfile != null)
            {
                stabilityModel.SoilProfile = SoilSurfaceProfile;
            }
            if (SoilSurfaceProfile2D != null)
            {
                stabilityModel.SoilProfile = SoilSurfaceProfile2D;
            }
            // A new model that already holds this load is left as it is. Otherwise the first
            // load's magnitude is copied onto the tracked load before that load takes its slot.
            // For example, a new model whose first load is 10.0 makes TrafficLoad read 10.0. A
            // model with no loads gets the tracked load added with its current magnitude.
            if (!stabilityModel.UniformLoads.Contains(uniformLoad))
            {
                if (stabilityModel.UniformLoads.Any())
                {
                    uniformLoad.Magnitude = stabilityModel.UniformLoads[0].Magnitude;
                    stabilityModel.UniformLoads[0] = uniformLoad;
                }
                else
                {
                    stabilityModel.UniformLoads.Add(uniformLoad);
                }
            }
            // Recomputes the load's X range from the new model's SurfaceLine2.
            UpdateTrafficLoad();

            DataEventPublisher.AfterChange(this, sdli => sdli.StabilityModel);
        }

        [Format("F2")]
        [Unit(UnitType.None)]
        [ReadOnly(true)]
        public double SafetyFactor
        {
            get
            {
                return safetyFactor;
            }
            // Plain storage with no change events.
            set
            {
                safetyFactor = value;
            }
        }

        [Format("F2")]
        [ReadOnly(true)]
        public double SafetyFactorCorrected
        {
            get
            {
                return safetyFactorCorrected;
            }
            set
            {
                safetyFactorCorrected = value;
            }
        }

        [ReadOnly(true)]
        public bool StabilityAcceptable { get; set; }

        [XmlIgnore]
        [ReadOnly(true)]
        public string StabilityAcceptableResult
        {
            get
            {
                // No corrected factor yet gives an empty string whatever StabilityAcceptable
                // holds. Otherwise the flag picks the translated text, so a computed factor with
                // the flag false reads as not approved.
                if (Double.IsNaN(SafetyFactorCorrected))
                {
                    return String.Empty;
                }
                if (!StabilityAcceptable)
                {
                    return LocalizationManager.GetTranslatedText(this, "NotApproved");
                }
                return LocalizationManager.GetTranslatedText(this, "Approved");
            }
        }

        [Browsable(false)]
        public SlidingCurve SlidingCurve
        {
            // Null after InitializeForCalculation until a curve is assigned to the model.
            get { return StabilityModel.MinimumSafetyCurve; }
        }

        [Browsable(false)]
        public Waternet Waternet
        {
            get { return StabilityModel.GeotechnicsData.CurrentWaternet; }
        }

        /// <summary>
        /// Whether we should create a new waternet in macro stability calculations.
        /// If false, the waternet provided by <see cref="Waternet"/> is used.
        /// </summary>
        public bool UseCustomWaternet
        {
            get
            {
                // The flag is not stored on its own; it is read from and written to the model
                // Location's creation mode, with false mapping to UsePrestresses. It therefore
                // follows the model when the model is replaced. IsEnabled allows editing only when
                // Waternet is not null.
                return Location.WaternetCreationMode == WaternetCreationMode.CreateNew;
            }
            set
            {
                Location.WaternetCreationMode = value ? WaternetCreationMode.CreateNew : WaternetCreationMode.UsePrestresses;
            }
        }

        public StabilitySettings Settings
        {
            get { return settings; }
            // Assigning settings here does not change the model; ApplySettings has to be called
            // afterwards.
            set { settings = value; }
        }

        [XmlIgnore]
        public StabilityMethod StabilityMethod
        {
            // The combined flag wins over the model option. SpencerUpliftVan is stored as
            // ModelOption Spencer plus IsCombinedModel true, so the getter returns it only through
            // the flag. A model option outside the three listed throws NotSupportedException.
            get
            {
                if (IsCombinedModel)
                {
                    return StabilityMethod.SpencerUpliftVan;
                }

                switch (stabilityModel.ModelOption)
                {
                    case ModelOptions.BishopFellenius:
                        return StabilityMethod.Bishop;
                    case ModelOptions.Spencer:
                        return StabilityMethod.Spencer;
                    case ModelOptions.UpliftVan:
                        return StabilityMethod.UpliftVan;
                    default:
                        throw new NotSupportedException(stabilityModel.ModelOption.ToString());
                }
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "StabilityMethod");

                switch (value)
                {
                    case StabilityMethod.Bishop:
                        StabilityModel.ModelOption = ModelOptions.BishopFellenius;
                        break;
                    case StabilityMethod.Spencer:
                        StabilityModel.ModelOption = ModelOptions.Spencer;
                        break;
                    case StabilityMethod.UpliftVan:
                        StabilityModel.ModelOption = ModelOptions.UpliftVan;
                        break;
                    case StabilityMethod.SpencerUpliftVan:
                        StabilityModel.ModelOption = ModelOptions.Spencer;
                        break;
                    default:
                        throw new NotSupportedException(value.ToString());
                }

                // The flag is set after the model option so both describe the chosen method before
                // AfterChange is published. Choosing Spencer therefore clears a previously
                // combined state.
                IsCombinedModel = value == StabilityMethod.SpencerUpliftVan;

                DataEventPublisher.AfterChange(this, "StabilityMethod");
            }
        }

        /// <summary>
        /// Gets or sets whether the Spencer and Uplift-Van methods are combined.
        /// </summary>
        [XmlOmit(false)]
        public bool IsCombinedModel { get; set; }

        // Writes the model option directly without events and without touching IsCombinedModel.
        // IsVisible shows it only for the combined model, and IsEnabled always reports it as
        // read-only.
        [XmlIgnore]
        public ModelOptions ModelOption
        {
            get { return StabilityModel.ModelOption; }
            set { StabilityModel.ModelOption = value; }
        }

        [XmlIgnore]
        public SlipPlanePosition SlipPlanePosition
        {
            get { return StabilityModel.SlipPlanePosition; }
            set { StabilityModel.SlipPlanePosition = value; }
        }

        public override DikeLocation DikeLocation
        {
            get
            {
                return base.DikeLocation;
            }
            set
            {
                base.DikeLocation = value;
                // Copies the new location's assessment level and the pl-line options into the
                // model's Location.
                UpdateLocation();
            }
        }

        public override Soil DefaultDikeEmbankmentMaterial
        {
            get
            {
                return base.DefaultDikeEmbankmentMaterial;
            }
            set
            {
                // The reference is compared before SetAndNotify, because afterwards the field
                // already equals value. Scenarios are updated only for a different material
                // object, not when the same instance is assigned again.
                bool needsUpdate = !ReferenceEquals(defaultDikeEmbankmentMaterial, value);
                this.SetAndNotify(out defaultDikeEmbankmentMaterial, value, x => x.DefaultDikeEmbankmentMaterial, true);

                if (needsUpdate)
                {
                    scenarioManager.UpdateDikeEmbankmentMaterial(value);
                }
            }
        }

        public override SoilProfile1D SoilProfile
        {
            get
            {
                return base.SoilProfile;
            }
            set
            {
                // The model receives the surface profile rather than the assigned 1D profile.
                // Setting null leaves the model's profile unchanged. Whichever of the four profile
                // setters runs last decides the model's profile.
                base.SoilProfile = value;
                if (value != null && StabilityModel != null)
                {
                    StabilityModel.SoilProfile = SoilSurfaceProfile;
                }
            }
        }

        public override SoilSurfaceProfile SoilSurfaceProfile
        {
            get
            {
                return base.SoilSurfaceProfile;
            }
            protected set
            {
                this.SetAndNotify(out soilSurfaceProfile, value, sdli => sdli.SoilSurfaceProfile, true);


                // The model is updated only for a non-null profile and only once a model exists.
                if (value != null && StabilityModel != null)
                {
                    StabilityModel.SoilProfile = SoilSurfaceProfile;
                }
            }
        }

        public override SoilProfile2D SoilProfile2D
        {
            get
            {
                return base.SoilProfile2D;
            }
            set
            {
                base.SoilProfile2D = value;
                if (value != null && StabilityModel != null)
                {
                    // The 2D variant points the model at SoilSurfaceProfile2D, replacing any 1D
                    // surface profile it held.
                    StabilityModel.SoilProfile = SoilSurfaceProfile2D;
                }
            }
        }

        public override SoilSurfaceProfile2D SoilSurfaceProfile2D
        {
            get
            {
                return base.SoilSurfaceProfile2D;
            }
            protected set
            {
                this.SetAndNotify(out soilSurfaceProfile2D, value, sdli => sdli.SoilSurfaceProfile2D, true);

                if (value != null && StabilityModel != null)
                {
                    StabilityModel.SoilProfile = SoilSurfaceProfile2D;
                }
            }
        }

        public override SurfaceLine2 SchematizedSurfaceLine
        {
            get
            {
                return base.SchematizedSurfaceLine;
            }
            set
            {
                base.SchematizedSurfaceLine = value;
                // The model's SurfaceLine2 follows first, because UpdateTrafficLoad reads the
                // characteristic points from it.
                stabilityModel.SurfaceLine2 = value;

                UpdateTrafficLoad();
            }
        }

        public override IList<AssessmentScenario> Scenarios
        {
            get
            {
                // Creates a first scenario on demand, so callers normally never see an empty list.
                // This is skipped while event publishing is stopped. The manager's live list is
                // returned.
                if (!DataEventPublisher.IsDataEventPublishStopped && scenarioManager.Scenarios.Count == 0)
                {
                    // Make sure we have at least one scenario, but only when we're not in attach/detach operations.
                    InitializeScenarios();
                }
                return scenarioManager.Scenarios;
            }
        }

        public override AssessmentScenario CurrentScenario
        {
            get
            {
                // Evaluating Scenarios.Count goes through the Scenarios getter, which may itself
                // call InitializeScenarios before the count is checked.
                if (scenarioManager.ActiveScenario == null && !DataEventPublisher.IsDataEventPublishStopped && Scenarios.Count == 0)
                {
                    // Make sure we have at least one scenario, but only when we're not in attach/detach operations.
                    InitializeScenarios();
                }
                return scenarioManager.ActiveScenario;
            }
            set
            {
                // Assigning the scenario that is already active publishes nothing.
                if (scenarioManager.ActiveScenario != value)
                {
                    DataEventPublisher.BeforeChange(this, dli => dli.CurrentScenario);
                    settingCurrentScenario = true;
                    scenarioManager.ActiveScenario = value;
                    settingCurrentScenario = false;
                    DataEventPublisher.AfterChange(this, dli => dli.CurrentScenario);
                }
            }
        }

        /// <summary>
        /// Applies the stability settings to the stability model
        /// </summary>
        public void ApplySettings()
        {
            // Copies the settings onto the current model. It overrides the constructor's 2.0
            // minimum slip-plane depth with MinimalPlaneDepth. Neither the Settings setter nor
            // UpdateStabilityModel calls this, so a replaced model keeps its own values until it
            // is run again.
            StabilityModel.SlipPlaneConstraints.CreateZones = Settings.CreateZones;
            StabilityModel.MaximumSliceWidth = Settings.MaximumSlideWidth;
            StabilityModel.SlipPlaneConstraints.SlipPlaneMinDepth = Settings.MinimalPlaneDepth;
            StabilityModel.SlipPlaneConstraints.SlipPlaneMinLength = Settings.MinimalCircleLength;
            StabilityModel.MaxAllowedAngleBetweenSlices = Settings.MaxAllowedAngleBetweenSlices;
            StabilityModel.RequiredForcePointsInSlices = Settings.RequiredForcePointsInSlices;
            StabilityModel.PreconsolidationStressModelFactor = Settings.PreconsolidationStressFactor;
            StabilityModel.ModelUncertaintyParameterStochast.Assign(Settings.ModelUncertaintyParameterStochast);
        }

        [ValidateAttribute]
        public IValidationResult[] ValidateScenarios()
        {
            // Scenario probability results come first, followed by the manager's general
            // validation results, in one array.
            return scenarioManager.ValidateScenarioProbabilities().Concat(scenarioManager.Validate()).ToArray();
        }

        [ValidateAttribute]
        public IValidationResult[] ValidateWaternetCreationPossible()
        {
            var warnings = new List<IValidationResult>();

            // When an existing waternet is used (UseCustomWaternet false), there is nothing to
            // check and the result is empty.
            if (stabilityModel.Location.WaternetCreationMode != WaternetCreationMode.CreateNew)
            {
                return warnings.ToArray();
            }

            // A missing surface line is the only check that returns early. The remaining checks
            // add to one list, so several errors can be reported together.
            if (DikeLocation == null || DikeLocation.SchematizedSurfaceLine == null)
            {
                warnings.Add(new ValidationResult(ValidationResultType.Error, "Er ontbreekt een oppervlakte lijn."));
                return warnings.ToArray();
            }

            var line = DikeLocation.SchematizedSurfaceLine;

            if (!line.CharacteristicPoints.Any())
            {
                warnings.Add(new ValidationResult(ValidationResultType.Error, "Het glijvlak kan niet worden gemaakt omdat de karakteristieke punten ontbreken."));
            }

            // Reads StabilityModel.SoilProfile without a null check, so a model profile has to be
            // present whenever this validation runs in create-new mode.
            if (!StabilityModel.SoilProfile.Surfaces.Any())
            {
                warnings.Add(new ValidationResult(ValidationResultType.Error, "Het glijvlak kan niet worden gemaakt omdat grondlagen ontbreken."));
            }

            if (StabilityModel.SoilProfile.Surfaces.Any(p => p.Soil == null))
            {
                warnings.Add(new ValidationResult(ValidationResultType.Error, "Het glijvlak kan niet worden gemaakt omdat sommige grondlagen geen grond-definitie bevatten."));
            }

            // The level check is skipped when there are no characteristic points or no dike-side
            // ditch point, because then the ditch point cannot be looked up.
            if (line.CharacteristicPoints.Any() && line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide) != null &&
                DikeLocation.AssessmentLevel > line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide).Z)
            {
                // The error fires only when the assessment level is strictly above the ditch
                // point. For example, a level of 2.50 with a ditch point Z of 1.00 reports both
                // values with two decimals; equal heights pass.
                var err = String.Format("Het freatisch water niveau moet ten minste éénmaal met de dijk snijden (freatische lijn hoger ({0:F2} m) dan profiellijn ({1:F2}))",
                                        DikeLocation.AssessmentLevel,
                                        line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide).Z);
                warnings.Add(new ValidationResult(ValidationResultType.Error, err));
            }

            return warnings.ToArray();
        }

        /// <summary>
        /// Reverts the soil surface profile definition back to the original surface line definition.
        /// </summary>
        public override void RevertSurfaceLine()
        {
            base.RevertSurfaceLine();

            // The reverted line can place the water-side heel and traffic-load points elsewhere,
            // so the load span is recomputed.
            UpdateTrafficLoad();
        }

        /// <summary>
        /// prepare for initializing for calculation
        /// </summary>
        public override void InitializeForCalculation()
        {
            // Restricts the run to the minimum safety curve before the calculation starts.
            StabilityModel.OnlyMinimumSafetyCurve = true;
            // In case no curves were calculated, set to null (e.g. cannot create waternet).
            StabilityModel.MinimumSafetyCurve = null;
        }

        /// <summary>
        /// Finalize from calculation
        /// </summary>
        public override void FinalizeFromCalculation()
        {
            StabilityModel.OnlyMinimumSafetyCurve = true;
        }

        public override void InitializeScenarios()
        {
            // Delegates to the manager; the Scenarios and CurrentScenario getters call this on
            // demand when the list is empty.
            scenarioManager.InitializeScenarios();
        }

        public override List<Stochast> GetStochasts()
        {
            var stochasts = new List<Stochast>();

            // With no model or profile the list is empty, and even the settings' uncertainty
            // stochast is left out.
            if (StabilityModel != null && StabilityModel.SoilProfile != null)
            {
                // Distinct means a soil used by several layers contributes its stochasts once;
                // layers without a soil are skipped below.
                var soils = StabilityModel.SoilProfile.Surfaces.Select(p => p.Soil).Distinct();

                foreach (var soil in soils)
                {
                    if (soil != null)
                    {
                        stochasts.AddRange(soil.GetStochasts());
                    }
                }

                // Requires the model's profile to be a SoilProfile, because the cast throws
                // otherwise. Null stress entries are skipped.
                var stresses = ((SoilProfile) StabilityModel.SoilProfile).PreconsolidationStresses;

                foreach (var stress in stresses)
                {
                    if (stress != null)
                    {
                        stochasts.Add(stress.StressStochast);
                    }
                }

                stochasts.Add(Settings.ModelUncertaintyParameterStochast);
            }

            return stochasts;
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "ModelOption":
                    return IsCombinedModel;
                case "SlipPlanePosition":
                    // In the combined model the slip-plane position is shown only once a sliding
                    // curve exists. For example, a combined method with no calculation result
                    // hides it.
                    return StabilityModel.ModelOption == ModelOptions.Spencer && (IsCombinedModel ? SlidingCurve != null : true);
                case "ToleratedError":
                    // Each search-option property is visible only for its own single algorithm.
                    // The default GeneticAndLevenbergMarquardt therefore shows none of
                    // ToleratedError, MoveGrid or GeneticAlgorithmOptions.
                    return stabilityModel.SearchAlgorithm == SearchAlgorithm.LevenbergMarquardt;
                case "MoveGrid":
                    return stabilityModel.SearchAlgorithm == SearchAlgorithm.Grid;
                case "GeneticAlgorithmOptions":
                    return stabilityModel.SearchAlgorithm == SearchAlgorithm.Genetic;
                default:
                    return base.IsVisible(property);
            }
        }

        public override bool IsEnabled(string property)
        {
            switch (property)
            {
                case "ModelOption":
                    return false;
                case "SlipPlanePosition":
                    return !IsCombinedModel;
                case "RequiredMacrostabilitySafetyFactor":
                    return true;
                case "UseCustomWaternet":
                    return Waternet != null;
                case "TrafficLoad":
                    // Enabled only when the dike location's schematized line defines both the
                    // water-side heel and the traffic-load point that UpdateTrafficLoad spans.
                    return IsTrafficLoadEnabled();
            }
            return base.IsEnabled(property);
        }

        public override void Dispose()
        {
            // Unsubscribing first keeps the static publisher from calling the handlers on a
            // disposed model.
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;

            if (stabilityModel != null)
            {
                stabilityModel.Dispose();
            }
            scenarioManager.Dispose();
            base.Dispose();
        }

        public override ICollection GetDomain(string property)
        {
            // ModelOption offers the three methods a model can hold directly; every other property
            // falls back to the base domain.
            if (property == StaticReflection.GetMemberName<StabilityDikeLocationInfo>(this, sdli => sdli.ModelOption))
            {
                return new List<ModelOptions>
                {
                    ModelOptions.BishopFellenius,
                    ModelOptions.UpliftVan,
                    ModelOptions.Spencer
                };
            }
            return base.GetDomain(property);
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Changes to the preconsolidation stress list of the model's profile are republished
            // as a change of this object, so its listeners see them too. The cast requires the
            // profile to be a SoilProfile.
            if (StabilityModel != null && sender == ((SoilProfile) StabilityModel.SoilProfile).PreconsolidationStresses)
            {
                DataEventPublisher.AfterChange(this);
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Forwards the manager's own ActiveScenario changes as a CurrentScenario change of
            // this object. It skips them while the CurrentScenario setter is running, since that
            // setter publishes itself.
            if (!settingCurrentScenario && ReferenceEquals(sender, scenarioManager) &&
                StaticReflection.GetMemberName(scenarioManager, sm => sm.ActiveScenario) == e.Property)
            {
                DataEventPublisher.AfterChange(this, dli => dli.CurrentScenario);
            }

            // Any change on the dike location, or on a cross-section linked to it, refreshes the
            // model's Location. A schematized-line change also moves the model's SurfaceLine2.
            if (sender == DikeLocation || HasAssessmentLevelUpdatedInOriginal(DikeLocation, sender))
            {
                UpdateLocation();

                if (e.Property == StaticReflection.GetMemberName<DikeLocation>(dl => dl.SchematizedSurfaceLine))
                {
                    stabilityModel.SurfaceLine2 = SchematizedSurfaceLine;
                }
            }

            // Edits inside the shared heads object also refresh the Location copy.
            if (DikeLocation != null && sender == PiezometricHeads)
            {
                UpdateLocation();
            }

            var point = sender as CharacteristicPoint;

            if (point != null)
            {
                // Only points belonging to the model's own surface line count. Only X or Z edits
                // of the two points that bound the traffic load recompute its span.
                if (stabilityModel.SurfaceLine2 != null && SurfaceLineHasCharacteristicPoint(stabilityModel.SurfaceLine2, point))
                {
                    if (e.Property == "Z" || e.Property == "X")
                    {
                        if (point.CharacteristicPointType == CharacteristicPointType.DikeHeelWaterSide || point.CharacteristicPointType == CharacteristicPointType.DikeTrafficLoadWaterSide)
                        {
                            UpdateTrafficLoad();
                        }
                    }
                }
            }

            if (sender == uniformLoad)
            {
                // Moving the load's ends writes the new X range back onto the two characteristic
                // points.
                if (e.Property == "XStart" || e.Property == "XEnd")
                {
                    UpdateCharacteristicPointsTrafficLoad();
                }
            }
        }

        private bool SurfaceLineHasCharacteristicPoint(SurfaceLine2 surfaceLine, CharacteristicPoint characteristicPoint)
        {
            // Membership is by reference to the line's point set, so a point from a copied line
            // with equal coordinates does not match.
            return ReferenceEquals(characteristicPoint.PointSet, surfaceLine.CharacteristicPoints);
        }

        private bool HasAssessmentLevelUpdatedInOriginal(DikeLocation dikeLocation, object sender)
        {
            // True only when the location is a DikeSection and the sender a DikeCrossSection, and
            // both refer to the same OriginalDikeLocation object. Which property changed is not
            // inspected.
            DikeCrossSection dikeCrossSection = sender as DikeCrossSection;
            DikeSection dikeSection = dikeLocation as DikeSection;

            if (dikeCrossSection == null || dikeSection == null)
            {
                return false;
            }

            return ReferenceEquals(dikeSection.RepresentativeDikeCrossSection.OriginalDikeLocation, dikeCrossSection.OriginalDikeLocation);
        }

        private void UpdateLocation()
        {
            // Does nothing while publishing is stopped, so values set then are copied on a later
            // call.
            if (DataEventPublisher.IsDataEventPublishStopped)
            {
                return;
            }

            if (StabilityModel.Location == null || DikeLocation == null)
            {
                return;
            }

            var location = StabilityModel.Location;

            // The copies run with publishing suppressed, so they notify no listeners and do not
            // feed back into OnAfterChange. The river water level is taken from the dike
            // location's assessment level.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                // Make sure we don't publish events while setting the location here.
                location.WaterLevelRiver = DikeLocation.AssessmentLevel;
                location.PiezometricHeads = PiezometricHeads;
                location.AdjustPl3And4ForUplift = AdjustPl3And4ForUplift;
                location.NWOPhreaticAdaption = NWOPhreaticAdaption;
                location.PlLineCreationMethod = PLLineCreationMethod;
                location.SlopeDampingPiezometricHeightPolderSide = SlopeDampingPiezometricHeightPolderSide;
            });
        }

        // Recomputes the load's X range from the model's surface line. A second call made while a
        // sync is already running returns at once.
        public void UpdateTrafficLoad()
        {
            if (updatingTrafficLoadData)
            {
                return;
            }

            updatingTrafficLoadData = true;

            try
            {
                // The load follows the model's current line, which may be null.
                uniformLoad.SurfaceLine2 = stabilityModel.SurfaceLine2;

                // Resetting to 0 first means a missing line, a missing point or a NaN X leaves a
                // zero-width load at 0.
                uniformLoad.XStart = 0.0;
                uniformLoad.XEnd = 0.0;

                if (stabilityModel.SurfaceLine2 != null)
                {
                    var characteristicPoint1 = stabilityModel.SurfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeHeelWaterSide);
                    var characteristicPoint2 = stabilityModel.SurfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTrafficLoadWaterSide);

                    if (characteristicPoint1 != null && !double.IsNaN(characteristicPoint1.X) &&
                        characteristicPoint2 != null && !double.IsNaN(characteristicPoint2.X))
                    {
                        // Min and max make the span independent of point order. For example, a
                        // heel at X 12 and a traffic point at X 8 give XStart 8 and XEnd 12.
                        uniformLoad.XStart = Math.Min(characteristicPoint1.X, characteristicPoint2.X);
                        uniformLoad.XEnd = Math.Max(characteristicPoint1.X, characteristicPoint2.X);
                    }
                }
            }
            finally
            {
                // The guard is cleared even when a step throws, so later updates are not blocked.
                updatingTrafficLoadData = false;
            }
        }

        private bool IsTrafficLoadEnabled()
        {
            // Checks the dike location's schematized line, not the model's SurfaceLine2 that
            // UpdateTrafficLoad reads.
            return (DikeLocation != null) && (DikeLocation.SchematizedSurfaceLine != null)
                   && DikeLocation.SchematizedSurfaceLine.IsDefined(CharacteristicPointType.DikeHeelWaterSide)
                   && DikeLocation.SchematizedSurfaceLine.IsDefined(CharacteristicPointType.DikeTrafficLoadWaterSide);
        }

        // The inverse of UpdateTrafficLoad. It writes the load's X range back onto the two points
        // and keeps their left-right order. The guard stops the resulting point events from
        // calling UpdateTrafficLoad again.
        private void UpdateCharacteristicPointsTrafficLoad()
        {
            if (updatingTrafficLoadData)
            {
                return;
            }

            updatingTrafficLoadData = true;

            // Dereferences the model's SurfaceLine2 directly, so a line must be set whenever
            // XStart or XEnd change.
            var characteristicPoint1 = stabilityModel.SurfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeHeelWaterSide);
            var characteristicPoint2 = stabilityModel.SurfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTrafficLoadWaterSide);

            if (characteristicPoint1 != null && characteristicPoint2 != null)
            {
                // The point that is further left gets XStart. For example, a heel at 8 and a
                // traffic point at 12, with the load moved to 7..13, give heel 7 and traffic point
                // 13. Equal X values take the else branch, so the heel gets XEnd.
                if (characteristicPoint1.X < characteristicPoint2.X)
                {
                    characteristicPoint1.X = uniformLoad.XStart;
                    characteristicPoint2.X = uniformLoad.XEnd;
                }
                else
                {
                    characteristicPoint1.X = uniformLoad.XEnd;
                    characteristicPoint2.X = uniformLoad.XStart;
                }
            }


            updatingTrafficLoadData = false;
        }
    }
}
