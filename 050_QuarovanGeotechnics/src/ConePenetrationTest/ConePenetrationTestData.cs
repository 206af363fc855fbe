/*
 * Wraps an XML-serializable cone penetration test record and exposes its fields as properties,
 * with change notification, for display and editing. Most setters write through to the wrapped
 * definition between BeforeChange and AfterChange calls. Name, X, Y, Description and ConeType are
 * held on the wrapper itself and fall back to the definition where a getter allows. Reading the
 * measured rows runs Initialize, which sets per-row "specified" flags from the available entities
 * and, once per assigned list, drops rows lacking a level or cone resistance. Validation, the
 * water level derived from pore pressure, and XML round-tripping for cloning all build on that
 * cleaned row list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Quarovan.Geotechnics.Xsd;
using Quarovan.Geographic;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.ConePenetrationTest
{
    /// <summary>
    /// Class is change-tracked; property setters report edits either through DataEventPublisher
    /// directly or through SetAndNotify2, so undo and refresh logic sees every write.
    /// </summary>
    [TrackChanges]
    public class ConePenetrationTestData : IGeographicPoint, IGeographic, IName, ICloneable, IVisibleEnabled
    {
        #region Private fields
        /// <summary>
        /// The wrapped serializable record that holds nearly all test data; assigned once by each
        /// constructor and never replaced, only mutated through the setters.
        /// </summary>
        private readonly CPTDefinition definition;
        private ConeType coneType;
        private bool essentialVoidsAreRemoved;
        /// <summary>
        /// Wrapper-level name that takes precedence over the definition's name when non-empty; it
        /// is not written back into the definition, so ToXml does not carry it.
        /// </summary>
        private string name;
        /// <summary>
        /// Cache guard for WaterLevelFromU2; cleared when a new row list is assigned so the derived
        /// level is recomputed on the next read.
        /// </summary>
        private bool waterLevelDeterminedFromU2;
        private double waterLevelFromU2;
        /// <summary>
        /// Null means "use the definition's world coordinate"; a non-null value overrides it
        /// without changing the definition.
        /// </summary>
        private double? x;
        private double? y;
        private string description = "";

        #endregion

        #region (Class) Properties

        [PropertyOrder(1, 0)]
        [Label("Description")]
        public string Description
        {
            get
            {
                // Kept only on the wrapper, not in the definition, so Clone copies it explicitly.
                return description;
            }
            set
            {
                this.SetAndNotify2(out description, value, cpt => cpt.Description);
            }
        }

        [Label("Top")]
        [Format("F2")]
        [PropertyOrder(1, 3)]
        [ReadOnly(true)]
        [Unit(UnitType.Length)]
        public double Top
        {
            get
            {
                // Same source as GroundLevel, exposed separately as a read-only display value.
                return definition.GroundLevel;
            }
        }

        [PropertyOrder(1, 4)]
        [Unit(UnitType.Length)]
        [Label("Bottom")]
        [Format("F2")]
        [ReadOnly(true)]
        public double Bottom
        {
            get
            {
                // Level of the last row, the deepest point when rows are in decreasing-level
                // order; an empty list gives 0.0 rather than throwing.
                return definition.MeasuredData.Count > 0 ? definition.MeasuredData.Last().Level : 0.0;
            }
        }

        [Label("Measured data")]
        [Browsable(true)]
        [ReadOnly(true)]
        public DelegatedList<CPTDatarow> CPTDatarows
        {
            get
            {
                // Running Initialize on every read keeps row flags in step with AvailibleEntities
                // and removes void rows the first time a newly assigned list is read.
                Initialize();
                return definition.MeasuredData;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.CPTDatarows);
                DataEventPublisher.BeforeChange(this, propertyName);
                // The new list is not initialized here; its flags and voids are handled on the
                // next read of this property.
                definition.MeasuredData = value;
                // Resetting both guards makes the next read of the rows redo void removal and the
                // next read of WaterLevelFromU2 recompute from the new list.
                essentialVoidsAreRemoved = false;
                waterLevelDeterminedFromU2 = false;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        public CPTAvailibleEntities AvailibleEntities
        {
            get
            {
                return definition.AvailibleEntities;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.AvailibleEntities);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.AvailibleEntities = value;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [Label("Project name")]
        [ReadOnly(true)]
        public string ProjectName
        {
            get
            {
                return definition.Projectname;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.ProjectName);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.Projectname = value;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [ReadOnly(true)]
        public CPTTimeOrderType TimeOrderType
        {
            get
            {
                return definition.TimeOrderType;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.TimeOrderType);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.TimeOrderType = value;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [ReadOnly(true)]
        public bool IsElectronicType
        {
            get
            {
                return definition.IsElectronicType;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.IsElectronicType);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.IsElectronicType = value;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [ReadOnly(true)]
        public bool IsQceEquivalentWanted
        {
            get
            {
                return definition.IsQceEquivalentWanted;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.IsQceEquivalentWanted);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.IsQceEquivalentWanted = value;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [ReadOnly(true)]
        public CPTXYCoordinateSystem XYCoordinateSystem
        {
            get
            {
                return definition.XYCoordinateSystem;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.XYCoordinateSystem);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.XYCoordinateSystem = value;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }
        
        [Label("Ground level")]
        [ReadOnly(true)]
        [Unit(UnitType.Length)]
        [Translation("CptGroundLevel")]
        public double GroundLevel
        {
            get
            {
                return definition.GroundLevel;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.GroundLevel);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.GroundLevel = value;
                // Setting the Specified flag follows the XmlSerializer convention, so the value is
                // written out by ToXml; without it the assignment would be dropped on
                // serialization.
                definition.GroundLevelSpecified = true;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [ReadOnly(true)]
        public bool IsGroundLevelMeasured
        {
            get
            {
                return definition.IsGroundLevelMeasured;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.IsGroundLevelMeasured);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.IsGroundLevelMeasured = value;
                definition.IsGroundLevelMeasuredSpecified = true;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [Label("Pre-excavation")]
        [ReadOnly(true)]
        [Unit(UnitType.Length)]
        public double PreExcavation
        {
            get
            {
                return definition.PreExcavation;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.PreExcavation);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.PreExcavation = value;
                definition.PreExcavationSpecified = true;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [Unit(UnitType.Length)]
        [ReadOnly(true)]
        public double WaterLevel
        {
            get
            {
                // An explicitly set water level wins; otherwise the level derived from the pore
                // pressure profile is used, which may be the pressure void value when no suitable
                // transition is found.
                return definition.WaterLevelSpecified ? definition.WaterLevel : WaterLevelFromU2;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.WaterLevel);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.WaterLevel = value;
                definition.WaterLevelSpecified = true;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }
        
        [Browsable(false)]
        [ReadOnly(true)]
        [Unit(UnitType.Length)]
        public double WaterLevelFromU2
        {
            // Computed once and cached; assigning a new row list recomputes it, but later edits to
            // the rows or the pressure void value do not.
            get
            {
                if (!waterLevelDeterminedFromU2)
                {
                    waterLevelFromU2 = DetermineWaterLevelFromU2();
                    waterLevelDeterminedFromU2 = true;
                }
                return waterLevelFromU2;
            }
        }
        
        [ReadOnly(true)]
        public CPTInterpretationModel InterpretationModel
        {
            get
            {
                return definition.InterpretationModel;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.InterpretationModel);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.InterpretationModel = value;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        public double LevelVoid
        {
            get
            {
                return definition.LevelVoid;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.LevelVoid);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.LevelVoid = value;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        public double qcVoid
        {
            get
            {
                return definition.qcVoid;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.qcVoid);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.qcVoid = value;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        public double FrictionVoid
        {
            get
            {
                return definition.FrictionVoid;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.FrictionVoid);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.FrictionVoid = value;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        public double WaterPressureVoid
        {
            get
            {
                return definition.WaterPressureVoid;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.WaterPressureVoid);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.WaterPressureVoid = value;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        public double FrictionNumberVoid
        {
            get
            {
                return definition.FrictionNumberVoid;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.FrictionNumberVoid);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.FrictionNumberVoid = value;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [ReadOnly(true)]
        [Label("Level Type")]
        public CPTLevelType LevelType
        {
            get
            {
                return definition.LevelType;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.LevelType);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.LevelType = value;
                // Marks the value as present for XML serialization, as the other Specified setters
                // do.
                definition.LevelTypeSpecified = true;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        [ReadOnly(true)]
        public bool IsInterpretationModelStressDependent
        {
            get
            {
                return definition.IsInterpretationModelStressDependent;
            }
            set
            {
                string propertyName = StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.IsInterpretationModelStressDependent);
                DataEventPublisher.BeforeChange(this, propertyName);
                definition.IsInterpretationModelStressDependent = value;
                definition.IsInterpretationModelStressDependentSpecified = true;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }
        
        public ConeType ConeType
        {
            get
            {
                return coneType;
            }
            set
            {
                this.SetAndNotify2(out coneType, value, cpt => cpt.ConeType);
            }
        }

        [Label("X")]
        [Format("F3")]
        [PropertyOrder(1, 1)]
        [Unit(UnitType.Length)]
        public double X
        {
            // The override takes precedence; with no override the definition's world X is read
            // live each time.
            get { return x ?? definition.XWorld; }
            set { this.SetAndNotify2(out x, value, cpt => cpt.X); }
        }

        [Label("Y")]
        [Format("F3")]
        [PropertyOrder(1, 2)]
        [Unit(UnitType.Length)]
        public double Y
        {
            get { return y ?? definition.YWorld; }
            set { this.SetAndNotify2(out y, value, cpt => cpt.Y); }
        }

        [Label("Name")]
        [PropertyOrder(0, 0)]
        [ReadOnly(true)]
        public virtual string Name
        {
            get
            {
                // An empty or null wrapper name falls through to the definition's name, so
                // clearing it restores the stored one.
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }

                return definition.Name;
            }
            set
            {
                this.SetAndNotify2(out name, value, cpt => cpt.Name);
            }
        }
        #endregion

        #region Constructors

        public ConePenetrationTestData()
        {
            definition = new CPTDefinition();
            // A fresh definition may carry no name, so "CPT" is used as the fallback display name.
            name = definition.Name;
            if (string.IsNullOrEmpty(name))
            {
                name = "CPT";
            }
        }

        public ConePenetrationTestData(CPTDefinition cptDefinition)
        {
            definition = cptDefinition;
            name = definition.Name;
            // Coordinates are copied into the overrides, so later changes to the definition's
            // world X/Y do not show through X and Y.
            x = definition.XWorld;
            y = definition.YWorld;
            Initialize();
        }

        public ConePenetrationTestData(string xml)
        {
            // The string is encoded as UTF-8 bytes so XmlSerializer can read it from a stream;
            // malformed XML makes Deserialize throw and no instance is created.
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                var s = new XmlSerializer(typeof(CPTDefinition));
                definition = (CPTDefinition)s.Deserialize(stream);
                name = definition.Name;
                x = definition.XWorld;
                y = definition.YWorld;
            }
            // Runs after deserialization so flags and void removal apply to the loaded rows
            // straight away.
            Initialize();
        }

        #endregion

        #region Public methods
        
        /// <summary>
        /// Serializes only the wrapped definition, so wrapper-only values (name override,
        /// Description, X/Y overrides, ConeType) are absent from the result.
        /// </summary>
        public string ToXml()
        {
            using (var stream = new MemoryStream())
            {
                var s = new XmlSerializer(typeof (CPTDefinition));
                s.Serialize(XmlWriter.Create(stream), definition);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
        
        public void Initialize()
        {
            // With no entity list or no rows there is nothing to flag; the removal guard stays
            // false, so a later call once the data is present still cleans the rows.
            if (definition.AvailibleEntities == null || definition.AvailibleEntities.AvailibleEntity == null || definition.MeasuredData == null)
            {
                return;
            }
            // Entity-to-flag mapping as coded: Friction sets FrictionNumberSpecified,
            // LocalFriction sets frictionSpecified, PorePressure sets WaterPressureSpecified.
            var hasFrictionRatio = definition.AvailibleEntities.AvailibleEntity.Any(e => e.Value == CPTEntity.Friction);
            var hasFriction = definition.AvailibleEntities.AvailibleEntity.Any(e => e.Value == CPTEntity.LocalFriction);
            var hasPorePressure = definition.AvailibleEntities.AvailibleEntity.Any(e => e.Value == CPTEntity.PorePressure);

            foreach (var dataRow in definition.MeasuredData)
            {
                dataRow.frictionSpecified = hasFriction;
                dataRow.FrictionNumberSpecified = hasFrictionRatio;
                dataRow.WaterPressureSpecified = hasPorePressure;
            }

            // Void removal happens at most once per assigned row list because the getter of the measured
            // rows calls this method on every access, and the removal loop itself reads that
            // getter.
            if (!essentialVoidsAreRemoved)
            {
                // The guard is set before the removal call, not after it, because
                // RemoveRecordsWithEssentialVoids reads CPTDatarows, which re-enters this method;
                // with the guard still false each re-entry would start removal again without end.
                essentialVoidsAreRemoved = true;
                RemoveRecordsWithEssentialVoids();
            }
        }

        /// <summary>
        /// Each message from AreDataRowsOk becomes an Error-level result with this object as its
        /// source; a list that passes every check gives an empty array.
        /// </summary>
        public ValidationResult[] ValidateCPTData()
        {
            return AreDataRowsOk().Select(error => new ValidationResult(ValidationResultType.Error, error, this)).ToArray();
        }

        public override string ToString()
        {
            return Name;
        }

        public object Clone()
        {
            // Round-trips the definition through XML to get an independent copy, then re-applies
            // the wrapper-only values that XML does not hold.
            var clone = new ConePenetrationTestData(ToXml());
            if (name != null)
            {
                // Goes through the Name setter, so the clone raises its own change notification
                // for the name.
                clone.Name = name;
            }
            if (description != null)
            {
                clone.Description = description;
            }
            if (x != null)
            {
                // Written to the field directly, so the clone keeps this instance's override,
                // which replaces the world coordinate copied in by the XML constructor.
                clone.x = x;
            }
            if (y != null)
            {
                clone.y = y;
            }
            return clone;
        }

        public bool IsVisible(string property)
        {
            return true;
        }

        public bool IsEnabled(string property)
        {
            // An active context decides first; only when none is set do the fixed rules below
            // apply.
            bool? contextValue = CheckContextForEnabled(property);
            if (contextValue != null)
            {
                return contextValue.Value;
            }
            // Name, ground level and pre-excavation come from the test file itself and are shown
            // as not editable; every other property is enabled.
            if (property == StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.Name) ||
                property == StaticReflection.GetMemberName<ConePenetrationTestData> (this, cpt => cpt.GroundLevel) ||
                property == StaticReflection.GetMemberName<ConePenetrationTestData>(this, cpt => cpt.PreExcavation))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs all four checks independently, so one row list can yield up to four messages; each
        /// message is formatted with the name field and, where relevant, the zero-based index of
        /// the first failing row.
        /// </summary>
        private IEnumerable<string> AreDataRowsOk()
        {
            var errorMessages = new List<string>();

            if (CPTDatarows.Count < 2)
            {
                string tooFewRecordsText = string.Format(LocalizationManager.GetTranslatedText(this, "CPTErrorTooFewRecords"), name);
                errorMessages.Add(tooFewRecordsText);
            }
            
            int zNotDecreasingErrorRow = GetFirstRecordWithNonDecreasingZ();
            if (zNotDecreasingErrorRow >= 0)
            {
                string zNotDecreasingText = string.Format(LocalizationManager.GetTranslatedText(this, "CPTErrorZNotDecreasing"), name, zNotDecreasingErrorRow);
                errorMessages.Add(zNotDecreasingText);
            }

            int negativeQcErrorRow = GetFirstRecordWithNegativeQc();
            if (negativeQcErrorRow >= 0)
            {
                string negativeQcText = string.Format(LocalizationManager.GetTranslatedText(this, "CPTErrorNegativeQcValues"), name, negativeQcErrorRow);
                errorMessages.Add(negativeQcText);
            }

            int extravagantZOrQcRow = GetFirstRecordWithExtravagantValuesForZorQc();
            if (extravagantZOrQcRow >= 0)
            {
                string extravagantZOrQcText = string.Format(LocalizationManager.GetTranslatedText(this, "CPTErrorZorQcValuesBeyondLimit"), name, extravagantZOrQcRow);
                errorMessages.Add(extravagantZOrQcText);
            }

            return errorMessages;
        }

        private int GetFirstRecordWithNonDecreasingZ()
        {
            int errorRow = -1;
            // Starts at 1 to compare each row with the one before; lists of zero or one row report
            // no error here.
            for (int indexRow = 1; indexRow < CPTDatarows.Count; indexRow++)
            {
                // Levels must not rise with depth. Example: levels 0.0, -1.0, -0.5 fail at index 2
                // because -1.0 < -0.5; equal consecutive levels pass.
                if (CPTDatarows[indexRow - 1].Level < CPTDatarows[indexRow].Level)
                {
                    errorRow = indexRow;
                    break;
                }
            }
            return errorRow;
        }

        private int GetFirstRecordWithExtravagantValuesForZorQc()
        {
            int errorRow = -1;
            for (int indexRow = 0; indexRow < CPTDatarows.Count; indexRow++)
            {
                // Bounds are inclusive at ±1e6, so a value of exactly 1e6 passes and anything
                // beyond either limit on level or cone resistance fails.
                if ((CPTDatarows[indexRow].Level > 1e6) || (CPTDatarows[indexRow].Level < -1e6) || 
                    (CPTDatarows[indexRow].qc > 1e6) || (CPTDatarows[indexRow].qc < -1e6))
                {
                    errorRow = indexRow;
                    break;
                }
            }
            return errorRow;
        }

        private void RemoveRecordsWithEssentialVoids()
        {
            // Walking from the end keeps indices of rows not yet visited unchanged when a row is
            // removed.
            for (int dataRowIndex = CPTDatarows.Count-1; dataRowIndex >= 0; dataRowIndex--)
            {
                // A row is dropped when its level or cone resistance is NaN; NaN in friction or
                // pore pressure does not remove it.
                if (Double.IsNaN(CPTDatarows[dataRowIndex].Level) || Double.IsNaN(CPTDatarows[dataRowIndex].qc))
                {
                    CPTDatarows.Remove(CPTDatarows[dataRowIndex]);
                }
            }
        }

        private int GetFirstRecordWithNegativeQc()
        {
            int errorRow = -1;
            for (int indexRow = 0; indexRow < CPTDatarows.Count; indexRow++)
            {
                // Zero is allowed; only strictly negative cone resistance is reported.
                if (CPTDatarows[indexRow].qc < 0.0)
                {
                    errorRow = indexRow;
                    break;
                }
            }
            return errorRow;
        }
        /// <summary>
        /// Scans rows top-down for the first point where pore pressure switches from absent or
        /// non-positive to present: the previous specified row is void or ≤ 0, this row is non-void
        /// and ≥ 0, and the next row is &gt; 0. Example: u2 values void, 0.0, 0.03 at levels -1.0,
        /// -1.5, -2.0 return -1.5. If no row qualifies, the pressure void value itself is returned.
        /// </summary>
        private double DetermineWaterLevelFromU2()
        {
            var previousPressure = WaterPressureVoid;
            foreach (var cptDataRow in CPTDatarows)
            {
                // Rows without a pore pressure reading are skipped and do not update
                // previousPressure, so the next specified row is compared with the last reading.
                if (!cptDataRow.WaterPressureSpecified)
                {
                    continue;
                }
                bool isFirstPressure = previousPressure == WaterPressureVoid
                                       || previousPressure <= 0;
                bool isCurrentPressure = cptDataRow.WaterPressure != WaterPressureVoid
                                         && cptDataRow.WaterPressure >= 0;

                // IndexOf gives the position of this row so its list successor can be examined;
                // that successor is checked whatever its own WaterPressureSpecified flag.
                int rowIndexOfNextRow = CPTDatarows.IndexOf(cptDataRow) + 1;
                CPTDatarow nextRow = rowIndexOfNextRow < CPTDatarows.Count
                                         ? CPTDatarows[rowIndexOfNextRow]
                                         : null;
                bool isNextPressure = nextRow != null && nextRow.WaterPressure > 0;
                if (isFirstPressure && isCurrentPressure && isNextPressure)
                {
                    return cptDataRow.Level;
                }
                previousPressure = cptDataRow.WaterPressure;
            }
            return WaterPressureVoid;
        }

        private bool? CheckContextForEnabled(string property)
        {
            // No active context means no override, and IsEnabled falls back to its own rules.
            if (Context.CurrentContext == null)
            {
                return null;
            }
            return Context.CurrentContext.IsEnabled(this, property);
        }
        #endregion
    }
}
