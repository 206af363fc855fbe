using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// The type of layer a block revetment can have
    /// </summary>
    public enum BlockRevetmentLayerType
    {
        /// <summary>
        /// None
        /// </summary>
        None=0,
        /// <summary>
        /// Top Layer
        /// </summary>
        TopLayer,
        /// <summary>
        /// GeoTextile, which is a fine filter
        /// </summary>
        GeoTextile,
        /// <summary>
        /// Filter
        /// </summary>
        Filter,
        /// <summary>
        /// Brick
        /// </summary>
        Brick,
        /// <summary>
        /// SandAsphalt
        /// </summary>
        SandAsphalt,
        /// <summary>
        /// Clay
        /// </summary>
        Clay,
        /// <summary>
        /// Sand
        /// </summary>
        Sand,
    }
    
    /// <summary>
    /// Defines different water system types.
    /// </summary>
    public enum BlockRevetmentRegionWaterSystemType
    {
        /// <summary>
        /// BenedenRivierenDg12
        /// </summary>
        BenedenRivierenDg12=0,
        
        /// <summary>
        /// BenedenRivierenDg35
        /// </summary>
        BenedenRivierenDg35,
        
        /// <summary>
        /// BovenRivieren
        /// </summary>
        BovenRivieren,

        /// <summary>
        /// IJsselmeer
        /// </summary>
        IJsselmeer,

        /// <summary>
        /// Markermeer
        /// </summary>
        Markermeer,

        /// <summary>
        /// Noordzee
        /// </summary>
        Noordzee,

        /// <summary>
        /// Oosterschelde
        /// </summary>
        Oosterschelde,

        /// <summary>
        /// Randmeren
        /// </summary>
        Randmeren,

        /// <summary>
        /// Waddenzee
        /// </summary>
        Waddenzee,

        /// <summary>
        /// Westerschelde
        /// </summary>
        Westerschelde,
        
        /// <summary>
        /// Anders
        /// </summary>
        Anders,
        
        /// <summary>
        /// None
        /// </summary>
        None
    }

    /// <summary>
    /// Defines different material types.
    /// </summary>
    public enum MaterialType
    {
        /// <summary>
        /// None
        /// </summary>
        UnknownMaterial,

        /// <summary>
        /// StoneChippings
        /// </summary>
        StoneChippings,

        /// <summary>
        /// MineStone
        /// </summary>
        MineStone,

        /// <summary>
        /// Gravel
        /// </summary>
        Gravel,

        /// <summary>
        /// Slag
        /// </summary>
        Slag,

        /// <summary>
        /// Rubble
        /// </summary>
        Rubble
    }
    /// <summary>
    /// Type of structure of the block revetment.
    /// </summary>
    public enum RevetmentLayoutType
    {
        /// <summary>
        /// Zuilen
        /// </summary>
        Zuilen=0,

        /// <summary>
        /// Blokken
        /// </summary>
        Blokken,

        /// <summary>
        /// NoorseSteen
        /// </summary>
        NoorseSteen,

        /// <summary>
        /// Asfalt
        /// </summary>
        Asfalt,

        /// <summary>
        /// Betonplaten
        /// </summary>
        BetonPlaten,

        /// <summary>
        /// Geen
        /// </summary>
        Geen
    }

    /// <summary>
    /// Defines different roughness types.
    /// </summary>
    public enum RoughnessType
    {
        /// <summary>
        /// OwnInput
        /// </summary>
        [Label("OwnInput")]
        OwnInput = 0,

        /// <summary>
        /// AsphaltConcrete
        /// </summary>
        [XmlOldName("Asphalt")]
        [Label("AsphaltConcrete")]
        AsphaltConcrete,

        /// <summary>
        /// MasticAsphalt
        /// </summary>
        [Label("MasticAsphalt")]
        MasticAsphalt,

        /// <summary>
        /// ImpermeableStoneAsphalt
        /// </summary>
        [Label("ImpermeableStoneAsphalt")]
        ImpermeableStoneAsphalt,

        /// <summary>
        /// OpenPrefabricatedStoneAsphaltMats
        /// </summary>
        [Label("OpenPrefabricatedStoneAsphaltMats")]
        OpenPrefabricatedStoneAsphaltMats,

        /// <summary>
        /// OpenStoneAsphalt
        /// </summary>
        [Label("OpenStoneAsphalt")]
        OpenStoneAsphalt,

        /// <summary>
        /// SandAsphaltTtemporaryOrInUnderLayer
        /// </summary>
        [Label("SandAsphaltTtemporaryOrInUnderLayer")]
        SandAsphaltTtemporaryOrInUnderLayer,

        /// <summary>
        /// ArmourRockImpregnatedWithAsphaltFullAndSaturated
        /// </summary>
        [Label("ArmourRockImpregnatedWithAsphaltFullAndSaturated")]
        ArmourRockImpregnatedWithAsphaltFullAndSaturated,

        /// <summary>
        /// BrickAndConcreteImpregnatedWithAsphaltFullAndSaturated
        /// </summary>
        [Label("BrickAndConcreteImpregnatedWithAsphaltFullAndSaturated")]
        BrickAndConcreteImpregnatedWithAsphaltFullAndSaturated,

        /// <summary>
        /// ArmourRockImpregnatedWithAsphaltPatternPenetration
        /// </summary>
        [Label("ArmourRockImpregnatedWithAsphaltPatternPenetration")]
        ArmourRockImpregnatedWithAsphaltPatternPenetration,

        /// <summary>
        /// ConcreteBlocksWithAngledCornersOrHoles
        /// </summary>
        [Label("ConcreteBlocksWithAngledCornersOrHoles")]
        ConcreteBlocksWithAngledCornersOrHoles,

        /// <summary>
        /// ConcreteBlocksWithoutOpenings
        /// </summary>
        [Label("ConcreteBlocksWithoutOpenings")]
        ConcreteBlocksWithoutOpenings,

        /// <summary>
        /// HaringmanBlocks
        /// </summary>
        [Label("HaringmanBlocks")]
        HaringmanBlocks,

        /// <summary>
        /// DiabolBlocks
        /// </summary>
        [Label("DiabolBlocks")]
        DiabolBlocks,

        /// <summary>
        /// OpenBlockMatsFilledWithGranularMaterial
        /// </summary>
        [Label("OpenBlockMatsFilledWithGranularMaterial")]
        OpenBlockMatsFilledWithGranularMaterial,

        /// <summary>
        /// BlockMatsWithoutOpenings
        /// </summary>
        [Label("BlockMatsWithoutOpenings")]
        BlockMatsWithoutOpenings,

        /// <summary>
        /// ConcreteSheetsOfCementConcreteOrClosedColloidalConcretePpouredInsStu
        /// </summary>
        [Label("ConcreteSheetsOfCementConcreteOrClosedColloidalConcretePpouredInsStu")]
        ConcreteSheetsOfCementConcreteOrClosedColloidalConcretePpouredInsStu,

        /// <summary>
        /// ColloïdalConcreteOpenStructure
        /// </summary>
        [Label("ColloïdalConcreteOpenStructure")]
        ColloidalConcreteOpenStructure,

        /// <summary>
        /// ConcreteSheetsPrefab
        /// </summary>
        [Label("ConcreteSheetsPrefab")]
        ConcreteSheetsPrefab,

        /// <summary>
        /// GrowthEnablingStoneConcrete
        /// </summary>
        [Label("GrowthEnablingStoneConcrete")]
        GrowthEnablingStoneConcrete,

        /// <summary>
        /// ArmourRockImpregnatedWithCementConcreteOrCollodialConcreteFullAndSaturated
        /// </summary>
        [Label("ArmourRockImpregnatedWithCementConcreteOrCollodialConcreteFullAndSaturated")]
        ArmourRockImpregnatedWithCementConcreteOrColloidalConcreteFullAndSaturated,

        /// <summary>
        /// ArmourRockWithPatternPenetrationOfCementConcreteOrColloïdalConcrete
        /// </summary>
        [Label("ArmourRockWithPatternPenetrationOfCementConcreteOrColloïdalConcrete")]
        ArmourRockWithPatternPenetrationOfCementConcreteOrColloidalConcrete,

        /// <summary>
        /// ArmourRockRubbleMound
        /// </summary>
        [Label("ArmourRockRubbleMound")]
        ArmourRockRubbleMound,

        /// <summary>
        /// GrassSown
        /// </summary>
        [Label("GrassSown")]
        [XmlOldName("Grass")]
        GrassSown,

        /// <summary>
        /// GrassSodsOrSownInArtificialMats
        /// </summary>
        [Label("GrassSodsOrSownInArtificialMats")]
        GrassSodsOrSownInArtificialMats,

        /// <summary>
        /// RubbleOfCoarseGravelAndOtherGranularMaterials
        /// </summary>
        [Label("RubbleOfCoarseGravelAndOtherGranularMaterials")]
        RubbleOfCoarseGravelAndOtherGranularMaterials,

        /// <summary>
        /// CoarseGranularMaterialsQuarryStonePackedInMetalGauze
        /// </summary>
        [Label("CoarseGranularMaterialsQuarryStonePackedInMetalGauze")]
        CoarseGranularMaterialsQuarryStonePackedInMetalGauze,

        /// <summary>
        /// FineGranularMaterialsSandGravelPackedInGeotextile
        /// </summary>
        [Label("FineGranularMaterialsSandGravelPackedInGeotextile")]
        FineGranularMaterialsSandGravelPackedInGeotextile,

        /// <summary>
        /// BasaltSet
        /// </summary>
        [Label("BasaltSet")]
        [XmlOldName("Paved")]
        BasaltSet,

        /// <summary>
        /// BasaltSetImpregnatedWithPouredAsphalt
        /// </summary>
        [Label("BasaltSetImpregnatedWithPouredAsphalt")]
        BasaltSetImpregnatedWithPouredAsphalt,

        /// <summary>
        /// BasaltSetImpregnatedWithColloidalConcreteOrCementConcrete
        /// </summary>
        [Label("BasaltSetImpregnatedWithColloidalConcreteOrCementConcrete")]
        BasaltSetImpregnatedWithColloidalConcreteOrCementConcrete,

        /// <summary>
        /// Basalton
        /// </summary>
        [Label("Basalton")]
        Basalton,

        /// <summary>
        /// PITPolygonPiles
        /// </summary>
        [Label("PITPolygonPiles")]
        PITPolygonPiles,

        /// <summary>
        /// Hydroblock
        /// </summary>
        [Label("Hydroblock")]
        Hydroblock,

        /// <summary>
        /// ConcretePilesOrOtherNonRectangularBlocksImpregnatedWithPouredAsphalt
        /// </summary>
        [Label("ConcretePilesOrOtherNonRectangularBlocksImpregnatedWithPouredAsphalt")]
        ConcretePilesOrOtherNonRectangularBlocksImpregnatedWithPouredAsphalt,

        /// <summary>
        /// BasaltonImpregnatedWithPouredAsphalt
        /// </summary>
        [Label("BasaltonImpregnatedWithPouredAsphalt")]
        BasaltonImpregnatedWithPouredAsphalt,

        /// <summary>
        /// PITPolygonPilesImpregnatedWithPouredAsphalt
        /// </summary>
        [Label("PITPolygonPilesImpregnatedWithPouredAsphalt")]
        PITPolygonPilesImpregnatedWithPouredAsphalt,

        /// <summary>
        /// HydroblockImpregnatedWithPouredAsphalt
        /// </summary>
        [Label("HydroblockImpregnatedWithPouredAsphalt")]
        HydroblockImpregnatedWithPouredAsphalt,

        /// <summary>
        /// ConcretePilesOrOtherNonRectangularBlocksImpregnatedWithConcrete
        /// </summary>
        [Label("ConcretePilesOrOtherNonRectangularBlocksImpregnatedWithConcrete")]
        ConcretePilesOrOtherNonRectangularBlocksImpregnatedWithConcrete,

        /// <summary>
        /// BasaltonImpregnatedWithConcrete
        /// </summary>
        [Label("BasaltonImpregnatedWithConcrete")]
        BasaltonImpregnatedWithConcrete,

        /// <summary>
        /// NaturalStoneSetNoordseOrDrentseStone
        /// </summary>
        [Label("NaturalStoneSetNoordseOrDrentseStone")]
        NaturalStoneSetNoordseOrDrentseStone,

        /// <summary>
        /// Vilvoordse
        /// </summary>
        [Label("Vilvoordse")]
        Vilvoordse,

        /// <summary>
        /// Lessinische
        /// </summary>
        [Label("Lessinische")]
        Lessinische,

        /// <summary>
        /// Doornikse
        /// </summary>
        [Label("Doornikse")]
        Doornikse,

        /// <summary>
        /// SmallGranite
        /// </summary>
        [Label("SmallGranite")]
        SmallGranite,

        /// <summary>
        /// Granite
        /// </summary>
        [Label("Granite")]
        Granite,

        /// <summary>
        /// NaturalStoneSetAndImpregnatedWithPouredAsphalt
        /// </summary>
        [Label("NaturalStoneSetAndImpregnatedWithPouredAsphalt")]
        NaturalStoneSetAndImpregnatedWithPouredAsphalt,

        /// <summary>
        /// VilvoordseImpregnatedWithPouredAsphalt
        /// </summary>
        [Label("VilvoordseImpregnatedWithPouredAsphalt")]
        VilvoordseImpregnatedWithPouredAsphalt,

        /// <summary>
        /// LessinischeImpregnatedWithPouredAsphalt
        /// </summary>
        [Label("LessinischeImpregnatedWithPouredAsphalt")]
        LessinischeImpregnatedWithPouredAsphalt,

        /// <summary>
        /// DoornikseImpregnatedWithPouredAsphalt
        /// </summary>
        [Label("DoornikseImpregnatedWithPouredAsphalt")]
        DoornikseImpregnatedWithPouredAsphalt,

        /// <summary>
        /// SmallGraniteImpregnatedWithPouredAsphalt
        /// </summary>
        [Label("SmallGraniteImpregnatedWithPouredAsphalt")]
        SmallGraniteImpregnatedWithPouredAsphalt,

        /// <summary>
        /// GraniteImpregnatedWithPouredAsphalt
        /// </summary>
        [Label("GraniteImpregnatedWithPouredAsphalt")]
        GraniteImpregnatedWithPouredAsphalt,

        /// <summary>
        /// NaturalStoneSetAndImpregnatedWithConcrete
        /// </summary>
        [Label("NaturalStoneSetAndImpregnatedWithConcrete")]
        NaturalStoneSetAndImpregnatedWithConcrete,

        /// <summary>
        /// VilvoordseImpregnatedWithConcrete
        /// </summary>
        [Label("VilvoordseImpregnatedWithConcrete")]
        VilvoordseImpregnatedWithConcrete,

        /// <summary>
        /// LessinischeImpregnatedWithConcrete
        /// </summary>
        [Label("LessinischeImpregnatedWithConcrete")]
        LessinischeImpregnatedWithConcrete,

        /// <summary>
        /// DoornikseImpregnatedWithConcrete
        /// </summary>
        [Label("DoornikseImpregnatedWithConcrete")]
        DoornikseImpregnatedWithConcrete,

        /// <summary>
        /// PetitGranietImpregnatedWithConcrete
        /// </summary>
        [Label("PetitGranietImpregnatedWithConcrete")]
        PetitGranietImpregnatedWithConcrete,

        /// <summary>
        /// GranietImpregnatedWithConcrete
        /// </summary>
        [Label("GranietImpregnatedWithConcrete")]
        GranietImpregnatedWithConcrete,

        /// <summary>
        /// KoperslakBlocks
        /// </summary>
        [Label("KoperslakBlocks")]
        KoperslakBlocks,

        /// <summary>
        /// NaturalRubbleMoundOfRock
        /// </summary>
        [Label("NaturalRubbleMoundOfRock")]
        NaturalRubbleMoundOfRock,

        /// <summary>
        /// KlinkersConcreteOrBrick
        /// </summary>
        [Label("KlinkersConcreteOrBrick")]
        KlinkersConcreteOrBrick
    }

    /// <summary>
    /// Casted character of the block revetment.
    /// </summary>
    public enum BlockRevetmentCastedType
    {
        /// <summary>
        /// None
        /// </summary>
        NotCasted=0,

        /// <summary>
        /// Casted
        /// </summary>
        CastedAsphalt,
        
        /// <summary>
        /// Casted
        /// </summary>
        CastedConcrete
    }
}
