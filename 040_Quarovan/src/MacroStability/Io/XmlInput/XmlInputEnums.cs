namespace Quarovan.MacroStability.Io.XmlInput
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum ShearStrengthModelType
    {
        MohrCoulomb,
        Shansep,
        SuTable,
        SigmaTauTable,
        // Names of the engine's older XML interface (005's InputConversionHelper)
        Cpphi,
        Cpphic,
        Tauphi,
        Sutable
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum SoilClassificationType
    {
        Sand,
        Loam,
        Clay,
        Peat,
        Gravel,
        TertClay,
        SandyLoam,
        ClayeySand
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum CharacteristicPointType
    {
        None,
        SurfaceLevelOutside,
        DikeToeAtRiver,
        DikeTopAtRiver,
        ShoulderBaseOutside,
        ShoulderTopOutside,
        TrafficLoadOutside,
        TrafficLoadInside,
        DikeTopAtPolder,
        ShoulderBaseInside,
        ShoulderTopInside,
        DikeToeAtPolder,
        DitchDikeSide,
        BottomDitchDikeSide,
        BottomDitchPolderSide,
        DitchPolderSide,
        SurfaceLevelInside,
        // Names of the engine's older XML interface (005's InputConversionHelper)
        TrafficLoadCenter,
        LoadTrafficOnPhreaticLevel,
        WaterlineOnLandside,
        GrondDryWetInterface,
        CrestKout,
        EdgeTrafficLoadOnLandside,
        CrestKin,
        CrestBinnen,
        LandwardFootHeavePoint,
        AfterHeavening,
        SewerPipeWaterlineOnLandside,
        TrafficLoadOnWaterLineWaterSide,
        WaterlineOnWaterside,
        NapBottom,
        MaintenanceLevel,
        TopNap,
        EdgeTrafficLoadOnWaterside
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum DikeSoilScenarioType
    {
        ClayDikeOnClay,
        ClayDikeOnSand,
        SandDikeOnClay,
        SandDikeOnSand
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum OrientationType
    {
        Inwards,
        Outwards,
        // Grid orientations of the engine's older XML interface (005's InputConversionHelper)
        Horizontal,
        Vertical
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum SearchAlgorithmType
    {
        Single,
        Grid,
        Genetic,
        Beeswarm,
        LevenbergMarquardt,
        GridAndLevenbergMarquardt,
        GeneticAndLevenbergMarquardt,
        BeeswarmAndLevenbergMarquardt,
        // Names of the engine's older XML interface (005's InputConversionHelper)
        FullGridNonTangentCircles,
        BishopBruteForce,
        Fellenius
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum InitializePopulationMethodType
    {
        Parabolic,
        Uniform
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum SearchAreaConditionsTypeSlipPlanePosition
    {
        High,
        Low
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum StabilityModelOption
    {
        Bishop,
        Spencer,
        UpliftVan,
        Fellenius,
        // Names of the engine's older XML interface (005's InputConversionHelper)
        Uplift_VanSimplified,
        UpliftVanModified
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum WaterDefinitionType
    {
        WaterNone,
        WaterNet,
        WaterMesh
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum WaterPressureInterpolationModelType
    {
        Automatic,
        Hydrostatic,
        // Names of the engine's older XML interface (005's InputConversionHelper)
        Phreatic,
        Bilinear
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum StressValueType
    {
        Yield,
        Measured,
        POP,
        OCR,
        Qt
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum YieldStressLinePriority
    {
        Line,
        Soil,
        Preconsolidation
    }
}
