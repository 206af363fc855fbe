namespace Quarovan.DamEngine.Data.General
{
    /// <summary>
    /// Where and how strongly uplift occurs behind the dike: the lowest uplift factor found for the
    /// head in the aquifer (PL3) and in an in-between aquifer (PL4), with their X and heads.
    /// </summary>
    public struct UpliftSituation
    {
        public bool IsUplift;
        public double Pl3MinUplift;
        public double Pl3HeadAdjusted;
        public double Pl3LocationXMinUplift;
        public double Pl4MinUplift;
        public double Pl4HeadAdjusted;
        public double Pl4LocationXMinUplift;
    }
}
