/*
 * Holds the hydraulic and safety inputs of one location scenario and the calculation results
 * produced for it. Every property setter wraps its assignment in DataEventPublisher.BeforeChange
 * and AfterChange, passing a cached static expression that names the property. Several properties
 * keep no field of their own and forward to the ModelFactors object instead. Results are stored in
 * dictionaries keyed by a soil profile or, when no profile is given, by a 2D geometry name: public
 * overloads build the key and private overloads do the lookup or store. Inputs can be exported to
 * string name-value pairs and read back, and a validation rule on the shoulder-crest factor is
 * paired with a repair that clamps it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Quarovan.Mathematics;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Dam.Data
{
    public partial class Scenario : IVisibleEnabled, IRepairer
    {
        /// <summary>
        /// Uplift situations are cached per soil profile or geometry name, using the key that
        /// GetObjectAsKey chooses. ClearResults leaves this dictionary alone; only
        /// ClearstabilityUpliftSituations replaces it.
        /// </summary>
        private Dictionary<object, UpliftSituation?> stabilityUpliftSituations;
        /// <summary>
        /// Piping results, piping safety factors, redesigned surface lines and result messages use
        /// the same object key scheme. ClearResults replaces all four with new empty dictionaries.
        /// </summary>
        private Dictionary<object, PipingResults?> pipingResults;
        /// <summary>
        /// Values are nullable, so a key can be present and still yield null from
        /// GetSafetyFactorPiping. Callers see that the same way as a key that was never stored.
        /// </summary>
        private Dictionary<object, double?> safetyFactorsPiping;
        /// <summary>
        /// A redesigned surface line stored here overrides the location's own surface line in
        /// GetMostRecentSurfaceLine.
        /// </summary>
        private Dictionary<object, SurfaceLine2> redesignedSurfaceLines;
        private Dictionary<object, string> resultMessages;
        private string locationScenarioId;
        private double? riverLevel;
        private double? riverLevelLow;
        private double? dikeTableHeight;
        /// <summary>
        /// The four non-nullable offsets start with defaults of 0.5, 1.5, 0.1 and 0.1. Because they
        /// can never be null, GetParametersAsNameValuePairs writes them every time, while unset
        /// nullable values are skipped.
        /// </summary>
        private double plLineOffsetBelowDikeTopAtRiver = 0.5d;
        private double plLineOffsetBelowDikeTopAtPolder = 1.5d;
        private double plLineOffsetBelowShoulderBaseInside = 0.1d;
        private double plLineOffsetBelowDikeToeAtPolder = 0.1d;
        /// <summary>
        /// Nullable flags keep "not set" apart from false. GetParametersAsNameValuePairs omits a
        /// null flag rather than writing False, and ToString prints it as "?".
        /// </summary>
        private bool? usePlLineOffsetBelowDikeCrestMiddle;
        private double? plLineOffsetBelowDikeCrestMiddle;
        private bool? usePlLineOffsetFactorBelowShoulderCrest;
        private double? plLineOffsetFactorBelowShoulderCrest;
        private double? headPl2;
        private double? headPl3;
        private double? headPl4;
        /// <summary>
        /// The polder level is non-nullable with a default of 0, so it is always exported and
        /// always printed with a number.
        /// </summary>
        private double polderLevel = 0;

        /// <summary>
        /// ClearResults resets this to NoRun, and the constructor calls ClearResults.
        /// </summary>
        [Browsable(false)]
        public CalculationResult CalculationResult { get; set; } = CalculationResult.NoRun;
        /// <summary>
        /// This list is get-only, and ClearResults empties it in place rather than replacing it.
        /// Any reference a caller keeps to the list therefore sees the clearing.
        /// </summary>
        [Browsable(false)] public List<CsvExportData> CalculationResults { get; } = new();

        public Scenario()
        {
            // This creates the result dictionaries before anything can read them. The private
            // lookups call ContainsKey on these fields directly and would fail on a null field.
            this.ClearResults();

            this.ClearErrors();
            // Uplift situations have their own reset because ClearResults does not touch them.
            this.ClearstabilityUpliftSituations();
            // The factor-backed properties read and write through ModelFactors, so they only work
            // once this object exists. The public setter lets a caller replace it, after which
            // those properties reflect the new object.
            this.ModelFactors = new ModelFactors();
        }

        [Browsable(true)]
        [PropertyOrder(0, 1)]
        [ReadOnly(true)]
        public string LocationScenarioID
        {
            get => locationScenarioId;
            set
            {
                // Every setter here follows the same pattern: notify before the change, assign,
                // then notify after, each time with the static expression that identifies the
                // property. A handler that reads the property during BeforeChange gets the old
                // value. There is no equality check, so assigning the current value again still
                // raises both events.
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionLocationScenarioId
                );
                locationScenarioId = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionLocationScenarioId
                );
            }
        }

        /// <summary>
        /// ClearErrors replaces this collection rather than clearing it, so a collection obtained
        /// earlier keeps its old entries.
        /// </summary>
        [Browsable(false)]
        public StringCollection Errors { get; private set; }

        [PropertyOrder(1, 1)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("River level")]
        [Description("River level")]
        public double? RiverLevel
        {
            get => riverLevel;
            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionRiverLevel
                );
                riverLevel = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionRiverLevel
                );
            }
        }

        [PropertyOrder(1, 2)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("River level low")]
        [Description("River level low")]
        public double? RiverLevelLow
        {
            get => riverLevelLow;
            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionRiverLevelLow
                );
                riverLevelLow = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionRiverLevelLow
                );
            }
        }

        [PropertyOrder(1, 3)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Dike table height")]
        [Description("Dike table height")]
        public double? DikeTableHeight
        {
            get => dikeTableHeight;

            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionDikeTableHeight
                );
                dikeTableHeight = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionDikeTableHeight
                );
            }
        }

        [PropertyOrder(1, 4)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        public double PolderLevel
        {
            get => polderLevel;

            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionPolderLevel
                );
                polderLevel = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionPolderLevel
                );
            }
        }

        [PropertyOrder(1, 5)]
        [Unit(UnitType.None)]
        [Format("F2")]
        [Label("Uplift criterion piping")]
        [Description("Uplift criterion piping")]
        public double UpliftCriterionPiping
        {
            // This value lives on ModelFactors rather than in a field of its own. The change
            // events are still raised for this scenario, with its own expression.
            get => ModelFactors.UpliftCriterionPiping;
            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionUpliftCriterionPiping
                );
                ModelFactors.UpliftCriterionPiping = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionUpliftCriterionPiping
                );
            }
        }

        [PropertyOrder(1, 6)]
        [Unit(UnitType.None)]
        [Format("F2")]
        [Label("Uplift criterion stability")]
        [Description("Uplift criterion stability")]

        public double UpliftCriterionStability
        {
            get => ModelFactors.UpliftCriterionStability;
            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionUpliftCriterionStability
                );
                ModelFactors.UpliftCriterionStability = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionUpliftCriterionStability
                );
            }
        }

        [PropertyOrder(1, 7)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        public double PlLineOffsetBelowDikeTopAtRiver
        {
            get => plLineOffsetBelowDikeTopAtRiver;

            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionPlLineOffsetBelowDikeTopAtRiver
                );
                plLineOffsetBelowDikeTopAtRiver = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionPlLineOffsetBelowDikeTopAtRiver
                );
            }
        }

        [PropertyOrder(1, 8)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        public double PlLineOffsetBelowDikeTopAtPolder
        {
            get => plLineOffsetBelowDikeTopAtPolder;

            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionPlLineOffsetBelowDikeTopAtPolder
                );
                plLineOffsetBelowDikeTopAtPolder = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionPlLineOffsetBelowDikeTopAtPolder
                );
            }
        }

        [PropertyOrder(1, 9)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        public double PlLineOffsetBelowShoulderBaseInside
        {
            get => plLineOffsetBelowShoulderBaseInside;

            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionPlLineOffsetBelowShoulderBaseInside
                );
                plLineOffsetBelowShoulderBaseInside = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionPlLineOffsetBelowShoulderBaseInside
                );
            }
        }

        [PropertyOrder(1, 10)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        public double PlLineOffsetBelowDikeToeAtPolder
        {
            get => plLineOffsetBelowDikeToeAtPolder;

            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionPlLineOffsetBelowDikeToeAtPolder
                );
                plLineOffsetBelowDikeToeAtPolder = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionPlLineOffsetBelowDikeToeAtPolder
                );
            }
        }

        [PropertyOrder(1, 11)]
        [Clearable]
        public bool? UsePlLineOffsetBelowDikeCrestMiddle
        {
            get => usePlLineOffsetBelowDikeCrestMiddle;
            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionUsePlLineOffsetBelowDikeCrestMiddle
                );
                usePlLineOffsetBelowDikeCrestMiddle = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionUsePlLineOffsetBelowDikeCrestMiddle
                );
            }
        }

        [PropertyOrder(1, 12)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        public double? PlLineOffsetBelowDikeCrestMiddle
        {
            get => plLineOffsetBelowDikeCrestMiddle;

            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionPlLineOffsetBelowDikeCrestMiddle
                );
                plLineOffsetBelowDikeCrestMiddle = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionPlLineOffsetBelowDikeCrestMiddle
                );
            }
        }

        [PropertyOrder(1, 13)]
        [Clearable]
        public bool? UsePlLineOffsetFactorBelowShoulderCrest
        {
            get => usePlLineOffsetFactorBelowShoulderCrest;
            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionUsePlLineOffsetFactorBelowShoulderCrest
                );
                usePlLineOffsetFactorBelowShoulderCrest = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionUsePlLineOffsetFactorBelowShoulderCrest
                );
            }
        }

        /// <summary>
        /// When the Use flag is true, validation requires this factor to lie between 0 and 1, even
        /// though the unit attribute says percentage. A value of 50, for example, is reported as
        /// too large.
        /// </summary>
        [PropertyOrder(1, 14)]
        [Unit(UnitType.Percentage)]
        [Format("F2")]
        public double? PlLineOffsetFactorBelowShoulderCrest
        {
            get => plLineOffsetFactorBelowShoulderCrest;

            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionPlLineOffsetFactorBelowShoulderCrest
                );
                plLineOffsetFactorBelowShoulderCrest = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionPlLineOffsetFactorBelowShoulderCrest
                );
            }
        }

        [PropertyOrder(1, 15)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        public double? HeadPl2
        {
            get => headPl2;

            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionHeadPl2
                );
                headPl2 = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionHeadPl2
                );
            }
        }

        [PropertyOrder(1, 16)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        public double? HeadPl3
        {
            get => headPl3;

            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionHeadPl3
                );
                headPl3 = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionHeadPl3
                );
            }
        }

        [PropertyOrder(1, 17)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        public double? HeadPl4
        {
            get => headPl4;

            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionHeadPl4
                );
                headPl4 = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionHeadPl4
                );
            }
        }

        [PropertyOrder(1, 18)]
        [Unit(UnitType.None)]
        [Format("F2")]
        public double RequiredSafetyFactorStabilityInnerSlope
        {
            get => ModelFactors.RequiredSafetyFactorStabilityInnerSlope;
            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionRequiredSafetyFactorStabilityInnerSlope
                );
                ModelFactors.RequiredSafetyFactorStabilityInnerSlope = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionRequiredSafetyFactorStabilityInnerSlope
                );
            }
        }

        [PropertyOrder(1, 19)]
        [Unit(UnitType.None)]
        [Format("F2")]
        public double RequiredSafetyFactorStabilityOuterSlope
        {
            get => ModelFactors.RequiredSafetyFactorStabilityOuterSlope;
            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionRequiredSafetyFactorStabilityOuterSlope
                );
                ModelFactors.RequiredSafetyFactorStabilityOuterSlope = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionRequiredSafetyFactorStabilityOuterSlope
                );
            }
        }

        [Browsable(false)]
        public ModelFactors ModelFactors { get; set; }

        /// <summary>
        /// ToString, GetMostRecentSurfaceLine and the exception messages of the Get...Piping and
        /// Get...Stability methods all dereference Location, so those calls need it to be set.
        /// </summary>
        [Browsable(false)]
        public Location Location { get; set; }

        [PropertyOrder(1, 20)]
        [Unit(UnitType.None)]
        [Format("F2")]
        public double RequiredSafetyFactorPiping
        {
            get => ModelFactors.RequiredSafetyFactorPiping;
            set
            {
                DataEventPublisher.BeforeChange(
                    this,
                    ExpressionRequiredSafetyFactorPiping
                );
                ModelFactors.RequiredSafetyFactorPiping = value;
                DataEventPublisher.AfterChange(
                    this,
                    ExpressionRequiredSafetyFactorPiping
                );
            }
        }

        /// <summary>
        /// Replaces the uplift dictionary with an empty one. The constructor calls it, and it stays
        /// separate from ClearResults.
        /// </summary>
        public void ClearstabilityUpliftSituations()
        {
            stabilityUpliftSituations = new Dictionary<object, UpliftSituation?>();
        }

        public void ClearErrors()
        {
            Errors = new StringCollection();
        }

        /// <summary>
        /// Resets the run state and every result cache except the uplift situations.
        /// ClearStabilityResults is called after the four dictionaries are replaced, and
        /// CalculationResults is emptied in place.
        /// </summary>
        public void ClearResults()
        {
            CalculationResult = CalculationResult.NoRun;
            pipingResults = new Dictionary<object, PipingResults?>();
            safetyFactorsPiping = new Dictionary<object, double?>();
            resultMessages = new Dictionary<object, string>();
            redesignedSurfaceLines = new Dictionary<object, SurfaceLine2>();
            ClearStabilityResults();
            CalculationResults.Clear();
        }

        /// <summary>
        /// Chooses the uplift criterion for stability: the scenario's own factor wins when it is
        /// not near zero, and otherwise the supplied default is used. For example, factor 0 with
        /// default 1.2 returns 1.2, and factor 1.1 with default 1.2 returns 1.1.
        /// </summary>
        public double GetUpliftCriterionStability(double? defaultUpliftCriterionStability)
        {
            // A factor that ComputeDoubles.IsNearEqual judges equal to 0 within 0.001 counts as
            // unset. With no default either, there is nothing to fall back on, so a
            // ScenarioException is thrown whose message carries the location name and the full
            // ToString of this scenario.
            if (!defaultUpliftCriterionStability.HasValue && ComputeDoubles.IsNearEqual(ModelFactors.UpliftCriterionStability, 0d, 0.001))
            {
                throw new ScenarioException(string.Format(
                    LocalizationManager.GetTranslatedText(this, "NoUpliftCriterionForStability"),
                    Location.Name, ToString()));
            }

            if (defaultUpliftCriterionStability.HasValue)
            {
                return ComputeDoubles.IsNearEqual(ModelFactors.UpliftCriterionStability, 0d, 0.001)
                    ? defaultUpliftCriterionStability.Value
                    : ModelFactors.UpliftCriterionStability;
            }

            return 0d;
        }

        /// <summary>
        /// Applies the same rules as GetUpliftCriterionStability to the piping uplift criterion. A
        /// stored 0 with default 1.0 returns 1.0; a stored 0 with no default throws.
        /// </summary>
        public double GetUpliftCriterionPiping(double? defaultUpliftCriterionPiping)
        {
            if (!defaultUpliftCriterionPiping.HasValue && ComputeDoubles.IsNearEqual(ModelFactors.UpliftCriterionPiping, 0d, 0.001))
            {
                throw new ScenarioException(string.Format(
                    LocalizationManager.GetTranslatedText(this, "NoUpliftCriterionForPiping"),
                    Location.Name, ToString()));
            }

            if (defaultUpliftCriterionPiping.HasValue)
            {
                return ComputeDoubles.IsNearEqual(ModelFactors.UpliftCriterionPiping, 0d, 0.001)
                    ? defaultUpliftCriterionPiping.Value
                    : ModelFactors.UpliftCriterionPiping;
            }

            return 0d;
        }

        /// <summary>
        /// Applies the same rules to the required piping safety factor, using its own translated
        /// message key for the exception.
        /// </summary>
        public double GetRequiredSafetyFactorPiping(double? defaultRequiredSafetyFactorPiping)
        {
            if (!defaultRequiredSafetyFactorPiping.HasValue && ComputeDoubles.IsNearEqual(ModelFactors.RequiredSafetyFactorPiping, 0d, 0.001))
            {
                throw new ScenarioException(string.Format(
                    LocalizationManager.GetTranslatedText(this, "NoRequiredSafetyFactorPiping"),
                    Location.Name, ToString()));
            }

            if (defaultRequiredSafetyFactorPiping.HasValue)
            {
                return ComputeDoubles.IsNearEqual(ModelFactors.RequiredSafetyFactorPiping, 0d, 0.001)
                    ? defaultRequiredSafetyFactorPiping.Value
                    : ModelFactors.RequiredSafetyFactorPiping;
            }

            return 0d;
        }

        /// <summary>
        /// Reports at most one warning. The repair id carried by the result ("AssignMinValue" or
        /// "AssignMaxValue") is later passed to Repair, which clamps the factor.
        /// </summary>
        [Validate]
        public ValidationResult[] IsPlLineOffsetFactorBelowShoulderCrestValid()
        {
            // The range is checked only when the flag is explicitly true and a factor is set.
            // Otherwise an empty array is returned, even when the stored factor is outside the
            // range.
            if (UsePlLineOffsetFactorBelowShoulderCrest.HasValue && UsePlLineOffsetFactorBelowShoulderCrest.Value &&
                PlLineOffsetFactorBelowShoulderCrest.HasValue)
            {
                // For example, -0.2 yields the TooSmall warning with AssignMinValue, and 1.3
                // yields TooLarge with AssignMaxValue. The bounds 0 and 1 themselves pass.
                if (PlLineOffsetFactorBelowShoulderCrest.Value < 0

                   )
                {
                    return
                        new[]
                        {
                            new ValidationResult(ValidationResultType.Warning,
                                LocalizationManager.GetTranslatedText(this, "PlLineOffsetFactorBelowShoulderCrestTooSmall"), this,
                                nameof(PlLineOffsetFactorBelowShoulderCrest), "AssignMinValue", this)
                        };
                }

                if (PlLineOffsetFactorBelowShoulderCrest.Value > 1
                )
                {
                    return
                        new[]
                        {
                            new ValidationResult(ValidationResultType.Warning,
                                LocalizationManager.GetTranslatedText(this, "PlLineOffsetFactorBelowShoulderCrestTooLarge"), this,
                                nameof(PlLineOffsetFactorBelowShoulderCrest), "AssignMaxValue", this)
                        };
                }
            }

            // An empty array means no warning for this property.
            return new ValidationResult[] { };
        }

        /// <summary>
        /// The public overloads only turn the profile/name pair into a key; the private overloads
        /// further down do the actual lookup or store.
        /// </summary>
        public UpliftSituation? GetStabilityUpliftSituation(SoilProfile1D soilProfile, string soilGeometry2DName)
        {
            var key = GetObjectAsKey(soilProfile, soilGeometry2DName);
            return GetStabilityUpliftSituation(key);
        }

        /// <summary>
        /// Storing under a non-null profile makes the name irrelevant. If both profile and name are
        /// null, the key is null and the dictionary indexer throws ArgumentNullException.
        /// </summary>
        public void SetStabilityUpliftSituation(SoilProfile1D soilProfile, string soilGeometry2DName, UpliftSituation upliftSituation)
        {
            var key = GetObjectAsKey(soilProfile, soilGeometry2DName);
            SetStabilityUpliftSituation(key, upliftSituation);
        }

        public PipingResults? GetPipingResults(SoilProfile1D soilProfile, string soilGeometry2DName)
        {
            var key = GetObjectAsKey(soilProfile, soilGeometry2DName);
            return GetPipingResults(key);
        }

        /// <summary>
        /// The value may be null, which stores an entry that reads back as null.
        /// </summary>
        public void SetPipingResults(SoilProfile1D soilProfile, string soilGeometry2DName, PipingResults? pipingResults)
        {
            var key = GetObjectAsKey(soilProfile, soilGeometry2DName);
            SetPipingResults(key, pipingResults);
        }

        public double? GetSafetyFactorPiping(SoilProfile1D soilProfile, string soilGeometry2DName)
        {
            var key = GetObjectAsKey(soilProfile, soilGeometry2DName);
            return GetSafetyFactorPiping(key);
        }

        public string GetResultMessage(SoilProfile1D soilProfile, string soilGeometry2DName)
        {
            var key = GetObjectAsKey(soilProfile, soilGeometry2DName);
            return GetResultMessage(key);
        }

        public void SetResultMessage(SoilProfile1D soilProfile, string soilGeometry2DName, string resultMessage)
        {
            var key = GetObjectAsKey(soilProfile, soilGeometry2DName);
            SetResultMessage(key, resultMessage);
        }

        /// <summary>
        /// Returns null when nothing was stored for the key. GetMostRecentSurfaceLine differs here,
        /// falling back to the location's line.
        /// </summary>
        public SurfaceLine2 GetRedesignedSurfaceLine(SoilProfile1D soilProfile, string soilGeometry2DName)
        {
            var key = GetObjectAsKey(soilProfile, soilGeometry2DName);
            return GetRedesignedSurfaceLine(key);
        }

        public void SetRedesignedSurfaceLine(SoilProfile1D soilProfile, string soilGeometry2DName, SurfaceLine2 surfaceLine)
        {
            var key = GetObjectAsKey(soilProfile, soilGeometry2DName);
            SetRedesignedSurfaceLine(key, surfaceLine);
        }

        /// <summary>
        /// Accepts any SoilProfile. A profile that is not a SoilProfile1D becomes null through the
        /// as-cast, so the geometry name becomes the key.
        /// </summary>
        public SurfaceLine2 GetMostRecentSurfaceLine(SoilProfile soilProfile, string soilGeometry2DName)
        {
            SoilProfile1D soilProfile1D = soilProfile as SoilProfile1D;
            var key = GetObjectAsKey(soilProfile1D, soilGeometry2DName);
            return GetMostRecentSurfaceLine(key);
        }

        /// <summary>
        /// Exports the inputs as strings with '.' as the decimal separator regardless of the
        /// current culture, so SetParameterFromNameValuePair can read them back. Null nullable
        /// values are left out, as is the whole ModelFactors block when ModelFactors is null. The
        /// head keys are spelled HeadPL2, HeadPL3 and HeadPL4, which is exactly what the reader
        /// matches.
        /// </summary>
        public Dictionary<string, string> GetParametersAsNameValuePairs()
        {
            // A new NumberFormatInfo has culture-independent settings apart from the separator set
            // here.
            var format = new NumberFormatInfo { NumberDecimalSeparator = "." };

            var nvPairs = new Dictionary<string, string>();
            // Dictionary.Add throws on a repeated key. Every name in this method is distinct, so
            // each appears at most once.
            nvPairs.Add("LocationScenarioId", LocationScenarioID);
            if (RiverLevel != null)
            {
                nvPairs.Add("RiverLevel", RiverLevel.Value.ToString(format));
            }

            if (RiverLevelLow != null)
            {
                nvPairs.Add("RiverLevelLow", RiverLevelLow.Value.ToString(format));
            }

            if (DikeTableHeight != null)
            {
                nvPairs.Add("DikeTableHeight", DikeTableHeight.Value.ToString(format));
            }

            if (ModelFactors != null)
            {
                // The five model factors are exported together whenever ModelFactors exists, even
                // when a value is 0.
                nvPairs.Add("RequiredSafetyFactorStabilityInnerSlope",
                    ModelFactors.RequiredSafetyFactorStabilityInnerSlope.ToString(format));
                nvPairs.Add("RequiredSafetyFactorStabilityOuterSlope", ModelFactors.RequiredSafetyFactorStabilityOuterSlope.ToString(format));
                nvPairs.Add("RequiredSafetyFactorPiping", ModelFactors.RequiredSafetyFactorPiping.ToString(format));
                nvPairs.Add("UpliftCriterionPiping", ModelFactors.UpliftCriterionPiping.ToString(format));
                nvPairs.Add("UpliftCriterionStability", ModelFactors.UpliftCriterionStability.ToString(format));
            }

            nvPairs.Add("PlLineOffsetBelowDikeTopAtRiver", PlLineOffsetBelowDikeTopAtRiver.ToString(format));
            nvPairs.Add("PlLineOffsetBelowDikeTopAtPolder", PlLineOffsetBelowDikeTopAtPolder.ToString(format));
            nvPairs.Add("PlLineOffsetBelowShoulderBaseInside", PlLineOffsetBelowShoulderBaseInside.ToString(format));
            nvPairs.Add("PlLineOffsetBelowDikeToeAtPolder", PlLineOffsetBelowDikeToeAtPolder.ToString(format));
            if (PlLineOffsetBelowDikeCrestMiddle != null)
            {
                nvPairs.Add("PlLineOffsetBelowDikeCrestMiddle", PlLineOffsetBelowDikeCrestMiddle.Value.ToString(format));
            }

            if (PlLineOffsetFactorBelowShoulderCrest != null)
            {
                nvPairs.Add("PlLineOffsetFactorBelowShoulderCrest", PlLineOffsetFactorBelowShoulderCrest.Value.ToString(format));
            }

            if (UsePlLineOffsetBelowDikeCrestMiddle != null)
            {
                // Booleans are written with bool.ToString, giving True or False, which
                // Convert.ToBoolean accepts on import.
                nvPairs.Add("UsePlLineOffsetBelowDikeCrestMiddle", UsePlLineOffsetBelowDikeCrestMiddle.Value.ToString());
            }

            if (UsePlLineOffsetFactorBelowShoulderCrest != null)
            {
                nvPairs.Add("UsePlLineOffsetFactorBelowShoulderCrest", UsePlLineOffsetFactorBelowShoulderCrest.Value.ToString());
            }

            if (HeadPl3 != null)
            {
                nvPairs.Add("HeadPL3", HeadPl3.Value.ToString(format));
            }

            if (HeadPl4 != null)
            {
                nvPairs.Add("HeadPL4", HeadPl4.Value.ToString(format));
            }

            // Polder level is written unconditionally because it is non-nullable.
            nvPairs.Add("PolderLevel", PolderLevel.ToString(format));
            if (HeadPl2 != null)
            {
                nvPairs.Add("HeadPL2", HeadPl2.Value.ToString(format));
            }

            return nvPairs;
        }

        /// <summary>
        /// Applies one exported pair. Names are compared case-sensitively, and an unknown name
        /// changes nothing. A pair that is absent leaves its value as it is, so importing an export
        /// made while HeadPl2 was null does not clear HeadPl2 on the target.
        /// </summary>
        public void SetParameterFromNameValuePair(string parameterName, string parameterValue)
        {
            var format = new NumberFormatInfo { NumberDecimalSeparator = "." };
            if (parameterName.Equals("LocationScenarioId"))
            {
                // Going through the property setters means each assignment here raises the usual
                // before and after change events.
                LocationScenarioID = parameterValue;
            }

            if (parameterName.Equals("RiverLevel"))
            {
                RiverLevel = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("RiverLevelLow"))
            {
                RiverLevelLow = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("DikeTableHeight"))
            {
                DikeTableHeight = Convert.ToDouble(parameterValue, format);
            }

            // These five assignments write ModelFactors directly instead of going through the
            // scenario properties, so no change events are raised for them.
            if (parameterName.Equals("RequiredSafetyFactorStabilityInnerSlope"))
            {
                ModelFactors.RequiredSafetyFactorStabilityInnerSlope = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("RequiredSafetyFactorStabilityOuterSlope"))
            {
                ModelFactors.RequiredSafetyFactorStabilityOuterSlope = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("RequiredSafetyFactorPiping"))
            {
                ModelFactors.RequiredSafetyFactorPiping = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("UpliftCriterionPiping"))
            {
                ModelFactors.UpliftCriterionPiping = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("UpliftCriterionStability"))
            {
                ModelFactors.UpliftCriterionStability = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("PlLineOffsetBelowDikeTopAtRiver"))
            {
                PlLineOffsetBelowDikeTopAtRiver = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("PlLineOffsetBelowDikeTopAtPolder"))
            {
                PlLineOffsetBelowDikeTopAtPolder = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("PlLineOffsetBelowShoulderBaseInside"))
            {
                PlLineOffsetBelowShoulderBaseInside = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("PlLineOffsetBelowDikeToeAtPolder"))
            {
                PlLineOffsetBelowDikeToeAtPolder = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("PlLineOffsetBelowDikeCrestMiddle"))
            {
                PlLineOffsetBelowDikeCrestMiddle = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("PlLineOffsetFactorBelowShoulderCrest"))
            {
                PlLineOffsetFactorBelowShoulderCrest = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("UsePlLineOffsetBelowDikeCrestMiddle"))
            {
                // Convert.ToBoolean accepts True or False in any letter case and throws
                // FormatException for other text.
                UsePlLineOffsetBelowDikeCrestMiddle = Convert.ToBoolean(parameterValue);
            }

            if (parameterName.Equals("UsePlLineOffsetFactorBelowShoulderCrest"))
            {
                UsePlLineOffsetFactorBelowShoulderCrest = Convert.ToBoolean(parameterValue);
            }

            if (parameterName.Equals("HeadPL3"))
            {
                HeadPl3 = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("HeadPL4"))
            {
                HeadPl4 = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("PolderLevel"))
            {
                PolderLevel = Convert.ToDouble(parameterValue, format);
            }

            if (parameterName.Equals("HeadPL2"))
            {
                HeadPl2 = Convert.ToDouble(parameterValue, format);
            }
        }

        /// <summary>
        /// Builds the one-line description used in the ScenarioException messages. Unset nullable
        /// values print as "?", and most numbers use the invariant culture. Location and
        /// ModelFactors must be non-null, since both are dereferenced.
        /// </summary>
        public override string ToString()
        {
            return
                $"Location={Location.Name}, " +
                $"ID={LocationScenarioID} " +
                $"RiverLevel={RiverLevel} " +
                $"RiverLevelLow={(RiverLevelLow != null ? RiverLevelLow.Value.ToString(CultureInfo.InvariantCulture) : "?")} " +
                $"DikeTableHeight={(DikeTableHeight != null ? DikeTableHeight.Value.ToString(CultureInfo.InvariantCulture) : "?")} " +
                $"RequiredSafetyFactorStabilityInnerSlope={ModelFactors.RequiredSafetyFactorStabilityInnerSlope.ToString(CultureInfo.InvariantCulture)} " +
                $"RequiredSafetyFactorStabilityOuterSlope={ModelFactors.RequiredSafetyFactorStabilityOuterSlope.ToString(CultureInfo.InvariantCulture)} " +
                $"PlLineOffsetBelowDikeTopAtRiver={PlLineOffsetBelowDikeTopAtRiver.ToString(CultureInfo.InvariantCulture)} " +
                $"PlLineOffsetBelowDikeToeAtPolder={PlLineOffsetBelowDikeToeAtPolder.ToString(CultureInfo.InvariantCulture)} " +
                $"PlLineOffsetBelowDikeTopAtPolder={PlLineOffsetBelowDikeTopAtPolder.ToString(CultureInfo.InvariantCulture)} " +
                $"PlLineOffsetBelowShoulderBaseInside={PlLineOffsetBelowShoulderBaseInside.ToString(CultureInfo.InvariantCulture)} " +
                $"UsePlLineOffsetBelowDikeCrestMiddle {(UsePlLineOffsetBelowDikeCrestMiddle != null ? UsePlLineOffsetBelowDikeCrestMiddle.Value.ToString(CultureInfo.InvariantCulture) : "?")} " +
                $"PlLineOffsetBelowDikeCrestMiddle {(PlLineOffsetBelowDikeCrestMiddle != null ? PlLineOffsetBelowDikeCrestMiddle.Value.ToString(CultureInfo.InvariantCulture) : "?")} " +
                $"UsePlLineOffsetFactorBelowShoulderCrest {(UsePlLineOffsetFactorBelowShoulderCrest != null ? UsePlLineOffsetFactorBelowShoulderCrest.Value.ToString(CultureInfo.InvariantCulture) : "?")} " +
                $"PlLineOffsetFactorBelowShoulderCrest {(PlLineOffsetFactorBelowShoulderCrest != null ? PlLineOffsetFactorBelowShoulderCrest.Value.ToString(CultureInfo.InvariantCulture) : "?")} " +
                $"HeadPl3={(HeadPl3 != null ? HeadPl3.Value.ToString(CultureInfo.InvariantCulture) : "?")} " +
                $"HeadPl4={(HeadPl4 != null ? HeadPl4.Value.ToString(CultureInfo.InvariantCulture) : "?")} " +
                $"PolderLevel={PolderLevel.ToString(CultureInfo.InvariantCulture)} " +
                $"HeadPl2={(HeadPl2 != null ? HeadPl2.Value.ToString(CultureInfo.InvariantCulture) : "?")}";
        }

        /// <summary>
        /// Implemented for <see cref="IRepairer"/>
        /// </summary>
        public void Repair(object subject, string property, string id)
        {
            // Only acts when the subject is a Scenario and the property is the one validated
            // above, and it writes this scenario's factor. Any other id or property is ignored.
            if (subject is Scenario)
            {
                if (id == "AssignMinValue" && property == nameof(PlLineOffsetFactorBelowShoulderCrest))
                {
                    // Clamps to the lower bound. Because this goes through the property setter,
                    // the change events are raised as usual.
                    PlLineOffsetFactorBelowShoulderCrest = 0.0;
                }

                if (id == "AssignMaxValue" && property == nameof(PlLineOffsetFactorBelowShoulderCrest))
                {
                    // Clamps to the upper bound, so 1.3 becomes 1.0.
                    PlLineOffsetFactorBelowShoulderCrest = 1.0;
                }
            }
        }

        /// <summary>
        /// Ignores the subject and property. Unknown ids get an empty description.
        /// </summary>
        public string GetRepairDescription(object subject, string property, string id)
        {
            if (id == "AssignMinValue")
            {
                return LocalizationManager.GetTranslatedText(this, "AssignMinValue");
            }

            if (id == "AssignMaxValue")
            {
                return LocalizationManager.GetTranslatedText(this, "AssignMaxValue");
            }

            return "";
        }

        /// <summary>
        /// Every property is reported visible, whatever its name.
        /// </summary>
        public bool IsVisible(string property)
        {
            return true;
        }

        /// <summary>
        /// Every property is reported enabled, whatever its name.
        /// </summary>
        public bool IsEnabled(string property)
        {
            return true;
        }

        /// <summary>
        /// A null key and a key that was never stored both give null, as does a key stored with a
        /// null value.
        /// </summary>
        private UpliftSituation? GetStabilityUpliftSituation([AllowNull] object objectAsKey)
        {
            if (objectAsKey == null
                || !stabilityUpliftSituations.ContainsKey(objectAsKey))
            {
                return null;
            }

            return stabilityUpliftSituations[objectAsKey];
        }

        /// <summary>
        /// Indexer assignment overwrites an existing entry instead of throwing the way Add would.
        /// </summary>
        private void SetStabilityUpliftSituation(object objectAsKey, UpliftSituation upliftSituation)
        {
            stabilityUpliftSituations[objectAsKey] = upliftSituation;
        }

        /// <summary>
        /// Follows the same null-key and missing-key rules as GetStabilityUpliftSituation.
        /// </summary>
        private PipingResults? GetPipingResults([AllowNull] object objectAsKey)
        {
            return objectAsKey != null ?
                pipingResults.ContainsKey(objectAsKey) ? pipingResults[objectAsKey] : null : null;
        }

        private void SetPipingResults(object objectAsKey, PipingResults? pipingResults)
        {
            this.pipingResults[objectAsKey] = pipingResults;
        }

        private double? GetSafetyFactorPiping([AllowNull] object objectAsKey)
        {
            return objectAsKey != null ? (safetyFactorsPiping.ContainsKey(objectAsKey) ? safetyFactorsPiping[objectAsKey] : null)
                : null;
        }

        private string GetResultMessage([AllowNull] object objectAsKey)
        {
            return objectAsKey != null ? (resultMessages.ContainsKey(objectAsKey) ? resultMessages[objectAsKey] : null) : null;
        }

        private void SetResultMessage(object objectAsKey, string resultMessage)
        {
            resultMessages[objectAsKey] = resultMessage;
        }

        private SurfaceLine2 GetRedesignedSurfaceLine([AllowNull] object objectAsKey)
        {
            return objectAsKey != null ? (redesignedSurfaceLines.ContainsKey(objectAsKey) ? redesignedSurfaceLines[objectAsKey] : null) : null;
        }

        private void SetRedesignedSurfaceLine(object objectAsKey, SurfaceLine2 surfaceLine)
        {
            redesignedSurfaceLines[objectAsKey] = surfaceLine;
        }

        /// <summary>
        /// Prefers the redesigned line for the key. It falls back to the location's
        /// LocalXZSurfaceLine2 when none was stored or the stored line is null. A null key returns
        /// null without consulting the location.
        /// </summary>
        private SurfaceLine2 GetMostRecentSurfaceLine([AllowNull] object objectAsKey)
        {
            return objectAsKey != null ? (!redesignedSurfaceLines.ContainsKey(objectAsKey) ? Location.LocalXZSurfaceLine2
                : redesignedSurfaceLines[objectAsKey] ?? Location.LocalXZSurfaceLine2) : null;
        }

        /// <summary>
        /// The profile object takes precedence over the name. With a null profile, the name string
        /// itself becomes the key, so lookups by the same name share one entry.
        /// </summary>
        private object GetObjectAsKey(SoilProfile1D soilProfile, string soilGeometry2DName)
        {
            return soilProfile != null ? (object) soilProfile : soilGeometry2DName;
        }

        /// <summary>
        /// Cached expression trees passed to DataEventPublisher to identify the property being
        /// changed. Each lambda returns object, so value-type properties are converted inside the
        /// expression and one field type covers every property.
        /// </summary>
        private static readonly Expression<Func<Scenario, object>> ExpressionLocationScenarioId = x =>
            x.LocationScenarioID;

        private static readonly Expression<Func<Scenario, object>> ExpressionRiverLevel = x =>
            x.RiverLevel;

        private static readonly Expression<Func<Scenario, object>> ExpressionRiverLevelLow = x =>
            x.RiverLevelLow;

        private static readonly Expression<Func<Scenario, object>> ExpressionDikeTableHeight = x =>
            x.DikeTableHeight;

        private static readonly Expression<Func<Scenario, object>> ExpressionRequiredSafetyFactorStabilityInnerSlope = x =>
            x.RequiredSafetyFactorStabilityInnerSlope;

        private static readonly Expression<Func<Scenario, object>> ExpressionRequiredSafetyFactorStabilityOuterSlope = x =>
            x.RequiredSafetyFactorStabilityOuterSlope;

        private static readonly Expression<Func<Scenario, object>> ExpressionRequiredSafetyFactorPiping = x =>
            x.RequiredSafetyFactorPiping;

        private static readonly Expression<Func<Scenario, object>> ExpressionUpliftCriterionPiping = x =>
            x.UpliftCriterionPiping;

        private static readonly Expression<Func<Scenario, object>> ExpressionUpliftCriterionStability = x =>
            x.UpliftCriterionStability;

        private static readonly Expression<Func<Scenario, object>> ExpressionPlLineOffsetBelowDikeTopAtRiver = x =>
            x.PlLineOffsetBelowDikeTopAtRiver;

        private static readonly Expression<Func<Scenario, object>> ExpressionPlLineOffsetBelowDikeTopAtPolder = x =>
            x.PlLineOffsetBelowDikeTopAtPolder;

        private static readonly Expression<Func<Scenario, object>> ExpressionPlLineOffsetBelowShoulderBaseInside = x =>
            x.PlLineOffsetBelowShoulderBaseInside;

        private static readonly Expression<Func<Scenario, object>> ExpressionPlLineOffsetBelowDikeToeAtPolder = x =>
            x.PlLineOffsetBelowDikeToeAtPolder;

        private static readonly Expression<Func<Scenario, object>> ExpressionUsePlLineOffsetBelowDikeCrestMiddle = x =>
            x.UsePlLineOffsetBelowDikeCrestMiddle;

        private static readonly Expression<Func<Scenario, object>> ExpressionPlLineOffsetBelowDikeCrestMiddle = x =>
            x.PlLineOffsetBelowDikeCrestMiddle;

        private static readonly Expression<Func<Scenario, object>> ExpressionUsePlLineOffsetFactorBelowShoulderCrest = x =>
            x.UsePlLineOffsetFactorBelowShoulderCrest;

        private static readonly Expression<Func<Scenario, object>> ExpressionPlLineOffsetFactorBelowShoulderCrest = x =>
            x.PlLineOffsetFactorBelowShoulderCrest;

        private static readonly Expression<Func<Scenario, object>> ExpressionHeadPl3 = x =>
            x.HeadPl3;

        private static readonly Expression<Func<Scenario, object>> ExpressionHeadPl4 = x =>
            x.HeadPl4;

        private static readonly Expression<Func<Scenario, object>> ExpressionPolderLevel = x =>
            x.PolderLevel;

        private static readonly Expression<Func<Scenario, object>> ExpressionHeadPl2 = x =>
            x.HeadPl2;
    }
}
