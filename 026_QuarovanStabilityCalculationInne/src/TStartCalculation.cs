/*
 * Runs a stability calculation on prepared interface data. A probabilistic model is run once per
 * waternet, each made current with its soil data prepared; otherwise it runs once on the current
 * waternet. Each pass picks a calculation class from the calculation type and hands it the data,
 * dump target and progress and set-values callbacks. It then creates zones and searches either
 * with a genetic algorithm followed by a Levenberg-Marquardt refinement, or with a grid. Callbacks
 * reach the calculation only if their Set methods are called before Calculate.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    using Quarovan.Mathematics;
    using Quarovan.Standard;
    using Quarovan.Stability.IO;
    using System;

    public class TStartCalculation
    {
        /// <summary>
        /// Replaced on each pass that uses the genetic algorithm, so after Calculate it holds the
        /// last one created.
        /// </summary>
        public GeneticAlgorithm FGeneticAlgorithm;
        private TGetValuesDelegate FGetValuesDelegate;
        private TInterfaceData FInterfaceData;
        private ProgressDelegate FProgressDelegate;
        private TSendDebugInfoDelegate FSendDebugInfoDelegate;
        private TSetValuesDelegate FSetValuesDelegate;
        private TUserAbortDelegate FUserAbortDelegate;

        public TStartCalculation()
        {
        }

        /// <summary>
        /// Returns Succeeded whenever no exception escapes; exceptions from preparation or
        /// calculation are rethrown unchanged.
        /// </summary>
        public TCalculationResult Calculate(TInterfaceData AInterfaceData, TDump ADumpdata)
        {
            this.FInterfaceData = AInterfaceData;
            // Stays 1 for a deterministic model, so the loop runs once on whatever waternet is
            // already current.
            int waternetCount = 1;
            TStabilityCalculation calculation = null;
            try
            {
                this.FInterfaceData.PrepareData();
                if (this.FInterfaceData.ModelData.IsProbabilistic)
                {
                    waternetCount = this.FInterfaceData.Waternets.Length;
                }
                for (int i = 1; i <= waternetCount; i++)
                {
                    if (this.FInterfaceData.ModelData.IsProbabilistic)
                    {
                        this.FInterfaceData.CurrentWaternet = this.FInterfaceData.Waternets[i - 1];
                        this.FInterfaceData.PrepareSoilData();
                    }
                    calculation = null;
                    switch (this.FInterfaceData.ModelData.CalcType)
                    {
                        case TCalculationTypeSet.csBishop:
                        case TCalculationTypeSet.csFellenius:
                            calculation = new TBishopCalculation();
                            break;

                        case TCalculationTypeSet.csLift:
                            calculation = new TUpliftCalculation();
                            break;

                        // csLift and csLiftSpencer both use TUpliftCalculation.
                        case TCalculationTypeSet.csLiftSpencer:
                            calculation = new TUpliftCalculation();
                            break;

                        case TCalculationTypeSet.csSpencer:
                            calculation = new TSpencerCalculation();
                            break;

                        case TCalculationTypeSet.csHorizontalBalance:
                            calculation = new THorizontalBalanceCalculation();
                            break;

                        // Any other type aborts the whole run with NotSupportedException naming
                        // the type.
                        default:
                            throw new NotSupportedException("No calculation algorithm implemented for option: " + this.FInterfaceData.ModelData.CalcType.ToString());
                    }
                    // The calculation gets its data, dump target and callbacks before CreateZones
                    // and before any search runs.
                    calculation.InterfaceData = this.FInterfaceData;
                    calculation.CreateShortCuts();
                    calculation.DumpData = ADumpdata;
                    calculation.DoProgress = this.FProgressDelegate;
                    calculation.DoSetValues = this.FSetValuesDelegate;
                    calculation.CreateZones();
                    if (calculation != null)
                    {
                        if (this.FInterfaceData.CalculationOptions.GeneticAlgorithm)
                        {
                            this.FGeneticAlgorithm = new GeneticAlgorithm();
                            LevenbergMarquardtExtreme extreme = new LevenbergMarquardtExtreme();
                            this.FGeneticAlgorithm.GeneticAlgorithmOptions = this.FInterfaceData.GeneticAlgorithmOptions;
                            this.FGeneticAlgorithm.DefineOptions();
                            this.FGeneticAlgorithm.DoProgress = this.FProgressDelegate;
                            // Each optimizer's InvalidResult becomes the calculation's invalid
                            // fitness just before that optimizer runs, so the value matches the
                            // search in progress.
                            calculation.InvalidFitness = this.FGeneticAlgorithm.InvalidResult;
                            calculation.CalculationGA(this.FGeneticAlgorithm);
                            calculation.InvalidFitness = extreme.InvalidResult;
                            calculation.CalculationLM(extreme);
                        }
                        else
                        {
                            calculation.CalculationGrid();
                        }
                    }
                }
                // Post-processing needs a dump target; the probabilistic step uses the calculation
                // from the last pass and runs only when more than one waternet was processed.
                if (ADumpdata != null)
                {
                    if (waternetCount > 1)
                    {
                        calculation.ProbCalculationIncludingExternalWaterlevels();
                    }
                    ADumpdata.CalcMethod = this.FInterfaceData.ModelData.CalcType;
                    ADumpdata.SubZones = !this.FInterfaceData.ZoneData.IsDOVCalculation;
                }
            }
            catch (Exception exception)
            {
                string message = exception.Message;
                throw;
            }
            return TCalculationResult.Succeeded;
        }

        /// <summary>
        /// Always reports success with an empty result string.
        /// </summary>
        public TCalculationResult GetResults(ref string AResults)
        {
            AResults = "";
            return TCalculationResult.Succeeded;
        }

        public void SetGetValuesDelegate(TGetValuesDelegate AGetValuesDelegate)
        {
            this.FGetValuesDelegate = AGetValuesDelegate;
        }

        public void SetProgressDelegate(ProgressDelegate AProgressDelegate)
        {
            this.FProgressDelegate = AProgressDelegate;
        }

        public void SetSendDebugInfoDelegate(TSendDebugInfoDelegate ASendDebugInfoDelegate)
        {
            this.FSendDebugInfoDelegate = ASendDebugInfoDelegate;
        }

        public void SetSetValuesDelegate(TSetValuesDelegate ASetValuesDelegate)
        {
            this.FSetValuesDelegate = ASetValuesDelegate;
        }

        public void SetUserAbortDelegate(TUserAbortDelegate AUserAbortDelegate)
        {
            this.FUserAbortDelegate = AUserAbortDelegate;
        }

        /// <summary>
        /// Performs no checks and always reports success.
        /// </summary>
        public TCalculationResult Validate()
        {
            return TCalculationResult.Succeeded;
        }

        public string Version()
        {
            return "";
        }
    }
}
