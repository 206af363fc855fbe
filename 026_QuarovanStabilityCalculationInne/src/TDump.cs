namespace Quarovan.Stability.IO
{
    using System.Collections.Generic;
    using Quarovan.Stability.Calculation.Inner;

    /// <summary>
    /// Collects what a calculation hands back: the minimum circles or planes per zone, the
    /// calculated centre-point grids, horizontal balance and probabilistic results.
    /// </summary>
    public class TDump
    {
        public TCalculationTypeSet CalcMethod { get; set; }

        /// <summary>
        /// True when zones were classified into subzones (no DOV calculation).
        /// </summary>
        public bool SubZones { get; set; }

        public List<TCircleResult> MinimumCircles { get; } = new List<TCircleResult>();

        public List<TUpliftResult> MinimumUpliftCircles { get; } = new List<TUpliftResult>();

        public List<TSpencerResult> SpencerResults { get; } = new List<TSpencerResult>();

        public List<THorizontalBalanceResult> Horizontalbalance { get; } = new List<THorizontalBalanceResult>();

        public List<TprobabilisticData> ProbabilisticData { get; } = new List<TprobabilisticData>();

        /// <summary>
        /// One grid per sweep, in the order the sweeps ran.
        /// </summary>
        public List<TCentrePoint[]> CentrePoints { get; } = new List<TCentrePoint[]>();

        public void AddMinimumCircle(TCircleResult ACircleResult)
        {
            MinimumCircles.Add(ACircleResult);
        }

        public void AddMinimumUpliftCircle(TUpliftResult AUpliftResult)
        {
            MinimumUpliftCircles.Add(AUpliftResult);
        }

        public void AddProbabilisticData(TprobabilisticData AProbabilisticData)
        {
            ProbabilisticData.Add(AProbabilisticData);
        }

        /// <summary>
        /// Stores copies, so later sweeps that reuse the centre points do not change them.
        /// </summary>
        public void AddCentrePoints(TCentrePoint[] ACentrePoints)
        {
            TCentrePoint[] copies = new TCentrePoint[ACentrePoints.Length];
            for (int i = 0; i < ACentrePoints.Length; i++)
            {
                copies[i] = new TCentrePoint(ACentrePoints[i]);
            }
            CentrePoints.Add(copies);
        }
    }
}
