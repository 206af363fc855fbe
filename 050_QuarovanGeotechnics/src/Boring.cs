/*
 * Wraps an XML-serializable BoringDefinition and exposes its fields as properties that raise
 * BeforeChange/AfterChange notifications around writes into that definition. Name, description, x
 * and y are held in local fields that take precedence over the definition's values, and their
 * setters never write back into the definition. Initialize copies the AvailableEntities choices
 * onto each measured row's Specified flags; the definition and XML constructors call it, and so
 * does every read of BoringDatarows. BoringLayers is rebuilt from the measured rows on each read,
 * and Clone round-trips the definition through ToXml before copying the local overrides.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Quarovan.Geographic;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using Context = Quarovan.Standard.Context;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// A Boring has
    /// <list type="bullet">
    /// <item> a 2D location in space, typically a RD-x world coordinate and RD-y world coordinate </item>
    /// <item> and a vertical profile</item>
    /// </list>
    /// and can be used in combination with a 1D or 2D spatial profile.
    /// </summary>
    [TrackChanges]
    public class Boring : IGeographicPoint, ICloneable, IVisibleEnabled, IName
    {
        /// <summary>
        /// Backing store for almost every property. It is held by reference, so setters here change
        /// the same object the caller passed in.
        /// </summary>
        private readonly BoringDefinition definition;

        /// <summary>
        /// Cleared and refilled on each BoringLayers read, so a list reference obtained earlier
        /// sees the new contents. Layer values are copies and are never written back into the
        /// measured rows.
        /// </summary>
        private readonly List<BoringLayer> boringLayers = new List<BoringLayer>();
        /// <summary>
        /// Passed to each BoringLayer to resolve soils by name, and handed unchanged to clones, so
        /// a boring and its clones share one soil list.
        /// </summary>
        private readonly SoilList soilList = new SoilList();
        /// <summary>
        /// Local override of the definition's name; the Name getter falls back to definition.Name
        /// when this is null or empty.
        /// </summary>
        private string name;
        /// <summary>
        /// Null means "use definition.Xworld". Only the constructors without a definition leave it
        /// null; the other two copy Xworld into it.
        /// </summary>
        private double? x;
        private double? y;

        /// <summary>
        /// Replaced by Identification1 in the definition-based constructors, which may leave it
        /// null.
        /// </summary>
        private string description = "";

        /// <summary>
        /// Constructs an empty Boring instance
        /// </summary>
        public Boring() : this(new SoilList()) {}

        /// <summary>
        /// Constructs an empty Boring instance
        /// </summary>
        public Boring(SoilList soils)
        {
            // Checked before anything else, so no half-built instance exists when it throws.
            if (soils == null)
            {
                throw new ArgumentNullException(nameof(soils));
            }
            soilList = soils;
            // A fresh definition has no measured data to align, so Initialize is not called here.
            definition = new BoringDefinition();
            name = definition.Name;
            // The fallback name is stored only locally; definition.Name itself stays empty.
            if (string.IsNullOrEmpty(name))
            {
                name = "Boring";
            }
        }

        /// <summary>
        /// Instantiates a Boring instance from an existing boring definition
        /// </summary>
        /// <param name="boringDefinition">boring definition</param>
        /// <param name="soils">collection of all soils that are used for this instance</param>
        public Boring(BoringDefinition boringDefinition, SoilList soils)
        {
            //the boring definition describes the generated xml and may not contain any business logic
            //but is mainly used to generate the xml

            if (soils == null)
            {
                throw new ArgumentNullException(nameof(soils));
            }
            soilList = soils;
            // Not null-checked; a null boringDefinition fails on the next line with a
            // NullReferenceException.
            definition = boringDefinition;
            name = definition.Name;
            description = definition.Identification1;
            x = definition.Xworld;
            y = definition.Yworld;

            // Aligns the rows' Specified flags with the loaded AvailableEntities before anything
            // reads them.
            Initialize();
        }

        /// <summary>
        /// Instantiates a Boring instance from an existing xml
        /// </summary>
        /// <param name="xml">xml-string that is serialized as a Boring definition</param>
        /// <param name="soils">collection of all soils that are used for this instance</param>
        public Boring(string xml, SoilList soils)
        {
            if (soils == null)
            {
                throw new ArgumentNullException(nameof(soils));
            }
            soilList = soils;
            // A null xml string fails inside Encoding.GetBytes with an ArgumentNullException.
            using (var inputStream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                // This local x shadows the field, which is why the field is written as this.x
                // below.
                var x = new XmlSerializer(typeof(BoringDefinition));
                // Malformed or non-matching XML makes Deserialize throw an
                // InvalidOperationException, and the constructor fails.
                definition = (BoringDefinition)x.Deserialize(inputStream);
                name = definition.Name;
                description = definition.Identification1;
                this.x = definition.Xworld;
                y = definition.Yworld;
            }
            Initialize();
        }

        /// <summary> Description of soil; also containing extra retrieval information </summary>
        [PropertyOrder(1, 0)]
        [Label("Description")]
        public string Description
        {
            get => description;
            set => DataEventPublisherHelper.SetAndNotify2(this, out description, value, b => b.Description, true, true);
        }

        /// <summary>
        /// Takes the first row's TopLevel, so it relies on the rows being ordered from the top
        /// down; with no rows it returns 0. Example: rows 0..-2 and -2..-5 give Top 0 and Bottom
        /// -5.
        /// </summary>
        [PropertyOrder(1, 3)]
        [Label("Top")]
        [Format("F2")]
        [Unit(UnitType.Length)]
        public double Top => definition.MeasuredData.Count > 0 ? definition.MeasuredData.First().TopLevel : 0;

        /// <summary>
        /// Takes the last row's BottomLevel, mirroring Top; with no rows it returns 0.
        /// </summary>
        [PropertyOrder(1, 4)]
        [Label("Bottom")]
        [Format("F2")]
        [Unit(UnitType.Length)]
        public double Bottom => definition.MeasuredData.Count > 0 ? definition.MeasuredData.Last().BottomLevel : 0;


        [Label("Measured data")]
        [Validate]
        public List<BoringDatarow> BoringDatarows
        {
            get
            {
                // Runs on every read, so the flags reflect AvailableEntities changes made since
                // the last access.
                Initialize();
                return definition.MeasuredData;
            }
            set
            {
                // The property name is derived from the lambda and used as the change notification
                // key.
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.BoringDatarows);
                DataEventPublisher.BeforeChange(this, propname);
                // Initialize is not called here, so the new rows' flags are refreshed only on the
                // next read.
                definition.MeasuredData = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        /// <summary>
        /// Gets the boring profile 
        /// </summary>
        public List<BoringLayer> BoringLayers
        {
            get
            {
                // Each read replaces the previous layer objects, so edits made to earlier layers
                // are lost.
                SynchronizeBoringLayers();
                return boringLayers;
            }
        }

        [Label("Available entities")]
        public BoringAvailableEntities AvailableEntities
        {
            get => definition.AvailableEntities;
            // Changing the entities does not update the rows' flags until BoringDatarows is read
            // again.
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.AvailableEntities);
                DataEventPublisher.BeforeChange(this, propname);
                definition.AvailableEntities = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        [Label("Date")]
        public string Date
        {
            get => definition.Date;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.Date);
                DataEventPublisher.BeforeChange(this, propname);
                definition.Date = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        [Unit(UnitType.Length)]
        [Translation("BoringGroundLevel")]
        public double GroundLevel
        {
            get => definition.GroundLevel;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.GroundLevel);
                DataEventPublisher.BeforeChange(this, propname);
                definition.GroundLevel = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        public bool NoRealLevel
        {
            get => definition.NoRealLevel;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.NoRealLevel);
                DataEventPublisher.BeforeChange(this, propname);
                definition.NoRealLevel = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        [Unit(UnitType.Length)]
        public double GroundWaterLevel
        {
            get => definition.GroundWaterLevel;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.GroundWaterLevel);
                DataEventPublisher.BeforeChange(this, propname);
                definition.GroundWaterLevel = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        public string BoringType
        {
            get => definition.BoringType;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.BoringType);
                DataEventPublisher.BeforeChange(this, propname);
                definition.BoringType = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        public BoringBoringMethod BoringMethod
        {
            get => definition.BoringMethod;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.BoringMethod);
                DataEventPublisher.BeforeChange(this, propname);
                definition.BoringMethod = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        public BoringMeasurementCodeType MeasurementCodeType
        {
            get => definition.MeasurementCodeType;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.MeasurementCodeType);
                DataEventPublisher.BeforeChange(this, propname);
                definition.MeasurementCodeType = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        public string FileDate
        {
            get => definition.FileDate;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.FileDate);
                DataEventPublisher.BeforeChange(this, propname);
                definition.FileDate = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        public double PreExcavation
        {
            get => definition.PreExcavation;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.PreExcavation);
                DataEventPublisher.BeforeChange(this, propname);
                definition.PreExcavation = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        [Unit(UnitType.Length)]
        public double BoringDiameter
        {
            get => definition.BoringDiameter;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.BoringDiameter);
                DataEventPublisher.BeforeChange(this, propname);
                definition.BoringDiameter = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        [XmlAttribute]
        public double TopVoid
        {
            get => definition.TopVoid;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.TopVoid);
                DataEventPublisher.BeforeChange(this, propname);
                definition.TopVoid = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        public double BottomVoid
        {
            get => definition.BottomVoid;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.BottomVoid);
                DataEventPublisher.BeforeChange(this, propname);
                definition.BottomVoid = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        [Unit(UnitType.TinyLength)]
        public double MedianVoid
        {
            get => definition.MedianVoid;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.MedianVoid);
                DataEventPublisher.BeforeChange(this, propname);
                definition.MedianVoid = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        /// <summary> Volumetric weight in saturated state </summary>
        [Unit(UnitType.Weight)]
        public double GammaSatVoid
        {
            get => definition.GammaSatVoid;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.GammaSatVoid);
                DataEventPublisher.BeforeChange(this, propname);
                definition.GammaSatVoid = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        /// <summary> Volumetric weight in unsaturated state </summary>
        [Unit(UnitType.Weight)]
        public double GammaUnsatVoid
        {
            get => definition.GammaUnsatVoid;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.GammaUnsatVoid);
                DataEventPublisher.BeforeChange(this, propname);
                definition.GammaUnsatVoid = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        public string FixedHorizontalLevel
        {
            get => definition.FixedHorizontalLevel;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.FixedHorizontalLevel);
                DataEventPublisher.BeforeChange(this, propname);
                definition.FixedHorizontalLevel = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        [XmlAttribute]
        public string Company
        {
            // Maps to CompanyId in the definition, not to a field named Company.
            get => definition.CompanyId;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.Company);
                DataEventPublisher.BeforeChange(this, propname);
                definition.CompanyId = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        /// <summary>
        /// Read-only pass-through of the definition's LevelText.
        /// </summary>
        public string ZcoordinateSystem => definition.LevelText;

        public string XyCoordinateSystem => definition.XYCoordinateSystem;

        [PropertyOrder(1, 1)]
        [Label("X (RD)")]
        [Format("F3")]
        [Unit(UnitType.Length)]
        public double X
        {
            // Setting X updates only the local field, so ToXml keeps the definition's original
            // Xworld.
            get => x ?? definition.Xworld;
            set => DataEventPublisherHelper.SetAndNotify2(this, out x, value, b => b.X, true, true);
        }

        [PropertyOrder(1, 2)]
        [Label("Y (RD)")]
        [Format("F3")]
        [Unit(UnitType.Length)]
        public double Y
        {
            // Same rule as X: the definition's Yworld is not updated by this setter.
            get => y ?? definition.Yworld;
            set => DataEventPublisherHelper.SetAndNotify2(this, out y, value, b => b.Y, true, true);
        }

        [PropertyOrder(0, 0)]
        [Label("Name")]
        public string Name
        {
            // An empty local name counts as unset, so the definition's name is shown instead.
            get => !string.IsNullOrEmpty(name) ? name : definition.Name;
            set
            {
                var propname = StaticReflection.GetMemberName<Boring>(this, b => b.Name);
                DataEventPublisher.BeforeChange(this, propname);
                // Assigning null stores the definition's name rather than null.
                name = value ?? definition.Name;
                DataEventPublisher.AfterChange(this, propname);
            }
        }

        /// <summary> Returns the Xml representation of this BoringDefinition </summary>
        /// <returns></returns>
        public string ToXml()
        {
            // Serializes only the definition, so local name, description, X and Y overrides are
            // absent from the XML output.
            using (var outputStream = new MemoryStream())
            {
                var xmlSerializer = new XmlSerializer(typeof(BoringDefinition));
                xmlSerializer.Serialize(XmlWriter.Create(outputStream), definition);
                return Encoding.UTF8.GetString(outputStream.ToArray());
            }
        }

        /// <summary>
        /// Computes GammaSatSpecified, GammaUnsatSpecified and SandMedianSpecified
        /// </summary>
        public void Initialize()
        {
            // When any of these is null, the method returns and leaves each row's flags as they
            // were.
            if (definition.AvailableEntities == null || definition.AvailableEntities.AvailableEntity == null || definition.MeasuredData == null)
            {
                return;
            }
            // Each flag is true when any entity matches, and the same value is applied to all rows
            // alike.
            bool isset = AvailableEntities.AvailableEntity.Any(e => e.Value == BoringEntity.GamSat);
            bool isset2 = AvailableEntities.AvailableEntity.Any(e => e.Value == BoringEntity.GamUnsat);
            bool isset3 = AvailableEntities.AvailableEntity.Any(e => e.Value == BoringEntity.SandMedian);
            foreach (var row in definition.MeasuredData)
            {
                row.GammaSatSpecified = isset;
                row.GammaUnsatSpecified = isset2;
                row.SandMedianSpecified = isset3;
            }
        }


        /// <summary>
        /// Validates the boring measurements, to see if they lie within the specified boring bottom and top level.
        /// </summary>
        /// <returns>Array containing properly formatted validation result messages</returns>
        [Validate]
        public ValidationResult[] ValidateBoringLevels()
        {
            if (!AreDataRowsOk())
            {
                string format = LocalizationManager.GetTranslatedText(this, "BoringLayersIncorrect");
                // Formats the message with the name field, not the Name property, so the
                // definition-name fallback is not used here.
                var message = string.Format(format, name);
                var result = new ValidationResult(ValidationResultType.Error, message, this);
                return new[] { result };
            }
            // An empty array means the levels passed the check.
            return new ValidationResult[0];
        }

        /// <summary>
        /// <see cref="object.ToString"/>
        /// </summary>
        /// <returns>see base method</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Round-tripping through XML gives the clone its own definition while it still shares this
        /// soil list.
        /// </summary>
        public object Clone()
        {
            var clone = new Boring(ToXml(), soilList);
            if (name != null)
            {
                // Goes through the Name setter, so the clone raises change notifications for it.
                clone.Name = name;
            }
            if (description != null)
            {
                clone.Description = description;
            }
            if (x != null)
            {
                // X and Y are copied straight into the clone's fields, without notifications.
                clone.x = x;
            }
            if (y != null)
            {
                clone.y = y;
            }
            return clone;
        }

        /// <summary>
        /// Tells if the property is visible in the IVisibleEnabled context
        /// </summary>
        /// <param name="property">property to check</param>
        /// <returns>true: visible, false: not visible</returns>
        public bool IsVisible(string property)
        {
            // Every property is reported as visible, whatever its name.
            return true;
        }
        /// <summary>
        /// Tells if the property is enabled in the IVisibleEnabled context
        /// </summary>
        /// <param name="property">property to check</param>
        /// <returns>true: enabled, false: not enabled</returns>
        public bool IsEnabled(string property)
        {
            bool? enabled = CheckContextForEnabled(property);
            // With no current context the result is null, and null counts as enabled.
            return !enabled.HasValue || enabled.Value;
        }

        #region Private methods
        /// <summary>
        /// Checks each row's top and bottom level against every row, so the cost grows with the
        /// square of the row count.
        /// </summary>
        private bool AreDataRowsOk()
        {
            bool ok = true;

            // Each access to BoringDatarows reruns Initialize before returning the rows.
            foreach (BoringDatarow row in BoringDatarows)
            {
                ok = IsLevelCorrect(row.TopLevel);
                if (ok)
                {
                    ok = IsLevelCorrect(row.BottomLevel);
                }
                if (!ok)
                {
                    // Stops at the first row that overlaps, so ok stays false.
                    break;
                }
            }

            return ok;
        }

        private bool IsLevelCorrect(double level)
        {
            bool ok = true;
            foreach (BoringDatarow row in BoringDatarows)
            {
                // A level fails only when it lies strictly inside a row's span (below its top and
                // above its bottom), so shared boundaries pass. Example: for rows 0..-2 and
                // -1..-3, the level -2 lies between -1 and -3, so the check fails.
                ok = !(level < row.TopLevel) || !(level > row.BottomLevel);
                if (!ok)
                {
                    break;
                }
            }
            return ok;
        }

        private bool? CheckContextForEnabled(string property)
        {
            if (Context.CurrentContext == null)
            {
                return null;
            }
            // Defers to the current context, which may return null for "no opinion".
            return Context.CurrentContext.IsEnabled(this, property);
        }

        private void SynchronizeBoringLayers()
        {
            // Cleared first, so rows removed from the definition do not leave stale layers behind.
            boringLayers.Clear();
            foreach (var datarow in definition.MeasuredData)
            {
                // One layer is created per row in row order, and each looks up its soil in the
                // shared list.
                var layer = new BoringLayer(soilList, datarow);
                boringLayers.Add(layer);
            }
        }

        #endregion

    }
}
