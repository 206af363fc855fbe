namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that contains properties that defines the input of the waternet creator model.
    /// </summary>
    public class WaternetCreatorInput
    {
        /// <summary>
        /// Gets or sets the dikesoil scenario of the waternet creator.
        /// </summary
        public DikeSoilScenario DikeSoilScenario { get; set; }

        /// <summary>
        /// Gets or sets the water level river of the waternet creator.
        /// </summary
        public double WaterLevelRiver { get; set; }

        /// <summary>
        /// Gets or sets the water level river average of the waternet creator.
        /// </summary
        public double WaterLevelRiverAverage { get; set; }

        /// <summary>
        /// Gets or sets the water level river low of the waternet creator.
        /// </summary
        public double WaterLevelRiverLow { get; set; }

        /// <summary>
        /// Gets or sets the water level polder of the waternet creator.
        /// </summary
        public double WaterLevelPolder { get; set; }

        /// <summary>
        /// Gets or sets whether a drainage construction is present for the waternet creator.
        /// </summary
        public bool DrainageConstructionPresent { get; set; }

        /// <summary>
        /// Gets or sets the drainage construction point of the waternet creator.
        /// </summary
        public Point2D DrainageConstruction { get; set; }

        /// <summary>
        /// Gets or sets the minimum level phreatic line at dike top river of the waternet creator.
        /// </summary
        public double MinimumLevelPhreaticLineAtDikeTopRiver { get; set; }

        /// <summary>
        /// Gets or sets the minimum level phreatic line at dike top polder of the waternet creator.
        /// </summary
        public double MinimumLevelPhreaticLineAtDikeTopPolder { get; set; }

        /// <summary>
        /// Gets or sets whether the default offsets are used of the waternet creator.
        /// </summary
        public bool UseDefaultOffsets { get; set; }

        /// <summary>
        /// Gets or sets the initial phreatic line offset belows the point part B of the waternet creator.
        /// </summary
        public double PlLineOffsetBelowPointBRingtoetsWti2017 { get; set; }

        /// <summary>
        /// Gets or sets the initial phreatic line offset below the dike top at polder of the waternet creator.
        /// </summary
        public double PlLineOffsetBelowDikeTopAtPolder { get; set; }

        /// <summary>
        /// Gets or sets the initial phreatic line offset below the shoulder base inside of the waternet creator.
        /// </summary
        public double PlLineOffsetBelowShoulderBaseInside { get; set; }

        /// <summary>
        /// Gets or sets the initial phreatic line offset below the dike toe of the waternet creator.
        /// </summary
        public double PlLineOffsetBelowDikeToeAtPolder { get; set; }

        /// <summary>
        /// Gets or sets the head in PL line 2 (outward) of the leakage length model of the waternet creator.
        /// </summary
        public double HeadInPlLine2Outwards { get; set; }

        /// <summary>
        /// Gets or sets the head in PL line 2 (inward) of the leakage length model of the waternet creator.
        /// </summary
        public double HeadInPlLine2Inwards { get; set; }

        /// <summary>
        /// Gets or sets the head in PL line 3 of the leakage length model of the waternet creator.
        /// </summary
        public double HeadInPlLine3 { get; set; }

        /// <summary>
        /// Gets or sets the head in PL line 4 of the leakage length model of the waternet creator.
        /// </summary
        public double HeadInPlLine4 { get; set; }

        /// <summary>
        /// Gets or sets whether the uplift for phreatic line 3 and 4 is taken into account of the leakage length model of the waternet creator.
        /// </summary
        public bool AdjustPl3And4ForUplift { get; set; }

        /// <summary>
        /// Gets or sets the penetration length of the leakage length model of the waternet creator.
        /// </summary
        public double PenetrationLength { get; set; }

        /// <summary>
        /// Gets or sets the leakage length outwards for phreatic line 3 of the leakage length model of the waternet creator.
        /// </summary
        public double LeakageLengthOutwardsPl3 { get; set; }

        /// <summary>
        /// Gets or sets the leakage length inwards for phreatic line 3 of the leakage length model of the waternet creator.
        /// </summary
        public double LeakageLengthInwardsPl3 { get; set; }

        /// <summary>
        /// Gets or sets the leakage length outwards for phreatic line 4 of the leakage length model of the waternet creator.
        /// </summary
        public double LeakageLengthOutwardsPl4 { get; set; }

        /// <summary>
        /// Gets or sets the leakage length inwards for phreatic line 4 of the leakage length model of the waternet creator.
        /// </summary
        public double LeakageLengthInwardsPl4 { get; set; }

        /// <summary>
        /// Gets or sets the unit weight of water variable which is used to calculate to weight of the leakage length.
        /// </summary
        public double UnitWeightWater { get; set; }
    }
}
