namespace Quarovan.DamEngine.Data.General
{
    /// <summary>
    /// Settings of the Uplift-Van search area: grid placement (automatic or by point counts and
    /// distances), tangent lines, and the x of the lowest uplift factor (the right end of the right
    /// grid).
    /// </summary>
    public class SlipCircleDefinition
    {
        public double XCoordinateLowestUpliftFactorPoint { get; set; }

        public GridSizeDetermination UpliftVanGridSizeDetermination { get; set; }

        public TangentLinesDefinition UpliftVanTangentLinesDefinition { get; set; }

        public double UpliftVanTangentLinesDistance { get; set; }

        public int UpliftVanLeftGridVerticalPointCount { get; set; }

        public double UpliftVanLeftGridVerticalPointDistance { get; set; }

        public int UpliftVanLeftGridHorizontalPointCount { get; set; }

        public double UpliftVanLeftGridHorizontalPointDistance { get; set; }

        public int UpliftVanRightGridVerticalPointCount { get; set; }

        public double UpliftVanRightGridVerticalPointDistance { get; set; }

        public int UpliftVanRightGridHorizontalPointCount { get; set; }

        public double UpliftVanRightGridHorizontalPointDistance { get; set; }
    }
}
