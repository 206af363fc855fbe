namespace Quarovan.Stability.Calculation.Inner
{
    using System;
    using Quarovan.Mathematics;
    using Quarovan.Standard;
    using Quarovan.Stability.IO;

    /// <summary>
    /// Base of the calculation classes that TStartCalculation picks by model type. It holds the
    /// interface data, the dump that collects the results, the zone classification and the
    /// callbacks for progress and intermediate values.
    /// </summary>
    public abstract class TStabilityCalculation
    {
        protected TInterfaceData FInterfaceData;
        protected TDump FDumpData;
        protected TZones FZone;
        protected bool FIsProbabilisticCalculation;
        /// <summary>
        /// Lowest factor found so far by the extreme-value search; starts at the "nothing found"
        /// marker.
        /// </summary>
        protected double FMinStabilityFactor = Constants.CFMinStart;
        /// <summary>
        /// Added to factors of circles in zones above 2 during the second sweep around the zone 1
        /// minimum.
        /// </summary>
        protected double zonePenalty;
        /// <summary>
        /// Allows the second sweep around the zone 1 minimum when the overall minimum lies in a
        /// higher zone.
        /// </summary>
        protected bool useZone1Search = true;

        public TInterfaceData InterfaceData
        {
            get { return FInterfaceData; }
            set
            {
                FInterfaceData = value;
                FIsProbabilisticCalculation = value != null && value.ModelData.IsProbabilistic;
            }
        }

        /// <summary>
        /// Receives the results; a calculation without a dump collects them in a dump of its own.
        /// </summary>
        public TDump DumpData
        {
            get { return FDumpData; }
            set { FDumpData = value ?? new TDump(); }
        }

        public ProgressDelegate DoProgress { get; set; }

        public TSetValuesDelegate DoSetValues { get; set; }

        /// <summary>
        /// Value the current optimiser treats as an invalid result.
        /// </summary>
        public double InvalidFitness { get; set; } = double.NaN;

        public double ZonePenalty
        {
            get { return zonePenalty; }
        }

        public double MinStabilityFactor
        {
            get { return FMinStabilityFactor; }
        }

        public virtual void CreateShortCuts()
        {
        }

        /// <summary>
        /// Builds the zone classification from the zone data when the model asks for a zone plot.
        /// </summary>
        public virtual void CreateZones()
        {
            FZone = new TZones();
            FZone.InterfaceData = FInterfaceData;
            if (FInterfaceData.ModelData.HasZonePlot)
            {
                FZone.CreateRestProfile();
            }
        }

        public abstract void CalculationGrid();

        public abstract void CalculationGA(GeneticAlgorithm AGeneticAlgorithm);

        public abstract void CalculationLM(LevenbergMarquardtExtreme ALevenbergMarquardt);

        /// <summary>
        /// Combining reliability over external water levels is not part of this kernel: a
        /// probabilistic run over more than one waternet is refused.
        /// </summary>
        public virtual void ProbCalculationIncludingExternalWaterlevels()
        {
            throw new NotSupportedException("Probabilistic calculation over external water levels is not supported");
        }

        /// <summary>
        /// Reports a changed intermediate item (e.g. the moved grid) to the listener.
        /// </summary>
        protected void NotifyChange(string AIdentification, object AValue)
        {
            DoSetValues?.Invoke(AIdentification, AValue);
        }
    }
}
