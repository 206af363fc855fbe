/*
 * Holds one soil's parameters for a stability calculation. These are mean values such as Cohesion,
 * Phi and the Cu values, plus a standard deviation and distribution type for each uncertain
 * parameter. It also holds design partial factors, design standard deviations, and references to
 * stress tables, model data and calculation options. Nearly every member is a plain field behind a
 * property, with no checks. Copy and the copy constructor duplicate an instance field by field.
 * GetCohAndPhiFromTable picks one of the stress table's three lookup methods based on ModelData,
 * CalculationOptions and the probabilistic-default settings, so those must be set first.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    public class TStabSoilData
    {
        /// <summary>
        /// Kept with its name and number and carried over by Copy; GetCohAndPhiFromTable reads only
        /// FStressTable, never this table.
        /// </summary>
        private TStressTable FBondStressTable;
        private int FBondStressTableNr;

        /// <summary>
        /// Supplies ProbabilisticCalculationType, which GetCohAndPhiFromTable reads only for a
        /// probabilistic model with UseProbDefaults false.
        /// </summary>
        private TCalculationOptions FCalculationOptions;

        private double FCohesion;

        private double FCorrelationCPhi;

        /// <summary>
        /// Cu is stored as three top/bottom pairs (plain, active and passive) beside a gradient;
        /// nothing in this class derives one pair from another.
        /// </summary>
        private double FCuActiveBottom;

        private double FCuActiveTop;
        private double FCuBottom;
        private double FCuGradient;

        private double FCuPassiveBottom;

        private double FCuPassiveTop;
        private double FCuTop;

        // Design partial factors
        private double FDesignPartialCohesion;

        /// <summary>
        /// Together with the field above, seven partial factors (Cohesion, Cu, POP, Phi, RRatio,
        /// RatioCuPc, StressTable) each pair with a DesignStd field of the same suffix in the next
        /// group.
        /// </summary>
        private double FDesignPartialCu;
        private double FDesignPartialPOP;
        private double FDesignPartialPhi;
        private double FDesignPartialRRatio;
        private double FDesignPartialRatioCuPc;
        private double FDesignPartialStressTable;

        // Design std
        private double FDesignStdCohesion;

        /// <summary>
        /// Same seven suffixes as the partial factors above, one standard deviation each.
        /// </summary>
        private double FDesignStdCu;
        private double FDesignStdPOP;
        private double FDesignStdPhi;
        private double FDesignStdRRatio;
        private double FDesignStdRatioCuPc;
        private double FDesignStdStressTable;
        private double FDilatancy;
        /// <summary>
        /// Distribution types, one per uncertain parameter. Every suffix except StressTable also
        /// has a Std field of the same suffix, so adding a parameter means adding both fields,
        /// their properties and two lines in Copy.
        /// </summary>
        private TDistributionTypeSet FDistCohesion;
        private TDistributionTypeSet FDistCu;
        private TDistributionTypeSet FDistCuGradient;
        private TDistributionTypeSet FDistCuTop;
        private TDistributionTypeSet FDistPOP;
        private TDistributionTypeSet FDistPhi;
        private TDistributionTypeSet FDistPn;
        private TDistributionTypeSet FDistRRatio;
        private TDistributionTypeSet FDistRatioCuPc;

        // New parameters for Cu mods, TDistribution types for ratio CuPc passive and active:
        private TDistributionTypeSet FDistRatioCuPcActive;

        private TDistributionTypeSet FDistRatioCuPcPassive;
        private TDistributionTypeSet FDistStressTable;
        private double FExcessPorePressure;
        private double FFormReferencePn;
        private double FGamDry;
        private double FGamWet;
        private double FHorFluctScaleCoh;
        private double FHorFluctScalePhi;
        private bool FIsUniformCu;
        private bool FIsUniformRatioCuPc;
        private TMatStrengthTypeSet FMaterialStrength;
        private TModelData FModelData;
        private double FNumberOfTestsCoh;
        private double FNumberOfTestsPhi;
        private double FPOP;
        private double FPhi;
        private double FPorePressureFactor;
        /// <summary>
        /// When this is pivAdapt, GetCohAndPhiFromTable substitutes FModelData.DefaultInputValues;
        /// the resolved value matters only when FUseProbDefaults is true.
        /// </summary>
        private TProbInputValuesSet FProbInputValues;
        private double FRRatio;

        private double FRatioCuPc;

        private double FRatioCuPcActive;

        private double FRatioCuPcPassive;
        private double FRestSlope;
        private double FRheologicalCoefficient;

        private int FSoilGroup;

        // Coh, phi, Cu top and gradient and POP
        private double FStdCohesion;

        /// <summary>
        /// Eleven standard deviations in all; the active and passive RatioCuPc entries pair with
        /// the Dist and mean fields of the same suffix.
        /// </summary>
        private double FStdCu;
        private double FStdCuGradient;
        private double FStdCuTop;
        private double FStdPOP;
        private double FStdPhi;
        private double FStdPn;
        private double FStdRRatio;
        private double FStdRatioCuPc;

        private double FStdRatioCuPcActive;

        private double FStdRatioCuPcPassive;

        // StressTable
        private TStressTable FStressTable;

        /// <summary>
        /// The number and the name identify the table separately from the FStressTable object. Copy
        /// carries all three, but nothing here looks the object up from them.
        /// </summary>
        private int FStressTableNr;
        /// <summary>
        /// Given in percent. GetCohAndPhiFromTable passes FStresstableFactor / 100 to the design
        /// and average lookups, so 80 becomes 0.8. The plain lookup used for non-probabilistic
        /// models does not receive it.
        /// </summary>
        private double FStresstableFactor;
        /// <summary>
        /// On a probabilistic model this chooses which switch in GetCohAndPhiFromTable runs. False
        /// follows the calculation type; true follows the input-value setting after pivAdapt is
        /// resolved.
        /// </summary>
        private bool FUseProbDefaults;

        private double FUseSoilType;

        private double FVarianceRatioCoh;
        private double FVarianceRatioPhi;
        private double FVertFluctScaleCoh;
        private double FVertFluctScalePhi;

        // Data used for anisothropy calculations:
        private string FBondStressTableName = string.Empty;

        // Material and other data
        private string FName = string.Empty;

        /// <summary>
        /// The only non-string field with an initializer, so a fresh instance, or one built from a
        /// null source, reports stClay.
        /// </summary>
        private TSoilTypeSet FSoilType = TSoilTypeSet.stClay;

        // Table  Data
        private string FStressTableName = string.Empty;

        /// <summary>
        /// Fills nothing in, so ModelData, StressTable and, on some paths, CalculationOptions must
        /// be assigned before GetCohAndPhiFromTable is called.
        /// </summary>
        public TStabSoilData()
        {
        }

        //----------------------------------------------------------------------
        public TStabSoilData(TStabSoilData AStabSoilData)
            : this()
        {
            // Runs after the parameterless constructor; a null source leaves the new instance at
            // those defaults, since Copy ignores null.
            Copy(AStabSoilData);
        }

        public string Name { get { return FName; } set { FName = value; } }
        /// <summary>
        /// This is the object that every branch of GetCohAndPhiFromTable queries.
        /// </summary>
        public TStressTable StressTable { get { return FStressTable; } set { FStressTable = value; } }
        public TStressTable BondStressTable { get { return FBondStressTable; } set { FBondStressTable = value; } }
        public TMatStrengthTypeSet MaterialStrength { get { return FMaterialStrength; } set { FMaterialStrength = value; } }
        public double ExcessPorePressure { get { return FExcessPorePressure; } set { FExcessPorePressure = value; } }
        public double PorePressureFactor { get { return FPorePressureFactor; } set { FPorePressureFactor = value; } }
        public double GamDry { get { return FGamDry; } set { FGamDry = value; } }
        public double GamWet { get { return FGamWet; } set { FGamWet = value; } }
        public double RestSlope { get { return FRestSlope; } set { FRestSlope = value; } }
        public double Cohesion { get { return FCohesion; } set { FCohesion = value; } }
        public double Phi { get { return FPhi; } set { FPhi = value; } }
        public double Dilatancy { get { return FDilatancy; } set { FDilatancy = value; } }
        public double RatioCuPc { get { return FRatioCuPc; } set { FRatioCuPc = value; } }
        public double CuTop { get { return FCuTop; } set { FCuTop = value; } }
        public double CuBottom { get { return FCuBottom; } set { FCuBottom = value; } }
        public double CuGradient { get { return FCuGradient; } set { FCuGradient = value; } }
        public string StressTableName { get { return FStressTableName; } set { FStressTableName = value; } }
        public int StressTableNr { get { return FStressTableNr; } set { FStressTableNr = value; } }
        public string BondStressTableName { get { return FBondStressTableName; } set { FBondStressTableName = value; } }
        public int BondStressTableNr { get { return FBondStressTableNr; } set { FBondStressTableNr = value; } }

        // Data for probabilistic input
        public TProbInputValuesSet ProbInputValues { get { return FProbInputValues; } set { FProbInputValues = value; } }
        public bool UseProbDefaults { get { return FUseProbDefaults; } set { FUseProbDefaults = value; } }
        public double StdCohesion { get { return FStdCohesion; } set { FStdCohesion = value; } }
        public double StdPhi { get { return FStdPhi; } set { FStdPhi = value; } }
        public double StdRatioCuPc { get { return FStdRatioCuPc; } set { FStdRatioCuPc = value; } }

        public double StdRatioCuPcPassive { get { return FStdRatioCuPcPassive; } set { FStdRatioCuPcPassive = value; } }

        public double StdRatioCuPcActive { get { return FStdRatioCuPcActive; } set { FStdRatioCuPcActive = value; } }
        public double StdCu { get { return FStdCu; } set { FStdCu = value; } }
        public double StdCuTop { get { return FStdCuTop; } set { FStdCuTop = value; } }
        public double StdCuGradient { get { return FStdCuGradient; } set { FStdCuGradient = value; } }
        public double StdPn { get { return FStdPn; } set { FStdPn = value; } }
        public double StdPOP { get { return FStdPOP; } set { FStdPOP = value; } }
        public double StdRRatio { get { return FStdRRatio; } set { FStdRRatio = value; } }
        public TDistributionTypeSet DistCohesion { get { return FDistCohesion; } set { FDistCohesion = value; } }
        public TDistributionTypeSet DistPhi { get { return FDistPhi; } set { FDistPhi = value; } }
        public TDistributionTypeSet DistStressTable { get { return FDistStressTable; } set { FDistStressTable = value; } }
        public TDistributionTypeSet DistRatioCuPc { get { return FDistRatioCuPc; } set { FDistRatioCuPc = value; } }

        public TDistributionTypeSet DistRatioCuPcPassive { get { return FDistRatioCuPcPassive; } set { FDistRatioCuPcPassive = value; } }

        public TDistributionTypeSet DistRatioCuPcActive { get { return FDistRatioCuPcActive; } set { FDistRatioCuPcActive = value; } }
        public TDistributionTypeSet DistCu { get { return FDistCu; } set { FDistCu = value; } }
        public TDistributionTypeSet DistCuTop { get { return FDistCuTop; } set { FDistCuTop = value; } }
        public TDistributionTypeSet DistCuGradient { get { return FDistCuGradient; } set { FDistCuGradient = value; } }
        public TDistributionTypeSet DistPn { get { return FDistPn; } set { FDistPn = value; } }
        public TDistributionTypeSet DistPOP { get { return FDistPOP; } set { FDistPOP = value; } }
        public TDistributionTypeSet DistRRatio { get { return FDistRRatio; } set { FDistRRatio = value; } }
        public double FormReferencePn { get { return FFormReferencePn; } set { FFormReferencePn = value; } }
        public double CorrelationCPhi { get { return FCorrelationCPhi; } set { FCorrelationCPhi = value; } }
        public double POP { get { return FPOP; } set { FPOP = value; } }

        public double RatioCuPcPassive { get { return FRatioCuPcPassive; } set { FRatioCuPcPassive = value; } }

        public double RatioCuPcActive { get { return FRatioCuPcActive; } set { FRatioCuPcActive = value; } }
        public double CuPassiveTop { get { return FCuPassiveTop; } set { FCuPassiveTop = value; } }
        public double CuPassiveBottom { get { return FCuPassiveBottom; } set { FCuPassiveBottom = value; } }
        public double CuActiveTop { get { return FCuActiveTop; } set { FCuActiveTop = value; } }
        public double CuActiveBottom { get { return FCuActiveBottom; } set { FCuActiveBottom = value; } }
        public bool IsUniformRatioCuPc { get { return FIsUniformRatioCuPc; } set { FIsUniformRatioCuPc = value; } }
        public bool IsUniformCu { get { return FIsUniformCu; } set { FIsUniformCu = value; } }

        // Design partial factors
        public double DesignPartialCohesion { get { return FDesignPartialCohesion; } set { FDesignPartialCohesion = value; } }

        // Design std
        public double DesignStdCohesion { get { return FDesignStdCohesion; } set { FDesignStdCohesion = value; } }

        // Design partial factors phi
        public double DesignPartialPhi { get { return FDesignPartialPhi; } set { FDesignPartialPhi = value; } }

        // Design std phi
        public double DesignStdPhi { get { return FDesignStdPhi; } set { FDesignStdPhi = value; } }

        // Design partial factors
        public double DesignPartialStressTable { get { return FDesignPartialStressTable; } set { FDesignPartialStressTable = value; } }

        // Design std
        public double DesignStdStressTable { get { return FDesignStdStressTable; } set { FDesignStdStressTable = value; } }

        // Design partial factor
        public double DesignPartialRatioCuPc { get { return FDesignPartialRatioCuPc; } set { FDesignPartialRatioCuPc = value; } }

        // Design std StSqrCu
        public double DesignStdRatioCuPc { get { return FDesignStdRatioCuPc; } set { FDesignStdRatioCuPc = value; } }

        // Design partial factor for Cu
        public double DesignPartialCu { get { return FDesignPartialCu; } set { FDesignPartialCu = value; } }

        // Design std
        public double DesignStdCu { get { return FDesignStdCu; } set { FDesignStdCu = value; } }

        public double DesignPartialPOP { get { return FDesignPartialPOP; } set { FDesignPartialPOP = value; } }

        // Design std
        public double DesignStdPOP { get { return FDesignStdPOP; } set { FDesignStdPOP = value; } }

        // Design partial factor
        public double DesignPartialRRatio { get { return FDesignPartialRRatio; } set { FDesignPartialRRatio = value; } }

        // Design std StSqrCu
        public double DesignStdRRatio { get { return FDesignStdRRatio; } set { FDesignStdRRatio = value; } }

        public int SoilGroup { get { return FSoilGroup; } set { FSoilGroup = value; } }

        public double HorFluctScaleCoh { get { return FHorFluctScaleCoh; } set { FHorFluctScaleCoh = value; } }
        public double VertFluctScaleCoh { get { return FVertFluctScaleCoh; } set { FVertFluctScaleCoh = value; } }
        public double NumberOfTestsCoh { get { return FNumberOfTestsCoh; } set { FNumberOfTestsCoh = value; } }
        public double VarianceRatioCoh { get { return FVarianceRatioCoh; } set { FVarianceRatioCoh = value; } }
        public double HorFluctScalePhi { get { return FHorFluctScalePhi; } set { FHorFluctScalePhi = value; } }
        public double VertFluctScalePhi { get { return FVertFluctScalePhi; } set { FVertFluctScalePhi = value; } }
        public double NumberOfTestsPhi { get { return FNumberOfTestsPhi; } set { FNumberOfTestsPhi = value; } }
        public double VarianceRatioPhi { get { return FVarianceRatioPhi; } set { FVarianceRatioPhi = value; } }

        // Data related to Cu-Modifications
        public double UseSoilType { get { return FUseSoilType; } set { FUseSoilType = value; } }
        public TSoilTypeSet SoilType { get { return FSoilType; } set { FSoilType = value; } }

        // Strength increase ratio of Cu/p
        public double RRatio { get { return FRRatio; } set { FRRatio = value; } }

        // Parameters for rheologic calculations
        public double RheologicalCoefficient { get { return FRheologicalCoefficient; } set { FRheologicalCoefficient = value; } }

        public double StresstableFactor { get { return FStresstableFactor; } set { FStresstableFactor = value; } }

        /// <summary>
        /// Its IsProbabilistic flag decides whether GetCohAndPhiFromTable uses the plain table
        /// lookup, and its DefaultInputValues stands in for pivAdapt.
        /// </summary>
        public TModelData ModelData { get { return FModelData; } set { FModelData = value; } }

        /// <summary>
        /// Read only when ModelData is probabilistic and UseProbDefaults is false; otherwise
        /// GetCohAndPhiFromTable does not touch it.
        /// </summary>
        public TCalculationOptions CalculationOptions { get { return FCalculationOptions; } set { FCalculationOptions = value; } }

        //----------------------------------------------------------------------
        public void Copy(TStabSoilData AStabSoilData)
        {
            // A null source is ignored and leaves this instance unchanged.
            if (AStabSoilData != null)
            {
                // Copy assigns every field declared above, so a new field needs a line here or
                // copies will keep its default.
                FName = AStabSoilData.Name;
                // Each assignment takes whatever the source field holds; Copy clones nothing,
                // including the stress tables, model data and options.
                FStressTable = AStabSoilData.FStressTable;
                FBondStressTable = AStabSoilData.FBondStressTable;
                FMaterialStrength = AStabSoilData.MaterialStrength;
                FExcessPorePressure = AStabSoilData.ExcessPorePressure;
                FPorePressureFactor = AStabSoilData.PorePressureFactor;
                FGamDry = AStabSoilData.GamDry;
                FGamWet = AStabSoilData.GamWet;
                FRestSlope = AStabSoilData.RestSlope;
                FCohesion = AStabSoilData.Cohesion;
                FPhi = AStabSoilData.Phi;
                FDilatancy = AStabSoilData.Dilatancy;
                FRatioCuPc = AStabSoilData.RatioCuPc;
                FCuTop = AStabSoilData.CuTop;
                FCuBottom = AStabSoilData.CuBottom;
                FCuGradient = AStabSoilData.CuGradient;
                FStressTableName = AStabSoilData.StressTableName;
                FStressTableNr = AStabSoilData.StressTableNr;
                FBondStressTableName = AStabSoilData.BondStressTableName;
                FBondStressTableNr = AStabSoilData.BondStressTableNr;

                // Data for probabilistic input
                FProbInputValues = AStabSoilData.ProbInputValues;
                FUseProbDefaults = AStabSoilData.UseProbDefaults;
                FStdCohesion = AStabSoilData.StdCohesion;
                FStdPhi = AStabSoilData.StdPhi;
                FStdRatioCuPc = AStabSoilData.StdRatioCuPc;
                FStdRatioCuPcPassive = AStabSoilData.StdRatioCuPcPassive;
                FStdRatioCuPcActive = AStabSoilData.StdRatioCuPcActive;
                FStdCu = AStabSoilData.StdCu;
                FStdCuTop = AStabSoilData.StdCuTop;
                FStdCuGradient = AStabSoilData.StdCuGradient;
                FStdPn = AStabSoilData.StdPn;
                FStdPOP = AStabSoilData.StdPOP;
                FStdRRatio = AStabSoilData.StdRRatio;
                FDistCohesion = AStabSoilData.DistCohesion;
                FDistPhi = AStabSoilData.DistPhi;
                FDistStressTable = AStabSoilData.DistStressTable;
                FDistRatioCuPc = AStabSoilData.DistRatioCuPc;
                FDistRatioCuPcPassive = AStabSoilData.DistRatioCuPcPassive;
                FDistRatioCuPcActive = AStabSoilData.DistRatioCuPcActive;
                FDistCu = AStabSoilData.DistCu;
                FDistCuTop = AStabSoilData.DistCuTop;
                FDistCuGradient = AStabSoilData.DistCuGradient;
                FDistPn = AStabSoilData.DistPn;
                FDistPOP = AStabSoilData.DistPOP;
                FDistRRatio = AStabSoilData.DistRRatio;
                FFormReferencePn = AStabSoilData.FormReferencePn;
                FCorrelationCPhi = AStabSoilData.CorrelationCPhi;
                FPOP = AStabSoilData.POP;
                FRatioCuPcPassive = AStabSoilData.RatioCuPcPassive;
                FRatioCuPcActive = AStabSoilData.RatioCuPcActive;
                FCuPassiveTop = AStabSoilData.CuPassiveTop;
                FCuPassiveBottom = AStabSoilData.CuPassiveBottom;
                FCuActiveTop = AStabSoilData.CuActiveTop;
                FCuActiveBottom = AStabSoilData.CuActiveBottom;
                FIsUniformRatioCuPc = AStabSoilData.IsUniformRatioCuPc;
                FIsUniformCu = AStabSoilData.IsUniformCu;

                // The fourteen design values come across as seven partial/std pairs.
                FDesignPartialCohesion = AStabSoilData.DesignPartialCohesion;
                FDesignStdCohesion = AStabSoilData.DesignStdCohesion;
                FDesignPartialPhi = AStabSoilData.DesignPartialPhi;
                FDesignStdPhi = AStabSoilData.DesignStdPhi;
                FDesignPartialStressTable = AStabSoilData.DesignPartialStressTable;
                FDesignStdStressTable = AStabSoilData.DesignStdStressTable;
                FDesignPartialRatioCuPc = AStabSoilData.DesignPartialRatioCuPc;
                FDesignStdRatioCuPc = AStabSoilData.DesignStdRatioCuPc;
                FDesignPartialCu = AStabSoilData.DesignPartialCu;
                FDesignStdCu = AStabSoilData.DesignStdCu;
                FDesignPartialPOP = AStabSoilData.DesignPartialPOP;
                FDesignStdPOP = AStabSoilData.DesignStdPOP;
                FDesignPartialRRatio = AStabSoilData.DesignPartialRRatio;
                FDesignStdRRatio = AStabSoilData.DesignStdRRatio;

                FSoilGroup = AStabSoilData.SoilGroup;

                FHorFluctScaleCoh = AStabSoilData.HorFluctScaleCoh;
                FVertFluctScaleCoh = AStabSoilData.VertFluctScaleCoh;
                FNumberOfTestsCoh = AStabSoilData.NumberOfTestsCoh;
                FVarianceRatioCoh = AStabSoilData.VarianceRatioCoh;
                FHorFluctScalePhi = AStabSoilData.HorFluctScalePhi;
                FVertFluctScalePhi = AStabSoilData.VertFluctScalePhi;
                FNumberOfTestsPhi = AStabSoilData.NumberOfTestsPhi;
                FVarianceRatioPhi = AStabSoilData.VarianceRatioPhi;

                // Data related to Cu-Modifications
                FUseSoilType = AStabSoilData.UseSoilType;
                FSoilType = AStabSoilData.SoilType;

                // Strength increase ratio of Cu/p
                FRRatio = AStabSoilData.RRatio;

                // Parameters for rheologic calculations
                FRheologicalCoefficient = AStabSoilData.RheologicalCoefficient;

                FStresstableFactor = AStabSoilData.StresstableFactor;

                // These two references decide the lookup path in GetCohAndPhiFromTable, so a copy
                // follows the source's model and options.
                FModelData = AStabSoilData.ModelData;
                FCalculationOptions = AStabSoilData.CalculationOptions;
            }
        }

        //----------------------------------------------------------------------
        public void GetCohAndPhiFromTable(double AEffectiveStress, double APseudoFac,
            ref double ACoh, ref double APhi, ref int APoint)
        {
            // pivAdapt is resolved before branching. With FProbInputValues = pivAdapt and
            // ModelData.DefaultInputValues = pivDesign, the defaults switch below takes the design
            // lookup. FModelData is read here when pivAdapt is set, and again just below on every
            // call.
            TProbInputValuesSet lInputValues;
            if (FProbInputValues == TProbInputValuesSet.pivAdapt)
                lInputValues = FModelData.DefaultInputValues;
            else
                lInputValues = FProbInputValues;

            // The two branch tests below are exact opposites on this value, so on a probabilistic
            // model exactly one switch runs.
            bool lUseDefaults = FUseProbDefaults;

            // Non-probabilistic models take the plain lookup and return at once, skipping options,
            // defaults and the percentage factor.
            if (!FModelData.IsProbabilistic)
            {
                // APseudoFac is used only on this path; the other lookups never see it.
                FStressTable.GetCohPhi(AEffectiveStress, APseudoFac, ref ACoh, ref APhi, ref APoint);
                return;
            }

            if (!lUseDefaults)
            {
                // Any calculation type other than the three listed leaves ACoh, APhi and APoint as
                // the caller passed them.
                switch (FCalculationOptions.ProbabilisticCalculationType)
                {
                    case TProbCalculationType.pctDeterministicDesign:
                        // Design lookup scaled by the factor; for example, StresstableFactor 90 is
                        // passed as 0.9.
                        FStressTable.GetCohPhiDesign(AEffectiveStress, ref ACoh, ref APhi,
                            FStresstableFactor / 100, ref APoint);
                        break;

                    case TProbCalculationType.pctDeterministicMean:
                        // Mean lookup with the same scaled factor as the design case.
                        FStressTable.GetCohPhiAvg(AEffectiveStress, ref ACoh, ref APhi,
                            FStresstableFactor / 100, ref APoint);
                        break;

                    case TProbCalculationType.pctProbabilistic:
                        // A probabilistic run takes the same average lookup as
                        // pctDeterministicMean.
                        FStressTable.GetCohPhiAvg(AEffectiveStress, ref ACoh, ref APhi,
                            FStresstableFactor / 100, ref APoint);
                        break;
                }
            }

            if (lUseDefaults == true)
            {
                // Only pivMean and pivDesign are handled. Any other resolved value, including
                // pivAdapt if DefaultInputValues itself holds it, leaves the ref outputs
                // untouched.
                switch (lInputValues)
                {
                    case TProbInputValuesSet.pivMean:
                        // Same average lookup as the mean and probabilistic cases above.
                        FStressTable.GetCohPhiAvg(AEffectiveStress, ref ACoh, ref APhi,
                            FStresstableFactor / 100, ref APoint);
                        break;

                    case TProbInputValuesSet.pivDesign:
                        // Same design lookup and factor as the pctDeterministicDesign case,
                        // reached here through the default input values instead.
                        FStressTable.GetCohPhiDesign(AEffectiveStress, ref ACoh, ref APhi,
                            FStresstableFactor / 100, ref APoint);
                        break;
                }
            }
        }
    }
}
