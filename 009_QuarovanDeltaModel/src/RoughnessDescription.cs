/*
 * Holds the revetment type, roughness factor and name of a roughness segment and raises
 * DataEventPublisher change events around each edit. Setting RoughnessType while
 * UseStandardRoughness is on also replaces Roughness with the standard value from
 * GetStandardRoughnessValue; with it off, Roughness keeps whatever was assigned. RevetmentString
 * is a text entry point that maps a few fixed labels, then enum names, to a RoughnessType.
 */
using System;
using Quarovan.Geotechnics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Validation;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// <see cref="RoughnessDescription"/> describes the type of an <see cref="RevetmentSegment"/>,
    /// the <see cref="RoughnessType"/> and the <see cref="Roughness"/>.
    /// </summary>
    public class RoughnessDescription : ISegmentDescription, ICloneable<ISegmentDescription>
    {
        

        /// <summary>
        /// The initializer sets RoughnessType before Roughness; a new description has
        /// UseStandardRoughness off, so the copied roughness is not overwritten by a standard
        /// value. Name and UseStandardRoughness are not copied, so the clone has the default name
        /// and standard roughness off.
        /// </summary>
        public ISegmentDescription Clone()
        {
            return new RoughnessDescription
                {
                    RoughnessType = RoughnessType, 
                    Roughness = Roughness
                };
        }

        /// <summary>
        /// Reads as the enum name of the current type. The setter writes the backing field directly
        /// rather than through RoughnessType, so Roughness is not refreshed from the standard table
        /// even when UseStandardRoughness is on.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string RevetmentString
        {
            get
            {
                return roughnessType.ToString();
            }
            set
            {
                DataEventPublisher.BeforeChange(this, x => x.RevetmentString);

                // Fixed labels are matched exactly, case included, and several labels can map to
                // one type: both "Grass" and "Gras, gezaaid" give GrassSown.
                switch (value)
                {
                    case ("Grass"):
                    case ("Gras, gezaaid"):
                        roughnessType = RoughnessType.GrassSown;
                        break;
                    case ("Doorgroeisteen, beton"):
                        roughnessType = RoughnessType.GrowthEnablingStoneConcrete;
                        break;
                    case ("Breuksteen, gepenetreerd met asfalt (patroonpenetratie)"):
                        roughnessType = RoughnessType.ArmourRockWithPatternPenetrationOfCementConcreteOrColloidalConcrete;
                        break;
                    case ("Paved"):
                        roughnessType = RoughnessType.BasaltSet;
                        break;
                    case("Asphalt"):
                        roughnessType = RoughnessType.AsphaltConcrete;
                        break;
                    // Any other text is parsed as a RoughnessType name by
                    // EnumSupport.StringToEnum; when that returns null an ArgumentException is
                    // thrown after BeforeChange has already been published, so no AfterChange
                    // follows.
                    default:
                        var val = EnumSupport.StringToEnum(value, typeof(RoughnessType));
                        if (val == null)
                        {
                            throw new System.ArgumentException("value " + value + " is not recoqnized as a roughnesstype");
                        }
                        roughnessType = (RoughnessType)val;
                        break;
                }

                DataEventPublisher.AfterChange(this, x => x.RevetmentString);
            }
        }

        /// <summary>
        /// Backing field for Roughness; the property declares a range of 0 to 1 through its
        /// attributes.
        /// </summary>
        double roughness;

        [Data, Label("Revetment type")]
        [Description("Revetment type")]
        [PropertyOrder(1,3)]
        public RoughnessType RoughnessType
        {
            get
            {
                return roughnessType;
            }
            // The standard roughness is applied between BeforeChange and AfterChange of the type,
            // so listeners of the type change also see the new roughness; for example, with
            // UseStandardRoughness on, choosing ArmourRockRubbleMound sets Roughness to 0.55.
            set
            {
                DataEventPublisher.BeforeChange(this, x => x.RoughnessType);

                roughnessType = value;
                if (useStandardRoughness)
                {
                    Roughness = GetStandardRoughnessValue();
                }
                DataEventPublisher.AfterChange(this, x => x.RoughnessType);
            }
        }            
        
        [Minimum(0.0)]
        [Maximum(1.0)]
        [Format("F2")]
        [PropertyOrder(1,2)]
        public double Roughness
        {
            get
            {
                return roughness;
            }
            set
            {
                // The value reaches the field through SetAndNotify's out parameter; nothing here
                // clamps it to the declared 0 to 1 range.
                DataEventPublisher.SetAndNotify(this, out roughness, value, rd=>rd.Roughness);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool UseStandardRoughness
        {
            get
            {
                return useStandardRoughness;
            }
            // Plain field write with no change event; it affects only later RoughnessType
            // assignments and does not recompute the current Roughness.
            set
            {
                useStandardRoughness = value;
            }
        }

        [Label("Name")]
        [Description("Name")]
        [PropertyOrder(0)]
        public string Name
        {
            get
            {
                return name;
            }
            // Assigning the same name returns early, so no BeforeChange and AfterChange pair is
            // raised when nothing changes.
            set
            {
                if (name == value)
                {
                    return;
                }
                DataEventPublisher.BeforeChange(this, x => x.Name);

                name = value;

                DataEventPublisher.AfterChange(this, x => x.Name);
            }
        }

        /// <summary>
        /// Maps each revetment type to its standard roughness factor, between 0.55 and 1.0 in the
        /// listed cases; a type without a case gets 0.0, so choosing such a type with standard
        /// roughness on sets Roughness to zero.
        /// </summary>
        private double GetStandardRoughnessValue()
        {
            switch (RoughnessType)
            {
                case RoughnessType.AsphaltConcrete:
                    return 1.0;
                case RoughnessType.MasticAsphalt:
                    return 1.0;
                case RoughnessType.ImpermeableStoneAsphalt:
                    return 1.0;
                case RoughnessType.OpenPrefabricatedStoneAsphaltMats:
                    return 0.9;
                case RoughnessType.OpenStoneAsphalt:
                    return 0.9;
                case RoughnessType.SandAsphaltTtemporaryOrInUnderLayer:
                    return 1.0;
                case RoughnessType.ArmourRockImpregnatedWithAsphaltFullAndSaturated:
                    return 0.8;
                case RoughnessType.BrickAndConcreteImpregnatedWithAsphaltFullAndSaturated:
                    return 1.0;
                case RoughnessType.ArmourRockImpregnatedWithAsphaltPatternPenetration:
                    return 0.7;
                case RoughnessType.ConcreteBlocksWithAngledCornersOrHoles:
                    return 0.9;
                case RoughnessType.ConcreteBlocksWithoutOpenings:
                    return 1.0;
                case RoughnessType.HaringmanBlocks:
                    return 0.9;
                case RoughnessType.DiabolBlocks:
                    return 0.8;
                case RoughnessType.OpenBlockMatsFilledWithGranularMaterial:
                    return 0.9;
                case RoughnessType.BlockMatsWithoutOpenings:
                    return 0.95;
                case RoughnessType.ConcreteSheetsOfCementConcreteOrClosedColloidalConcretePpouredInsStu:
                    return 1.0;
                case RoughnessType.ColloidalConcreteOpenStructure:
                    return 1.0;
                case RoughnessType.ConcreteSheetsPrefab:
                    return 1.0;
                case RoughnessType.GrowthEnablingStoneConcrete:
                    return 0.95;
                case RoughnessType.ArmourRockImpregnatedWithCementConcreteOrColloidalConcreteFullAndSaturated:
                    return 0.8;
                case RoughnessType.ArmourRockWithPatternPenetrationOfCementConcreteOrColloidalConcrete:
                    return 0.7;
                case RoughnessType.GrassSown:
                    return 1.0;
                case RoughnessType.GrassSodsOrSownInArtificialMats:
                    return 1.0;
                case RoughnessType.RubbleOfCoarseGravelAndOtherGranularMaterials:
                    return 0.8;
                case RoughnessType.CoarseGranularMaterialsQuarryStonePackedInMetalGauze:
                    return 0.7;
                case RoughnessType.FineGranularMaterialsSandGravelPackedInGeotextile:
                    return 0.9;
                case RoughnessType.ArmourRockRubbleMound:
                    return 0.55;
                case RoughnessType.BasaltSet:
                    return 0.9;
                case RoughnessType.BasaltSetImpregnatedWithPouredAsphalt:
                    return 0.95;
                case RoughnessType.BasaltSetImpregnatedWithColloidalConcreteOrCementConcrete:
                    return 0.95;
                case RoughnessType.Basalton:
                    return 0.9;
                case RoughnessType.PITPolygonPiles:
                    return 0.9;
                case RoughnessType.Hydroblock:
                    return 0.9;
                case RoughnessType.ConcretePilesOrOtherNonRectangularBlocksImpregnatedWithPouredAsphalt:
                    return 1.0;
                case RoughnessType.BasaltonImpregnatedWithPouredAsphalt:
                    return 1.0;
                case RoughnessType.PITPolygonPilesImpregnatedWithPouredAsphalt:
                    return 1.0;
                case RoughnessType.HydroblockImpregnatedWithPouredAsphalt:
                    return 1.0;
                case RoughnessType.ConcretePilesOrOtherNonRectangularBlocksImpregnatedWithConcrete:
                    return 1.0;
                case RoughnessType.BasaltonImpregnatedWithConcrete:
                    return 1.0;
                case RoughnessType.NaturalStoneSetNoordseOrDrentseStone:
                    return 0.75;
                case RoughnessType.Vilvoordse:
                    return 0.85;
                case RoughnessType.Lessinische:
                    return 0.85;
                case RoughnessType.Doornikse:
                    return 0.9;
                case RoughnessType.SmallGranite:
                    return 0.9;
                case RoughnessType.Granite:
                    return 0.95;
                case RoughnessType.NaturalStoneSetAndImpregnatedWithPouredAsphalt:
                    return 0.85;
                case RoughnessType.VilvoordseImpregnatedWithPouredAsphalt:
                    return 0.95;
                case RoughnessType.LessinischeImpregnatedWithPouredAsphalt:
                    return 1.0;
                case RoughnessType.DoornikseImpregnatedWithPouredAsphalt:
                    return 1.0;
                case RoughnessType.SmallGraniteImpregnatedWithPouredAsphalt:
                    return 1.0;
                case RoughnessType.GraniteImpregnatedWithPouredAsphalt:
                    return 1.0;
                case RoughnessType.NaturalStoneSetAndImpregnatedWithConcrete:
                    return 0.85;
                case RoughnessType.VilvoordseImpregnatedWithConcrete:
                    return 0.95;
                case RoughnessType.LessinischeImpregnatedWithConcrete:
                    return 1.0;
                case RoughnessType.DoornikseImpregnatedWithConcrete:
                    return 1.0;
                case RoughnessType.PetitGranietImpregnatedWithConcrete:
                    return 1.0;
                case RoughnessType.GranietImpregnatedWithConcrete:
                    return 1.0;
                case RoughnessType.KoperslakBlocks:
                    return 1.0;
                case RoughnessType.NaturalRubbleMoundOfRock:
                    return 0.55;
                case RoughnessType.KlinkersConcreteOrBrick:
                    return 1.0;
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Holds the enum's zero value until a type is assigned.
        /// </summary>
        private RoughnessType roughnessType;
        private bool useStandardRoughness;
        /// <summary>
        /// Name used until one is set; the RoughnessZone constructor replaces it with an empty
        /// string.
        /// </summary>
        private string name = "Unknown roughness";

        
    }
}
