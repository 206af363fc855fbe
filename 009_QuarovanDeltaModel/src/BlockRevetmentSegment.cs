/*
 * Holds the data of one block revetment stretch: its start and end position, a revetment profile,
 * clay and harbour properties, and assessment answers. Most setters go through SetAndNotify, and
 * the Z setters wrap the point change in BeforeChange and AfterChange calls, so listeners see each
 * edit. CopyTo and Clone build a copy with its own cloned profile. CompareTo orders segments by
 * start X, and AddTo appends the segment's points to a surface line so that segments added in turn
 * form one polyline.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// Block revetment segment
    /// </summary>
    public class BlockRevetmentSegment : RevetmentSegment, IComparable<BlockRevetmentSegment>, ICloneable<BlockRevetmentSegment>
    {

        /// <summary>
        /// A new segment starts with the guideline answer open (question mark) and with moderate
        /// clay quality.
        /// </summary>
        private YesNoQuestionMark accordingToGuideLines = YesNoQuestionMark.QuestionMark;
        private double clayLayerThickness;
        private ClayQualityType clayQuality = ClayQualityType.MODERATE;
        private ControllerJudgementType controllerJudgement;
        private bool isHavendam;
        private string opmerking = String.Empty;
        /// <summary>
        /// Not serialized, hidden from property grids and not copied by CopyTo, so a clone starts
        /// without an owner.
        /// </summary>
        private object owner;

        /// <summary>
        /// Each segment creates its own profile with the nine default layers, so a new segment does
        /// not share layers with another.
        /// </summary>
        private BlockRevetmentProfile blockRevetmentProfile = new BlockRevetmentProfile();
        private UpperTransitionConstructionType upperTransitionConstruction = UpperTransitionConstructionType.a0;

        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public object Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this segment is a Harbour and contains a Havendam.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this segment is a Havendam; otherwise, <c>false</c>.
        /// </value>
        [Category("Properties")]
        [Label("Havendam")]
        [PropertyOrder(3, 1)]
        [Description("Havendam")]
        [Clearable]
        public bool IsHavendam
        {
            get { return isHavendam; }
            set
            {
                // SetAndNotify raises the change events around the field assignment; the other
                // notifying setters in this class follow the same pattern.
                this.SetAndNotify(x => isHavendam = x, value, s => s.IsHavendam);
            }
        }

        [Category("Properties")]
        [Label("UpperTransitionConstruction")]
        [PropertyOrder(3, 2)]
        [Description("UpperTransitionConstruction")]
        [Clearable]
        public UpperTransitionConstructionType UpperTransitionConstruction
        {
            get
            {
                return upperTransitionConstruction;
            }
            set
            {
                this.SetAndNotify(x => upperTransitionConstruction = x, value, s => s.UpperTransitionConstruction);
            }
        }

        /// <summary>
        /// Gets or sets the block revetment profile.
        /// </summary>
        /// <value>
        /// The block revetment profile.
        /// </value>
        [Browsable(true)]
        [Validate]
        public BlockRevetmentProfile BlockRevetmentProfile
        {
            get { return blockRevetmentProfile; }
            set { this.SetAndNotify(x => blockRevetmentProfile = x, value, s => s.BlockRevetmentProfile); }
        }

        [PropertyOrder(4, 0)]
        [Description("Opmerking")]
        [Label("Opmerking")]
        public string Opmerking
        {
            get { return opmerking; }
            set
            {
                this.SetAndNotify(v => opmerking = v, value, s => s.Opmerking);
            }
        }

        /// <summary>
        /// Shown in centimetres with three decimals; the Minimum and Maximum attributes declare
        /// bounds of 0 and 1e9, each with a 1e-6 tolerance.
        /// </summary>
        [Unit(UnitType.Length, GeometryLengthUnit.cm)]
        [Category("Sand")]
        [Minimum(0, true, 1e-6)]
        [Maximum(1e9, true, 1e-6)]
        [Format("F3")]
        [Label("Clay Layer Thickness")]
        [Description("Clay Layer Thickness")]
        public double ClayLayerThickness
        {
            get { return clayLayerThickness; }
            set
            {
                this.SetAndNotify(x => clayLayerThickness = x, value, s => s.ClayLayerThickness);
            }
        }

        [Category("Clay")]
        [Description("KleiKwaliteit")]
        [Label("KleiKwaliteit")]
        public ClayQualityType ClayQuality
        {
            get { return clayQuality; }
            set
            {
                this.SetAndNotify(x => clayQuality = x, value, s => s.ClayQuality);
            }
        }

        public YesNoQuestionMark AccordingToGuideLines
        {
            get { return accordingToGuideLines; }
            set
            {
                this.SetAndNotify(x => accordingToGuideLines = x, value, s => s.AccordingToGuideLines);
            }
        }

        public ControllerJudgementType ControllerJudgement
        {
            get { return controllerJudgement; }
            set { this.SetAndNotify(x => controllerJudgement = x, value, s => s.ControllerJudgement); }
        }

        /// <summary>
        /// Plain auto-property: unlike its neighbours, setting it raises no change events.
        /// </summary>
        public BlockRevetmentCastedType Casted { get; set; }

        /// <summary>
        /// StartZ and EndZ store nothing of their own; they read and write the Z of the inherited
        /// first and last points and are left out of XML.
        /// </summary>
        [Category("Position")]
        [Format("F2")]
        [PropertyOrder(1, 2)]
        [XmlIgnore]
        [Unit(UnitType.Length)]
        public double StartZ
        {
            get { return firstPoint.Z; }
            set
            {
                // The point is changed between BeforeChange and AfterChange, so listeners are
                // called once before and once after the new Z is set.
                DataEventPublisher.BeforeChange(this, s => s.StartZ);
                firstPoint.Z = value;
                DataEventPublisher.AfterChange(this, s => s.StartZ);
            }
        }

        [XmlIgnore]
        [Category("Position")]
        [Format("F2")]
        [Unit(UnitType.Length)]
        [PropertyOrder(1, 4)]
        public double EndZ
        {
            get { return lastPoint.Z; }
            set
            {
                DataEventPublisher.BeforeChange(this, s => s.EndZ);
                lastPoint.Z = value;
                DataEventPublisher.AfterChange(this, s => s.EndZ);
            }
        }

        [Browsable(false)]
        public override ISegmentDescription SegmentDescription
        {
            get { return BlockRevetmentProfile; }
            set
            {
                // A value of any other type, null included, is ignored and the current profile
                // stays in place.
                if (value is BlockRevetmentProfile)
                {
                    BlockRevetmentProfile = (BlockRevetmentProfile) value;
                }
            }
        }

        public void CopyTo(BlockRevetmentSegment target)
        {
            // StartZ and EndZ go through their properties and raise change events on the target;
            // the values after the positions are written straight to fields, without notification.
            target.StartX = StartX;
            target.StartZ = StartZ;
            target.EndX = EndX;
            target.EndZ = EndZ;

            // The profile is cloned so the target gets its own layers, and editing one segment's
            // profile does not change the other's.
            target.blockRevetmentProfile = blockRevetmentProfile.Clone() as BlockRevetmentProfile;
            target.isHavendam = isHavendam;
            target.upperTransitionConstruction = upperTransitionConstruction;
            target.opmerking = opmerking;
            target.clayLayerThickness = clayLayerThickness;
            target.clayQuality = clayQuality;
            target.accordingToGuideLines = accordingToGuideLines;
            target.controllerJudgement = controllerJudgement;
            target.Casted = Casted;

        }

        public BlockRevetmentSegment Clone()
        {
            var newBlockRevetmentSegment = new BlockRevetmentSegment();
            CopyTo(newBlockRevetmentSegment);
            return newBlockRevetmentSegment;
        }

        public int CompareTo(BlockRevetmentSegment other)
        {
            // Orders by start X only, so two segments with equal StartX compare as 0 whatever
            // their other values.
            return StartX.CompareTo(other.StartX);
        }

        /// <summary>
        /// On an empty line the start point goes in first, and then the end point is always added.
        /// Example: three segments added in turn to an empty line give four points, the first
        /// segment's start followed by each segment's end.
        /// </summary>
        internal void AddTo(LocalizedGeometryPointString surfaceLine)
        {
            if (surfaceLine.Points.Count == 0)
            {
                surfaceLine.Points.Add(firstPoint);
            }

            // The start point of a later segment is not added, so the line is continuous only
            // where each segment starts at the previous segment's end.
            surfaceLine.Points.Add(lastPoint);
        }
    }
}
