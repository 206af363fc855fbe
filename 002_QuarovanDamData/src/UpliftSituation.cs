namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Whether uplift occurs for a soil profile, and where and how much for PL3 and PL4.
    /// </summary>
    public struct UpliftSituation
    {
        public bool IsUplift { get; set; }
        public double Pl3MinUplift { get; set; }
        public double Pl3HeadAdjusted { get; set; }
        public double Pl3LocationXMinUplift { get; set; }
        public double Pl4MinUplift { get; set; }
        public double Pl4HeadAdjusted { get; set; }
        public double Pl4LocationXMinUplift { get; set; }
    }
}
