namespace Quarovan.Piping.Data
{
    /// <summary>
    /// A stochastic piping input: mean, deviation, the distribution (as the number of its
    /// DistributionType) and whether it is taken as a stochast (else as its mean).
    /// </summary>
    public struct ProbabilisticStruct
    {
        public ProbabilisticStruct(double mean, double deviation, int distribution, bool isUsed)
        {
            Mean = mean;
            Deviation = deviation;
            Distribution = distribution;
            IsUsed = isUsed;
        }

        public double Mean { get; set; }
        public double Deviation { get; set; }
        public int Distribution { get; set; }
        public bool IsUsed { get; set; }
    }
}
