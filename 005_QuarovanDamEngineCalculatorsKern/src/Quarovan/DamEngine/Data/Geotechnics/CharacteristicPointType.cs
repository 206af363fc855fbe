namespace Quarovan.DamEngine.Data.Geotechnics
{
    /// <summary>
    /// Kind of a point of a surface line. The values are the codes of the input and output
    /// (the same codes as the program's own point types).
    /// </summary>
    public enum CharacteristicPointType
    {
        None = 0,
        SurfaceLevelOutside = 1,
        DikeToeAtRiver = 5,
        DikeTopAtRiver = 8,
        // Where the traffic load starts (outer end) and ends (inner end): the program's traffic
        // load points outside (10) and inside (11).
        BermLandSideBottomOrBottomDitchLandSide = 10,
        BermLandSideTopOrDikeCrestLandSide = 11,
        DikeTopAtPolder = 12,
        ShoulderBaseInside = 13,
        ShoulderTopInside = 14,
        DikeToeAtPolder = 15,
        DitchDikeSide = 16,
        BottomDitchDikeSide = 17,
        BottomDitchPolderSide = 18,
        DitchPolderSide = 19,
        SurfaceLevelInside = 25,

        // Points of the stability models (their codes lie apart from the input's codes).
        PointA = 100,
        RiverUpliftPoint,
        OuterToePhreaticLine,
        WaterLineAt0,
        TrafficLoadStress,
        HeadLineTrafficLoad,
        HFLS,
        DryWetInterface,
        CrestOuterwardOutside,
        TrafficLoadEdgeLand,
        CrestInnerwardOutside,
        CrestInnerwardInside,
        HRDStress,
        HRD,
        PLLStress,
        HeadLineHFLSewerPipe,
        HFLBSStress,
        HeadLineHFLBS,
        BottomNAP,
        MaintenanceLevel,
        TopNAP,
        TrafficLoadEdgeWaterSide
    }
}
