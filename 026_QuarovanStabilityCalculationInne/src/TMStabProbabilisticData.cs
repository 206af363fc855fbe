/*
 * Gathers the uncertain soil, pore-pressure, degree-of-consolidation and model-limit parameters of
 * a slice-based stability calculation into parallel lists of means, current values, standard
 * deviations, distribution codes and names. It also writes chosen values back into the soil data
 * and the slices. CreateandFillProbArrays must run first, after InterfaceData and Slices are set:
 * it takes shortcuts from InterfaceData, builds the FVarArr and FAanpasArr flag tables and the
 * correlation list, sizes the covariance and Vp arrays, and sets U to the means. A caller then
 * passes a value vector to PutAdjustedParametersInMaterial and calls AdjustSliceData to recompute
 * pore pressures, effective stresses and strengths per slice. ProbabilisticResultDump turns the U
 * values and a reliability index into contribution records. Every consumer walks the variables in
 * the single order FillFormArrays appended them: soil rows, flag columns 2 to 11, consolidation
 * flags, then the limit value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Mathematics;

namespace Quarovan.Stability.Calculation.Inner
{

	public class TMStabProbabilisticData
	{
		#region /* MEMBERS */
		/// <summary>
		/// Soil records indexed by soil number, as taken from InterfaceData in CreateShortCuts;
		/// slices and FVarArr column 1 hold indices into this array.
		/// </summary>
		private TStabSoilData[] FSoilData;
		private List<string> FAParamName = new List<string>();
		/// <summary>
		/// One row per distinct slice in-layer: column 0 is the layer number, and column c
		/// (1..number of layers) is 1 when the consolidation degree of layer c-1 within that layer
		/// is a stochastic variable.
		/// </summary>
		private int[][] FAanpasArr = new int[0][];
		private TCalculationOptions FCalculationOptions;
		/// <summary>
		/// Three rows with one column per correlated pair: rows 0 and 1 hold the 1-based positions
		/// of the two variables in the lists, and row 2 holds their correlation coefficient.
		/// </summary>
		private double[][] FCorrelArr = new double[0][];
		/// <summary>
		/// NStochastic by NStochastic correlation matrix when correlations exist, otherwise 1 by 1;
		/// starts as identity and receives the symmetric pair values from FCorrelArr.
		/// </summary>
		private double[][] FCovariantie = new double[0][];
		/// <summary>
		/// Labels indexed by flag column minus 2, filled just before the result dump.
		/// </summary>
		private string[] FContributionname;
		/// <summary>
		/// Consolidation table indexed [from layer][in layer] on a 0..100 scale, read in
		/// FillFormArrays and overwritten in PutAdjustedParametersInMaterial.
		/// </summary>
		private double[][] FDegreeOfConsolidationSoil;
		private double[][] FEivec = new double[0][];
		/// <summary>
		/// Mean of each stochastic variable; its count defines NStochastic, and FX, FSx, FVerdeling
		/// and FAParamName gain one entry in step with it.
		/// </summary>
		private List<double> FEx = new List<double>();
		private TInterfaceData FInterfaceData;
		/// <summary>
		/// Mean, distribution code and standard deviation of the model limit value, chosen by
		/// calculation type in FillFormArrays.
		/// </summary>
		private double FLimitValue;
		private int FLimitVerdeling;
		private double FLimitvalueModel;
		private double FLimitvalueStDev;
		private TModelData FModelData;
		private int FNSlices;
		private TProbabilisticDefaults FProbabilisticDefaults;
		
		private List<double> FSx = new List<double>();
		private Tslice[] FSlices;
		private TSoilParameterConversion FSoilParameterConversion;
		private TStressTable[] FStresstable;
		
		/// <summary>
		/// Stays null until CreateandFillProbArrays copies the means into it; the U property hands
		/// out this same array.
		/// </summary>
		private double[] FU = null;
		/// <summary>
		/// One row of 12 columns per distinct soil number met along the slices: column 1 is the
		/// soil number, and columns 2..11 are 1 when cohesion, phi, pore pressure, measured Cu, Cu
		/// ratio, stress-table factor, Cu gradient, active ratio, passive ratio or POP is
		/// stochastic.
		/// </summary>
		private int[][] FVarArr = new int[0][];
		private List<int> FVerdeling = new List<int>();
		/// <summary>
		/// Ten rows by NStochastic columns, set by FINITVP to zeros in rows 0..3 and ones in rows
		/// 4..9.
		/// </summary>
		private double[][] FVp = new double[0][];
		private double FWaterlevel;
		private string FWaterlevelname = string.Empty;
		private bool FWithCorrelation;
		private List<double> FX = new List<double>();
		private TprobabilisticData FprobabilisticData;
		#endregion
		#region /* GET SET Variables */
		public string Waterlevelname
		{
			get
			{
				return FWaterlevelname;
			}
			set
			{
				FWaterlevelname = value;
			}
		}

		public double Waterlevel
		{
			get
			{
				return FWaterlevel;
			}
			set
			{
				FWaterlevel = value;
			}
		}

		public TInterfaceData InterfaceData
		{
			get
			{
				return FInterfaceData;
			}
			set
			{
				FInterfaceData = value;
			}
		}

		public int NSlices
		{
			get
			{
				return FNSlices;
			}
			set
			{
				FNSlices = value;
			}
		}

		public Tslice[] Slices
		{
			get
			{
				return FSlices;
			}
			set
			{
				FSlices = value;
			}
		}

		/// <summary>
		/// Counts the means list, so it grows while FillFormArrays is still appending.
		/// </summary>
		public int NStochastic
		{
			get
			{
				return FEx.Count;
			}
		}

		/// <summary>
		/// The list-backed properties return a fresh array on every read, so edits to the result do
		/// not reach the lists.
		/// </summary>
		public int[] Verdeling
		{
			get
			{
				return FVerdeling.ToArray();
			}
		}

		public double[] Ex
		{
			get
			{
				return FEx.ToArray();
			}
		}

		public double[] Sx
		{
			get
			{
				return FSx.ToArray();
			}
		}

		/// <summary>
		/// Unlike Ex or X, this returns the stored array itself, so a caller that writes into it
		/// changes what ProbabilisticResultDump reads.
		/// </summary>
		public double[] U
		{
			get
			{
				return FU;
			}
		}

		public double[] X
		{
			get
			{
				return FX.ToArray();
			}
		}

		public double[][] Vp
		{
			get
			{
				return FVp;
			}
			set
			{
				FVp = value;
			}
		}

		public double[][] Covariantie
		{
			get
			{
				return FCovariantie;
			}
			set
			{
				FCovariantie = value;
			}
		}

		public double[][] Eivec
		{
			get
			{
				return FEivec;
			}
		}

		public int[][] VarArr
		{
			get
			{
				return FVarArr;
			}
			set
			{
				FVarArr = value;
			}
		}

		public int[][] AanpasArr
		{
			get
			{
				return FAanpasArr;
			}
			set
			{
				FAanpasArr = value;
			}
		}

		public bool WithCorrelation
		{
			get
			{
				return FWithCorrelation;
			}
			set
			{
				FWithCorrelation = value;
			}
		}

		public string[] AParamName
		{
			get
			{
				return FAParamName.ToArray();
			}
		}

		public double[][] CorrelArr
		{
			get
			{
				return FCorrelArr;
			}
			set
			{
				FCorrelArr = value;
			}
		}

		public TprobabilisticData probabilisticData
		{
			get
			{
				return FprobabilisticData;
			}
			set
			{
				FprobabilisticData = value;
			}
		}

		public double LimitvalueModel
		{
			get
			{
				return FLimitvalueModel;
			}
			set
			{
				FLimitvalueModel = value;
			}
		}
		#endregion

		/// <summary>
		/// Needs CreateandFillProbArrays to have run and probabilisticData to be set. Each
		/// variable's share is U[i]^2 / ABeta^2 normalised by the total, so the shares sum to 1.
		/// Example: U = {0.6, 0.8} and ABeta = 2 give raw values 0.09 and 0.16, total 0.25, and
		/// shares 0.36 and 0.64. The counter j must step through the variables in the same order
		/// FillFormArrays appended them.
		/// </summary>
		public void ProbabilisticResultDump(double ABeta)
		{
			CreateSoilContributionName();

			double SumBijdrage;
			double[] Bijdrage;
			int j;

			// Highest flag column in a FVarArr row; the soil loop below runs columns 2 through 11.
			int NKinds = 11;
			int i;

			int layerInt;
			Bijdrage = new double[NStochastic];

			// Calculate total contribution;
			SumBijdrage = 0;
			for (i = 0; i < NStochastic; i++)
			{
				Bijdrage[i] = U[i]*U[i] / (ABeta * ABeta);
				SumBijdrage = SumBijdrage + Bijdrage[i];
			}

			j = 0;

			// Get results in form
			FprobabilisticData.beta = ABeta;
			// The failure probability is NormalDistribution evaluated at minus beta.
			FprobabilisticData.Faalkans = MStabDatafunctions.NormalDistribution(-ABeta);
			FprobabilisticData.SoilContributions = new List<TContributionRecord>();

			// Water level name and value come from the current waternet, not from the Waterlevel
			// and Waterlevelname properties.
			FprobabilisticData.WaterlevelName = FInterfaceData.CurrentWaternet.WaternetName;

			FprobabilisticData.WaterLevel = FInterfaceData.CurrentWaternet.ExternalWaterLevel;

			if (VarArr != null)
			{
				for (var ayIndex = 0; ayIndex < VarArr.Length; ayIndex++)
				{
					TContributionRecord rec;
					rec = new TContributionRecord();
					rec.SoilNumber = VarArr[ayIndex][1];
					rec.SoilName = FSoilData[rec.SoilNumber].Name;
					rec.IndicationArray = new List<TContributionIndicationRecord>();

					FprobabilisticData.SoilContributions.Add(rec);
					for (var azIndex = 2;
						azIndex <= NKinds;
						azIndex++)
					{
						// Each set flag is the next soil variable in list order. Column c takes
						// label c-2, so column 2 is "Cohesion " and column 4 is "Pore pressure ".
						if (VarArr[ayIndex][azIndex] == 1)
						{
							j++;
							TContributionIndicationRecord irec;
							irec = new TContributionIndicationRecord();
							irec.ContributionName = FContributionname[azIndex - 2];
							// Writes the variable's share of the total, or 0 when the counter has
							// run past the contribution array.
							irec.ContributionValue = (j - 1 < Bijdrage.Length) ? Bijdrage[j - 1]/SumBijdrage : 0;
							irec.Alpha = U[j - 1];

							rec.IndicationArray.Add(irec);
						}
					}
				}
			}

			int k = 0;
			FprobabilisticData.DegreeofConsolidation = new List<TDegreeOfConsolidationRecord>();
			// Uses the same standard-deviation threshold that made FillFormArrays append
			// consolidation variables, so j stays aligned with those entries.
			if ((FProbabilisticDefaults.ConsolidationCoefTotalStdDev > 0.00000001) && (FAanpasArr.Length > 0))
			{
				for (var aanpasIndex = 0; aanpasIndex < FAanpasArr.Length; aanpasIndex++)
				{
					layerInt = AanpasArr[aanpasIndex][0];
					for (i = 1;
						i < AanpasArr[aanpasIndex].Length;
						i++)
					{
						if (AanpasArr[aanpasIndex][i] == 1)
						{
							j++;
							k++;

							var rec = new TDegreeOfConsolidationRecord();
							rec.InLayer = layerInt;
							// Flag column i stands for source layer i-1 in the consolidation
							// table.
							rec.FromLayer = i - 1;
							rec.ContributionValue = (j - 1 < Bijdrage.Length) ? Bijdrage[j - 1]/SumBijdrage : 0;
							rec.Alpha = (j - 1 < U.Length) ? U[j - 1] : 0;
							FprobabilisticData.DegreeofConsolidation.Add(rec);
							
						}
					}
				}
			}

			// The model factor is the last appended variable, present only when its standard
			// deviation passed the threshold.
			if (FLimitvalueStDev > 0.00000001)
			{
				j++;
				FprobabilisticData.ModelFactor.ContributionName = "Model factor ";
				FprobabilisticData.ModelFactor.ContributionValue = (j - 1 < Bijdrage.Length) ? Bijdrage[j - 1]/SumBijdrage : 0;
				FprobabilisticData.ModelFactor.Alpha = (j - 1 < U.Length) ? U[j - 1] : 0;
			}
		}

		/// <summary>
		/// Requires InterfaceData and Slices to be set. Order matters: the shortcuts must exist
		/// before FillFormArrays reads soil data, and NStochastic is only final after
		/// FillFormArrays, so the covariance, Eivec and Vp sizes depend on it.
		/// </summary>
		public void CreateandFillProbArrays()
		{
			CreateShortCuts();

			FCorrelArr = null;

			FillFormArrays();

			if (FWithCorrelation)
			{
				FCovariantie = ArraySupport.CreateJaggedArray(NStochastic, NStochastic);
				FINITCOV();

				int first;
				int second;

				// CorrelArr positions are 1-based, hence the -1; each pair is written to both
				// halves to keep the matrix symmetric.
				for (var i = 0; i < CorrelArr[0].Length; i++)
				{
					first = Convert.ToInt32(CorrelArr[0][i]) - 1;
					second = Convert.ToInt32(CorrelArr[1][i]) - 1;
					Covariantie[first][second] = CorrelArr[2][i];
					Covariantie[second][first] = CorrelArr[2][i];
				}

				FEivec = new double[NStochastic][];
				for (var k = 0;
					k < NStochastic;
					k++)
				{
					FEivec[k] = new double[NStochastic];
				}
			}
			else
			{
				FCovariantie = ArraySupport.CreateJaggedArray(1, 1);
				FEivec = new double[1][];
				FEivec[0] = new double[1];
			}

			FVp = ArraySupport.CreateJaggedArray(10, NStochastic);
			FINITVP();

			// The starting point is the means; ToArray gives FU its own array, separate from the
			// list.
			FU = FEx.ToArray();
			// The pair list is dropped once copied into the covariance matrix, so the CorrelArr
			// property reads null afterwards.
			FCorrelArr = null;
		}

		/// <summary>
		/// X must hold one value per stochastic variable in list order. count advances exactly
		/// where FillFormArrays appended: for each FVarArr row, columns 2..11 in turn, then the
		/// consolidation flags, then the limit value. Any change to the append order must be
		/// mirrored here, or values land on the wrong parameter.
		/// </summary>
		public void PutAdjustedParametersInMaterial(double[] X)
		{
			double ratioCuPc;
			int count = -1;
			for (var i = 0; i < FVarArr.Length; i++)
			{
				var j = VarArr[i][1];
				var soil = FSoilData[j];

				// Cohesion
				if (VarArr[i][2] > 0)
				{
					count++;
					soil.Cohesion = X[count];
				}

				// Phi
				if (VarArr[i][3] > 0)
				{
					count++;
					double tmpRatio = 1.0;
					// The first array element is the enum's default value, so an unset calculation
					// type is treated like Fellenius.
					TCalculationTypeSet[] faellenius = {default(TCalculationTypeSet), TCalculationTypeSet.csFellenius};
					if (faellenius.Contains(FModelData.CalcType) && FModelData.HasAlternativeStrength)
					{
						// Keeps the phi-to-dilatancy ratio. Example: phi 30 and dilatancy 10 give
						// ratio 3; a new phi of 24 sets dilatancy to 8. With dilatancy 0 the ratio
						// stays 1 and dilatancy is left alone.
						if (soil.Dilatancy > 0.0)
						{
							tmpRatio = soil.Phi/soil.Dilatancy;
						}

						soil.Phi = X[count];

						if ((soil.Dilatancy > 0.0) && (tmpRatio > 0.0))
						{
							soil.Dilatancy = soil.Phi/tmpRatio;
						}
					}
					else
					{
						// Outside that case, dilatancy simply follows the new phi.
						soil.Phi = X[count];
						soil.Dilatancy = X[count];
					}
				}

				// FormReferencePn
				if (VarArr[i][4] > 0)
				{
					count++;
					// Stores the pore-pressure offset, whose mean is 0; AdjustSliceData adds it
					// into each slice's total pore pressure.
					soil.FormReferencePn = X[count];
				}

				// CuTop
				if (VarArr[i][5] > 0)
				{
					count++;
					// The new top value sets one ratio that scales all six Cu values alike.
					// Example: CuTop 20 and X 25 give ratio 1.25, so a CuBottom of 30 becomes
					// 37.5.
					ratioCuPc = X[count]/soil.CuTop;
					soil.CuTop = soil.CuTop*ratioCuPc;
					soil.CuPassiveTop = soil.CuPassiveTop*ratioCuPc;
					soil.CuActiveTop = soil.CuActiveTop*ratioCuPc;

					soil.CuBottom = soil.CuBottom*ratioCuPc;
					soil.CuPassiveBottom = soil.CuPassiveBottom*ratioCuPc;
					soil.CuActiveBottom = soil.CuActiveBottom*ratioCuPc;
				}

				// RatioCuPc
				if (VarArr[i][6] > 0)
				{
					count++;
					// Active and passive ratios move by the same factor as the main ratio.
					// Example: 0.25 going to 0.3 gives 1.2, so an active ratio of 0.2 becomes
					// 0.24.
					double ratioChange = X[count]/soil.RatioCuPc;

					soil.RatioCuPc = X[count];
					soil.RatioCuPcPassive = soil.RatioCuPcPassive*ratioChange;
					soil.RatioCuPcActive = soil.RatioCuPcActive*ratioChange;
				}

				// StresstableFactor
				if (VarArr[i][7] > 0)
				{
					count++;
					soil.StresstableFactor = X[count];
				}

				// CuGradient
				if (VarArr[i][8] > 0)
				{
					count++;
					soil.CuGradient = X[count];
				}


				// RatioCuPcActive
				if (VarArr[i][9] > 0)
				{
					count++;
					soil.RatioCuPcActive = X[count];
				}

				// RatioCuPcPassive
				if (VarArr[i][10] > 0)
				{
					count++;
					soil.RatioCuPcPassive = X[count];
				}

				// Pop
				if (VarArr[i][11] > 0)
				{
					count++;
					soil.POP = X[count];
				}
			}

			var totalStdDev = FProbabilisticDefaults.ConsolidationCoefTotalStdDev;
			if (totalStdDev > 0.00000001)
			{
				// The flag columns start one past column 0, which holds the layer number; each
				// value goes back onto the 0..100 scale of the consolidation table.
				for (var i = FAanpasArr.GetLowerBound(0); i <= FAanpasArr.GetUpperBound(0); i++)
				{
					var layer = Convert.ToInt32(AanpasArr[i][0]);
					for (var j = FAanpasArr[i].GetLowerBound(0) + 1;
						j <= FAanpasArr[i].GetUpperBound(0);
						j++)
					{
						if (AanpasArr[i][j] > 0)
						{
							count++;
							FDegreeOfConsolidationSoil[j - 1][layer] = X[count]*100;
						}
					}
				}
			}

			double totalLimitValueTotalStdDev = 0;
			var item = FModelData.CalcType;
			// Lift takes the Van standard deviation here. This must select
			// the same variable that FillFormArrays appended, or count runs past X.
			if (item == TCalculationTypeSet.csBishop)
			{
				totalLimitValueTotalStdDev = FProbabilisticDefaults.LimitValueBishopStdDev;
			}
			else if (item == TCalculationTypeSet.csLift)
			{
				totalLimitValueTotalStdDev = FProbabilisticDefaults.LimitValueVanStdDev;
			}

			if (totalLimitValueTotalStdDev > 0.00000001)
			{
				count++;
				FLimitvalueModel = X[count];
			}
		}

		/// <summary>
		/// Run after PutAdjustedParametersInMaterial so the updated pore-pressure offset and
		/// consolidation table are used. The effective stress must be set before GetCohesionAndPhi,
		/// which reads it for stress-table and calculated-Cu strengths.
		/// </summary>
		public void AdjustSliceData(int NSlices, ref Tslice[] Slices)
		{
			for (var i = 0; i < NSlices; i++)
			{
				Slices[i].Vertical.DegreeOfConsolidationSoil = FDegreeOfConsolidationSoil;
				// The consolidation table is handed to each slice's vertical before its
				// pore-pressure part is derived from it.
				Slices[i].AanpasPore = Slices[i].Vertical.DetermineDegreeOfConsolidationSoilStress(Slices[i].ZBottomMid, Slices[i].InLayer);
				Slices[i].TotalPore = Slices[i].PnLinePore + FSoilData[Slices[i].SoilNumber].FormReferencePn + Slices[i].AanpasPore + Slices[i].SigmaWaterQuake + Slices[i].WaterLoadStress;
				Slices[i].EffectiveStress = Slices[i].TotalStress - Slices[i].TotalPore;
				// Negative effective stress is clipped to zero by moving the deficit into the pore
				// pressure. Example: total stress 50 and pore 60 give -10, so pore becomes 50 and
				// effective stress 0.
				if (Slices[i].EffectiveStress < 0.0)
				{
					Slices[i].TotalPore = Slices[i].TotalPore + Slices[i].EffectiveStress;
					Slices[i].EffectiveStress = 0.0;
				}

				GetCohesionAndPhi(ref Slices[i]);
			}
		}

		private void CreateSoilContributionName()
		{
			// The array has room for 11 labels; only indices 0..9 are filled, matching flag
			// columns 2..11.
			FContributionname = new string[11];
			FContributionname[0] = "Cohesion ";
			FContributionname[1] = "Phi ";
			FContributionname[2] = "Pore pressure ";
			FContributionname[3] = "Cu measured ";
			FContributionname[4] = "Cu calculated ";
			FContributionname[5] = "StressTable ";
			FContributionname[6] = "Cu gradient";
			FContributionname[7] = "Cu calc. active";
			FContributionname[8] = "Cu calc. passive";
			FContributionname[9] = "Pop";
		}

		/// <summary>
		/// FSlices must already be assigned, since the slice count is taken from its length. The
		/// limit value set here is replaced again in FillFormArrays.
		/// </summary>
		private void CreateShortCuts()
		{
			FSoilData = FInterfaceData.StabSoilData;
			FDegreeOfConsolidationSoil = FInterfaceData.DegreeOfConsolidationSoil;
			FCalculationOptions = FInterfaceData.CalculationOptions;
			FModelData = FInterfaceData.ModelData;
			FLimitvalueModel = FInterfaceData.ModelData.LimitValue;
			FProbabilisticDefaults = FInterfaceData.ProbabilisticDefaults;
			FStresstable = FInterfaceData.Stresstable;
			FSoilParameterConversion = new TSoilParameterConversion();
			FNSlices = FSlices.Length;
		}

		/// <summary>
		/// Appends cohesion (flag column 2), then phi (column 3), then the pore-pressure variable
		/// (column 4). This order matches the column order that PutAdjustedParametersInMaterial
		/// reads back.
		/// </summary>
		private void AddProbCPhiData(int AMatNo, TStabSoilData ASoil, ref int[][] Vararr, ref bool WithCorrelation, ref int NextCorrel, ref double[][] CorrelArr, List<double> X, List<double> Ex, List<double> Sx, List<int> Verdeling, List<string> AParamName)
		{
			//Parameter name
			var matNr = Convert.ToInt32(Vararr[AMatNo - 1][1]);

			if (ASoil.StdCohesion > 0.00000001)
			{
				var soilparam = FSoilParameterConversion.GetSoilParameterValue(TConvertTypeSet.ctCohesion, ASoil, ASoil.CalculationOptions, ASoil.ModelData, FProbabilisticDefaults);
				Vararr[AMatNo - 1][2] = 1;
				Ex.Add(soilparam);
				X.Add(soilparam);
				Sx.Add(ASoil.StdCohesion);
				Verdeling.Add((int)ASoil.DistCohesion);
				AParamName.Add(Convert.ToString(matNr) + Convert.ToString(' ') + "Cohesion");
			}

			if (ASoil.StdPhi > 0.00000001)
			{
				var soilparam = FSoilParameterConversion.GetSoilParameterValue(TConvertTypeSet.ctPhi, ASoil, ASoil.CalculationOptions, ASoil.ModelData, FProbabilisticDefaults);
				Vararr[AMatNo - 1][3] = 1;
				Ex.Add(soilparam);
				X.Add(soilparam);
				Sx.Add(ASoil.StdPhi);
				Verdeling.Add((int)ASoil.DistPhi);
				AParamName.Add(Convert.ToString(matNr) + Convert.ToString(' ') + "Phi");
			}

			CheckPorePressures(AMatNo, ASoil, ref Vararr, X, Ex, Sx, Verdeling, AParamName);

			// The stored pair is the 1-based positions of the two most recently appended
			// variables, NStochastic and NStochastic-1, at this moment.
			if ((Math.Abs(ASoil.CorrelationCPhi) > 0.00000001) && (ASoil.StdPhi > 0.00000001) && (ASoil.StdCohesion > 0.00000001))
			{
				WithCorrelation = true;
				NextCorrel = NextCorrel + 1;
				CorrelArr = ExtendCorrelArr(CorrelArr, NextCorrel);
				CorrelArr[0][NextCorrel - 1] = NStochastic;
				CorrelArr[1][NextCorrel - 1] = NStochastic - 1;
				CorrelArr[2][NextCorrel - 1] = ASoil.CorrelationCPhi;
			}
		}

		/// <summary>
		/// Maps the model's default strength type to the type used for stochastic data. mstNone,
		/// and any value not listed, becomes c-phi.
		/// </summary>
		private TMatStrengthTypeSet GetStrengthType()
		{
			var stochasticStrengthType = TMatStrengthTypeSet.mstCphi;

			// see assignment of MaterialStrength
			switch (FInterfaceData.ModelData.DefaultStrength)
			{
				case TMatStrengthTypeSet.mstCphi:
					stochasticStrengthType = TMatStrengthTypeSet.mstCphi;
					break;
				case TMatStrengthTypeSet.mstStressTab:
					stochasticStrengthType = TMatStrengthTypeSet.mstStressTab;
					break;
				case TMatStrengthTypeSet.mstPseudoStressTab:
					stochasticStrengthType = TMatStrengthTypeSet.mstPseudoStressTab;
					break;
				case TMatStrengthTypeSet.mstMeasuredCu:
					stochasticStrengthType = TMatStrengthTypeSet.mstMeasuredCu;
					break;
				case TMatStrengthTypeSet.mstGradientCu:
					stochasticStrengthType = TMatStrengthTypeSet.mstGradientCu;
					break;
				case TMatStrengthTypeSet.mstCalculatedCu:
					stochasticStrengthType = TMatStrengthTypeSet.mstCalculatedCu;
					break;
				case TMatStrengthTypeSet.mstNone:
					stochasticStrengthType = TMatStrengthTypeSet.mstCphi;
					break;
			}

			return stochasticStrengthType;
		}

		/// <summary>
		/// Builds every list in one fixed order: soil variables per FVarArr row, group
		/// correlations, consolidation variables, then the model limit value. The lists and tables
		/// are appended to here, not reset.
		/// </summary>
		private void FillFormArrays()
		{
			const double correlationWithinGroups = .95;
			//*** begin stochastic data collection routine ***
			var stochasticCounter = 0; // number of stochastic variables, i. e., the number of rows of the FVararr
			var correlCounter = 0; // correlation counter
			FWithCorrelation = false; //set default to false

			// initialize soil data in FVararr; one row per soil number
			int j;
			// Collects distinct soil numbers in order of first appearance along the slices. On the
			// first slice FVarArr is empty, so nothing matches and the first row is added.
			for (var i = 0; i < FNSlices; i++)
			{
				var found = false;
				j = 0;
				do
				{
					j++;
					if (FVarArr.GetUpperBound(0) >= j - 1)
					{
						found = (Slices[i].SoilNumber == VarArr[j - 1][1]);
					}
				} while (!found && (j < stochasticCounter));
				if (!found)
				{
					stochasticCounter++;
					// Grows the table so that row stochasticCounter-1 exists with 12 columns; its
					// flags are cleared below.
					FVarArr = ArraySupport.ExtendJaggedArray(FVarArr, stochasticCounter, 12);
					VarArr[stochasticCounter - 1][1] = Slices[i].SoilNumber;
					for (var iCol = 2;
						iCol <= 11;
						iCol++)
					{
						VarArr[stochasticCounter - 1][iCol] = 0;
					}
				}
			}

			// stochasticCounter = materialsCounter
			var materialsCounter = stochasticCounter;


			for (var materialNumber = 1;
				materialNumber <= stochasticCounter;
				materialNumber++)
			{
				//do not distinguish between default or local strengthtype, the default strength type
				//has already been inherited to local layers that don't implement their own strengths
				var stochStrengthType = FSoilData[VarArr[materialNumber - 1][1]].MaterialStrength;

				// The enum default or mstNone falls back to the model-wide strength type via
				// GetStrengthType.
				if (stochStrengthType == default(TMatStrengthTypeSet) || stochStrengthType == TMatStrengthTypeSet.mstNone)
				{
					stochStrengthType = GetStrengthType();
				}
				// Strength types with no case here, such as mstPseudoStressTab, add no variables
				// for that soil, not even pore pressure.
				switch (stochStrengthType)
				{
					case TMatStrengthTypeSet.mstCphi:
						AddProbCPhiData(materialNumber, FSoilData[VarArr[materialNumber - 1][1]], ref FVarArr, ref FWithCorrelation, ref correlCounter, ref FCorrelArr,
							FX, FEx, FSx, FVerdeling, FAParamName);
						break;
					case TMatStrengthTypeSet.mstMeasuredCu:
						AddMeasuredCuData(materialNumber, FSoilData[VarArr[materialNumber - 1][1]], ref FVarArr, FX, FEx, FSx, FVerdeling, FAParamName);
						break;
					case TMatStrengthTypeSet.mstGradientCu:
						AddGradientCuData(materialNumber, FSoilData[VarArr[materialNumber - 1][1]], ref FVarArr, FX, FEx, FSx, FVerdeling, FAParamName);
						break;
					case TMatStrengthTypeSet.mstCalculatedCu:
						AddCalculatedCuData(materialNumber, FSoilData[VarArr[materialNumber - 1][1]], ref FVarArr, FX, FEx, FSx, FVerdeling, FAParamName);
						break;
					case TMatStrengthTypeSet.mstStressTab:
						AddStressTabData(materialNumber, FSoilData[VarArr[materialNumber - 1][1]], ref FVarArr, FX, FEx, FSx, FVerdeling, FNSlices, FSlices, FAParamName);
						break;
				}
			}

			//  *Correl factor bepalen indien er gebied sgewijs wordt gestochastificeerd*
			//  *Dit op 0.95 zetten*
			for (var materialNumberOuter = 1;
				materialNumberOuter <= materialsCounter;
				materialNumberOuter++)
			{
				// Soils with a positive group number and the same effective strength type are
				// correlated at 0.95 for every parameter column flagged in both rows. Group 0 or
				// below is never paired.
				var soilGroupOuter = FSoilData[VarArr[materialNumberOuter - 1][1]].SoilGroup;
				if (soilGroupOuter > 0)
				{
					// find materials from this outer that belong
					for (var materialNumberInner = materialNumberOuter + 1;
						materialNumberInner <= materialsCounter;
						materialNumberInner++)
					{
						var soilGroupInner = FSoilData[VarArr[materialNumberInner - 1][1]].SoilGroup;
						if (soilGroupOuter == soilGroupInner)
						{
							TMatStrengthTypeSet outerStrengthtype = FSoilData[VarArr[materialNumberOuter - 1][1]].MaterialStrength;
							TMatStrengthTypeSet innerStrengthtype = FSoilData[VarArr[materialNumberInner - 1][1]].MaterialStrength;

							// only use the default strength if the strengthtype was none
							if (innerStrengthtype == TMatStrengthTypeSet.mstNone)
							{
								innerStrengthtype = FModelData.DefaultStrength;
							}

							if (outerStrengthtype == TMatStrengthTypeSet.mstNone)
							{
								outerStrengthtype = FModelData.DefaultStrength;
							}

							if (innerStrengthtype == outerStrengthtype)
							{
								// find correlating parameters
								for (var iVarNumber = VarArr[materialNumberOuter - 1].GetLowerBound(0) + 2;
									iVarNumber <= VarArr[materialNumberOuter - 1].GetUpperBound(0);
									iVarNumber++)
								{
									// GetStochasticNumber gives 1-based list positions. This is
									// valid because all soil variables precede the consolidation
									// and limit entries.
									if (Convert.ToInt32(VarArr[materialNumberOuter - 1][iVarNumber]) == 1 && Convert.ToInt32(VarArr[materialNumberInner - 1][iVarNumber]) == 1)
									{
										FWithCorrelation = true;

										var STochasticNumber1 = GetStochasticNumber(FVarArr, materialNumberOuter - 1, iVarNumber);
										var STochasticNumber2 = GetStochasticNumber(FVarArr, materialNumberInner - 1, iVarNumber);

										correlCounter++;

										FCorrelArr = ExtendCorrelArr(FCorrelArr, correlCounter);
										CorrelArr[0][correlCounter - 1] = STochasticNumber2;
										CorrelArr[1][correlCounter - 1] = STochasticNumber1;
										CorrelArr[2][correlCounter - 1] = correlationWithinGroups;
									}
								}
							} // end if innerstrengthtype = outerstrengthtype
						} // end if soilGroupOuter = soilGroupInner
					} // next materialnumberInner
				} // end if soilGroupOuter>0
			} //next materialnumberOuter

			//*** begin stochastic data collection degree of consolidation ***
			double totalStdDev = FProbabilisticDefaults.ConsolidationCoefTotalStdDev;
			var distribType = FProbabilisticDefaults.ConsolidationCoefDistribution;

			try
			{
				if (totalStdDev > 0.00000001)
				{
					// determine total number of CL-Layers
					stochasticCounter = 0;
					// Each in-layer gets a row of numlayers+1 columns, so column j2 can refer to
					// every source layer j2-1.
					var numlayers = InterfaceData.Layers.Length;
					// collect missing anip layers
					for (var i = 0; i < FNSlices; i++)
					{
						//determine the number of the in - layer, which is part of ::Tslice
						var inlayer = Slices[i].InLayer;
						var found = false;
						for (j = 0; j < FAanpasArr.Length; j++)
						{
							found = (inlayer == AanpasArr[j][0]);
							if (found)
							{
								break;
							}
						}
						if (!found)
						{
							stochasticCounter++;
							FAanpasArr = ArraySupport.ExtendJaggedArray(FAanpasArr, stochasticCounter, numlayers + 1);
							AanpasArr[stochasticCounter - 1][0] = inlayer;
							for (var iCol = 1;
								iCol <= numlayers;
								iCol++)
							{
								AanpasArr[stochasticCounter - 1][iCol] = 0;
							}

							// anip layers present? collect New anip layers
							for (var j2 = 1;
								j2 <= numlayers;
								j2++)
							{
								// Convert.ToInt32 rounds to a whole percent. Only degrees strictly
								// between 0 and 100 become variables.
								var aniploc = Convert.ToInt32(FDegreeOfConsolidationSoil[j2 - 1][inlayer]);
								if ((aniploc > 0) && (aniploc < 100))
								{
									FEx.Add(aniploc/100.0);
									FX.Add(aniploc/100.0);
									// Standard deviation is 4·totalStdDev/100·a·(1-a) with a =
									// aniploc/100, which peaks at 50%. Example: totalStdDev 10 and
									// aniploc 50 give 0.1, while aniploc 20 gives 0.064.
									FSx.Add(4.0*totalStdDev/100.0*(1.0 - aniploc/100.0)*aniploc/100.0);
									AanpasArr[stochasticCounter - 1][j2] = 1;

									//parameter name
									FAParamName.Add(Convert.ToString(inlayer) + Convert.ToString(' ') + "DegreeofCons.");
									FVerdeling.Add((int)distribType);
								}
							}
						} // end if not found new anip layer
					} //nextSlices
				}
			}
			catch (Exception e)
			{
				throw e;
			}

			// also make sure to set that the only independent variable is Bishop or Van for the mean values
			FLimitvalueStDev = 0;
			FLimitValue = 0;
			FLimitVerdeling = 2; // normal
			// Bishop takes the Bishop settings and Lift the Van settings; other calculation types
			// keep standard deviation 0, so no limit variable is added.
			if (FModelData.CalcType == TCalculationTypeSet.csBishop)
			{
				FLimitValue = FProbabilisticDefaults.LimitValueBishopMean;
				FLimitvalueStDev = FProbabilisticDefaults.LimitValueBishopStdDev;
				FLimitVerdeling = (int)FProbabilisticDefaults.LimitValueBishopDistribution;
			}

			if (FModelData.CalcType == TCalculationTypeSet.csLift)
			{
				FLimitValue = FProbabilisticDefaults.LimitValueVanMean;
				FLimitvalueStDev = FProbabilisticDefaults.LimitValueVanStdDev;
				FLimitVerdeling = (int)FProbabilisticDefaults.LimitValueVanDistribution;
			}

			FLimitvalueModel = FLimitValue;

			if (FLimitvalueStDev > 0.00000001)
			{
				FEx.Add(FLimitValue);
				FX.Add(FLimitValue);
				FSx.Add(FLimitvalueStDev);
				// The name starts with the numeric character code of 'M', not the letter itself.
				FAParamName.Add(Convert.ToString((int)'M') + "LimitValue");
				FVerdeling.Add(FLimitVerdeling);
			}
		}

		/// <summary>
		/// Adds a pore-pressure offset with mean 0 and the soil's StdPn, flagged in column 4.
		/// Distribution code 3 is stored as 2. The name uses the material row number, not the soil
		/// number.
		/// </summary>
		private void CheckPorePressures(int AMatNo, TStabSoilData ASoil, ref int[][] Vararr, List<double> X, List<double> Ex, List<double> Sx, List<int> Verdeling, List<string> AParamName)
		{
			if (ASoil.StdPn > 0.00000001)
			{
				Vararr[AMatNo - 1][4] = 1;
				Ex.Add(0.0);
				X.Add(0.0);
				Sx.Add(ASoil.StdPn);

				var verd = (int)ASoil.DistPn;

				AParamName.Add(Convert.ToString(AMatNo) + Convert.ToString(' ') + "PnLevel");

				if (verd == 3)
				{
					verd = 2;
				}

				Verdeling.Add(verd);
			}
		}

		/// <summary>
		/// Every variable's column gets zeros in rows 0..3 and ones in rows 4..9.
		/// </summary>
		private void FINITVP()
		{
			for (var i = 0;
				i < NStochastic;
				i++)
			{
				for (var j = 0;
					j <= 3;
					j++)
				{
					FVp[j][i] = 0.0;
				}

				for (var j = 4;
					j <= 9;
					j++)
				{
					FVp[j][i] = 1.0;
				}
			}
		}

		/// <summary>
		/// Resets the matrix to identity, so uncorrelated pairs stay 0 and each diagonal stays 1.
		/// </summary>
		private void FINITCOV()
		{
			for (var i = 0;
				i < NStochastic;
				i++)
			{
				for (var j = 0;
					j < NStochastic;
					j++)
				{
					FCovariantie[i][j] = 0;
				}

				FCovariantie[i][i] = 1;
			}
		}

		/// <summary>
		/// Appends pore pressure first (column 4), then Cu (column 5), in line with the column
		/// order read back later. It writes directly to the shared F lists, which are the same
		/// lists passed in.
		/// </summary>
		private void AddMeasuredCuData(int AMatNo, TStabSoilData ASoil, ref int[][] Vararr, List<double> X, List<double> Ex, List<double> Sx, List<int> Verdeling, List<string> AParamName)
		{
			CheckPorePressures(AMatNo, ASoil, ref Vararr, X, Ex, Sx, Verdeling, AParamName);
			if (ASoil.StdCu > 0.00000001)
			{
				Vararr[AMatNo - 1][5] = 1;
				var soilparam = FSoilParameterConversion.GetSoilParameterValue(TConvertTypeSet.ctCuTop, ASoil, ASoil.CalculationOptions, ASoil.ModelData, FProbabilisticDefaults);
				FEx.Add(soilparam);
				FX.Add(soilparam);
				FSx.Add(ASoil.StdCu);
				FVerdeling.Add((int)ASoil.DistCu);

				//Parameter name
				var ASoilNr = Convert.ToInt32((Vararr[AMatNo - 1][1]));
				FAParamName.Add(Convert.ToString(ASoilNr) + Convert.ToString(' ') + "Cu");
			}
		}

		/// <summary>
		/// Appends pore pressure (column 4), Cu top (column 5), then Cu gradient (column 8), in
		/// ascending column order.
		/// </summary>
		private void AddGradientCuData(int AMatNo, TStabSoilData ASoil, ref int[][] Vararr, List<double> X, List<double> Ex, List<double> Sx, List<int> Verdeling, List<string> AParamName)
		{
			CheckPorePressures(AMatNo, ASoil, ref Vararr, X, Ex, Sx, Verdeling, AParamName);
			var matNr = Vararr[AMatNo - 1][1] ;

			if (ASoil.StdCu > 0.00000001)
			{
				var soilparam = FSoilParameterConversion.GetSoilParameterValue(TConvertTypeSet.ctCuGradientTop, ASoil, ASoil.CalculationOptions, ASoil.ModelData, FProbabilisticDefaults);
				Vararr[AMatNo - 1][5] = 1;
				FEx.Add(soilparam);
				FX.Add(soilparam);
				FSx.Add(ASoil.StdCu);
				FVerdeling.Add((int)ASoil.DistCu);

				//Parameter name
				FAParamName.Add(Convert.ToString(matNr) + Convert.ToString(' ') + "Cu");
			}

			if (ASoil.StdCuGradient > 0.00000001)
			{
				var soilparam = FSoilParameterConversion.GetSoilParameterValue(TConvertTypeSet.ctCuGradient, ASoil, ASoil.CalculationOptions, ASoil.ModelData, FProbabilisticDefaults);
				Vararr[AMatNo - 1][8] = 1;
				FEx.Add(soilparam);
				FX.Add(soilparam);
				FSx.Add(ASoil.StdCuGradient);
				FVerdeling.Add((int)ASoil.DistCuGradient);

				//Parameter name
				FAParamName.Add(Convert.ToString(matNr) + Convert.ToString(' ') + "CuGrad");
			}
		}

		/// <summary>
		/// Appends in column order: pore pressure 4, Cu ratio 6, active ratio 9, passive ratio 10,
		/// then POP 11.
		/// </summary>
		private void AddCalculatedCuData(int AMatNo, TStabSoilData ASoil, ref int[][] Vararr, List<double> X, List<double> Ex, List<double> Sx, List<int> Verdeling, List<string> AParamName)
		{
			CheckPorePressures(AMatNo, ASoil, ref Vararr, X, Ex, Sx, Verdeling, AParamName);

			//Parameter name
			var matNr = Convert.ToInt32(Vararr[AMatNo - 1][1]);

			if (ASoil.StdRatioCuPc > 0.00000001)
			{
				var soilparam = FSoilParameterConversion.GetSoilParameterValue(TConvertTypeSet.ctRatioCuPc, ASoil, ASoil.CalculationOptions, ASoil.ModelData, FProbabilisticDefaults);
				Vararr[AMatNo - 1][6] = 1;
				FEx.Add(soilparam);
				FX.Add(soilparam);
				FSx.Add(ASoil.StdRatioCuPc);
				FVerdeling.Add((int)ASoil.DistRatioCuPc);

				FAParamName.Add(Convert.ToString(matNr) + Convert.ToString(' ') + "CuRatio");
			}

			if (ASoil.StdRatioCuPcActive > 0.00000001)
			{
				var soilparam = FSoilParameterConversion.GetSoilParameterValue(TConvertTypeSet.ctRatioCuPcActive, ASoil, ASoil.CalculationOptions, ASoil.ModelData, FProbabilisticDefaults);
				Vararr[AMatNo - 1][9] = 1;
				FEx.Add(soilparam);
				FX.Add(soilparam);
				FSx.Add(ASoil.StdRatioCuPcActive);
				FVerdeling.Add((int)ASoil.DistRatioCuPcActive);

				FAParamName.Add(Convert.ToString(matNr) + Convert.ToString(' ') + "CuRatioAct");
			}

			if (ASoil.StdRatioCuPcPassive > 0.00000001)
			{
				var soilparam = FSoilParameterConversion.GetSoilParameterValue(TConvertTypeSet.ctRatioCuPcPassive, ASoil, ASoil.CalculationOptions, ASoil.ModelData, FProbabilisticDefaults);
				Vararr[AMatNo - 1][10] = 1;
				FEx.Add(soilparam);
				FX.Add(soilparam);
				FSx.Add(ASoil.StdRatioCuPcPassive);
				FVerdeling.Add((int)ASoil.DistRatioCuPcPassive);
				FAParamName.Add(Convert.ToString(matNr) + Convert.ToString(' ') + "CuRatioPas");
			}

			if (ASoil.StdPOP > 0.00000001)
			{
				var soilparam = FSoilParameterConversion.GetSoilParameterValue(TConvertTypeSet.ctPop, ASoil, ASoil.CalculationOptions, ASoil.ModelData, FProbabilisticDefaults);
				Vararr[AMatNo - 1][11] = 1;
				FEx.Add(soilparam);
				FX.Add(soilparam);
				FSx.Add(ASoil.StdPOP);
				FVerdeling.Add((int)ASoil.DistPOP);
				FAParamName.Add(Convert.ToString(matNr) + Convert.ToString(' ') + "Pop");
			}
		}

		/// <summary>
		/// Arc-length-weighted mean effective stress of slices in the given group, or 0 when none
		/// match. Example: arcs 1 and 3 with stresses 10 and 30 give (10+90)/4 = 25.
		/// </summary>
		private double GetAverageStress(int AGroupNumber, int NSlices, Tslice[] Slices)
		{
            double result;
            int i;
            double weight = 0.0;
            double gewstress = 0.0;

            for (i = 0; i < NSlices; i++)
            {
                if (Slices[i].SoilGroupNumber == AGroupNumber)
                {
                    weight = weight + Slices[i].ArcLength;
                    gewstress = gewstress + Slices[i].ArcLength * Slices[i].EffectiveStress;
                }
            }

            if (weight == 0.0)
            {
                result = 0.0;
            }
            else
            {
                result = gewstress / weight;
            }

            return result;
        }

		/// <summary>
		/// The stress-table factor is kept on a percent scale, and GetCohesionAndPhi divides it by
		/// 100. With probabilistic defaults the soil's own factor is the mean, and the variable is
		/// added only when the total variation passes the threshold. Otherwise it is always added
		/// with mean 100 and a spread from the table's coefficient of variation at the group's
		/// average stress.
		/// </summary>
		private void AddStressTabData(int AMatNo, TStabSoilData ASoil, ref int [][] Vararr, List<double> X, List<double> Ex, List<double> Sx, List<int> Verdeling, int NSlices, Tslice[] Slices, List<string> AParamName)
        {
            CheckPorePressures(AMatNo, ASoil, ref Vararr, X, Ex, Sx, Verdeling, AParamName);
            double siggem;

            // Parameter name
            var matNr = Convert.ToInt32(Vararr[AMatNo - 1][1]);

            if (ASoil.UseProbDefaults)
            {
                if (FProbabilisticDefaults.StressTableVariationTotal > 0.00000001)
                {
                    Vararr[AMatNo - 1][7] = 1;
                    FEx.Add(ASoil.StresstableFactor);
                    FX.Add(ASoil.StresstableFactor);

                    FSx.Add(100.0 * FProbabilisticDefaults.StressTableVariationTotal);
                    FVerdeling.Add((int)ASoil.DistStressTable);
                    FAParamName.Add(Convert.ToString(matNr) + Convert.ToString(' ') + "StressTabFac");
                }
            }
            else
            {
                var stressTable = ASoil.StressTable;
                siggem = GetAverageStress(ASoil.SoilGroup, NSlices, Slices);

                Vararr[AMatNo - 1][7] = 1;
                FEx.Add(100.0);
                FX.Add(100.0);
                FAParamName.Add(Convert.ToString(matNr) + Convert.ToString(' ') + "StressTabNorm");

                if (ASoil.DistStressTable == TDistributionTypeSet.dsNormal)
                {
                    FSx.Add(100.0 * stressTable.GetNormalCoefOfVariation(siggem));
                }
                else if (ASoil.DistStressTable == TDistributionTypeSet.dsLogNormal)
                {
                    FSx.Add(100.0 * stressTable.GetLogNormalCoefOfVariation(siggem));
                }
                else
                {
                    // A distribution other than normal or lognormal gets a fixed standard
                    // deviation of 100.
                    FSx.Add(100.0);
                }

                FVerdeling.Add((int)ASoil.DistStressTable);
            }
        }

		/// <summary>
		/// Returns the 1-based list position of the variable in row AMatNumber, column AVarNumber.
		/// It counts every flag in columns 2.. of earlier rows, plus flags in columns 2..AVarNumber
		/// of that row. Example: row 0 flags columns 2 and 3, and row 1 flags 2 and 3; asking for
		/// row 1, column 3 gives 2+2 = 4.
		/// </summary>
		private int GetStochasticNumber(int[][] AVararr, int AMatNumber, int AVarNumber)
		{
			int result=0;
			for (var materialCounter = 0;
				materialCounter < AMatNumber;
				materialCounter++)
			{
				for (var loopCounter = AVararr[materialCounter].GetLowerBound(0) + 2;
					loopCounter <= AVararr[materialCounter].GetUpperBound(0);
					loopCounter++)
				{
					if (AVararr[materialCounter][loopCounter] > 0.5)
					{
						result++;
					}
				}
			}

			for (var iCount = 2;
				iCount <= AVarNumber;
				iCount++)
			{
				if (AVararr[AMatNumber][iCount] > 0.5)
				{
					result++;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns a new 3-row array with AColumns columns and copies over the old pairs when the
		/// input has three rows.
		/// </summary>
		private static double[][] ExtendCorrelArr(double[][] ACorrelArr, int AColumns)
		{
			var result = ArraySupport.CreateJaggedArray(3, AColumns);
			if (ACorrelArr != null && ACorrelArr.Length == 3)
			{
				for (var row = 0; row < 3; row++)
				{
					Array.Copy(ACorrelArr[row], result[row], Math.Min(ACorrelArr[row].Length, AColumns));
				}
			}
			return result;
		}

		/// <summary>
		/// Get cohesion and Phi
		/// </summary>
		/// <param name="ASlice"></param>
		private void GetCohesionAndPhi(ref Tslice ASlice)
		{
			double cu;
			double cuActTop;
			double cuActBot;
			double cuPasTop;
			double cuPasBot;
			double phi = 0.0;
			double coh = 0.0;

			var cu1 = 0.0;
			var cu2 = 0.0;
			var cu3 = 0.0;
			var bottombottom = 0.0;
			var bottomtop = 0.0;
			var stuff4 = 0; // dummy

			switch (ASlice.StrengthType)
			{
				case TMatStrengthTypeSet.mstCphi:
					ASlice.PhiBottom = FSoilData[ASlice.SoilNumber].Phi;
					ASlice.CohBottom = FSoilData[ASlice.SoilNumber].Cohesion;
					break;
				case TMatStrengthTypeSet.mstStressTab:
					// The factor is divided by 100, so the percent-scale value 100 leaves the
					// table as is.
					FSoilData[ASlice.SoilNumber].StressTable.GetCohPhiAvg(ASlice.EffectiveStress, ref coh, ref phi, FSoilData[ASlice.SoilNumber].StresstableFactor/100, ref stuff4);
					ASlice.PhiBottom = phi;
					ASlice.CohBottom = coh;
					break;
				case TMatStrengthTypeSet.mstMeasuredCu:
					var slicesoil = FSoilData[ASlice.SoilNumber];

					// InterpolationFactorCu blends bottom (factor 0) to top (factor 1). The result
					// then moves toward the active or passive value by sin(2|angle|), with the
					// angle in radians. Example: cu 20, active 30 and angle π/4 give 30, while
					// angle 0 keeps 20.
					cu = ASlice.InterpolationFactorCu*(slicesoil.CuTop - slicesoil.CuBottom) + slicesoil.CuBottom;
					cuActTop = ASlice.InterpolationFactorCu*(slicesoil.CuActiveTop - slicesoil.CuActiveBottom) + slicesoil.CuActiveBottom;
					cuPasTop = ASlice.InterpolationFactorCu*(slicesoil.CuPassiveTop - slicesoil.CuPassiveBottom) + slicesoil.CuPassiveBottom;

					if (ASlice.IsInActiveArea)
					{

						cu1 = cu + (cuActTop - cu)*Math.Sin(2*Math.Abs(ASlice.BottomAngle));
					}
					else
					{

						cu1 = cu - (cu - cuPasTop)*Math.Sin(2*Math.Abs(ASlice.BottomAngle));
					}

					ASlice.Cu = cu1;

					ASlice.PhiBottom = 0.0;
					ASlice.CohBottom = cu1;
					break;
				case TMatStrengthTypeSet.mstCalculatedCu:
					var slicesoil2 = FSoilData[ASlice.SoilNumber];
					cu2 = slicesoil2.RatioCuPc;
					cuPasBot = slicesoil2.RatioCuPcPassive;
					cuActBot = slicesoil2.RatioCuPcActive;

					if (ASlice.IsInActiveArea)
					{
						// The governing stress is the larger of preload plus POP and the effective
						// stress. Example: preload 40, POP 10 and effective 45 give 50; ratio 0.25
						// at angle 0 gives cu 12.5.
						cu2 = Math.Max(ASlice.PreLoadStress + slicesoil2.POP, ASlice.EffectiveStress)*(cu2 + (cuActBot - cu2)*Math.Sin(2*Math.Abs(ASlice.BottomAngle)));
					}
					else
					{
						cu2 = Math.Max(ASlice.PreLoadStress + slicesoil2.POP, ASlice.EffectiveStress)*(cu2 - (cu2 - cuPasBot)*Math.Sin(2*Math.Abs(ASlice.BottomAngle)));
					}

					ASlice.Cu = cu2;

					ASlice.PhiBottom = 0.0;
					ASlice.Cu = cu2;
					ASlice.CohBottom = cu2;
					break;
				case TMatStrengthTypeSet.mstGradientCu:
					ASlice.Vertical.DetermineTopAndBottomFromLayer(ASlice.ZBottomMid, ref bottomtop, ref bottombottom);

					ASlice.Vertical.DetermineTopAndBottomFromLayer(ASlice.ZBottomMid, ref bottomtop, ref bottombottom);
					// Cu grows linearly with depth below the first value that
					// DetermineTopAndBottomFromLayer returns. Example: that value 2, ZBottomMid
					// -1, CuTop 10 and gradient 2 give 16.
					cu3 = (FSoilData[ASlice.SoilNumber].CuTop) + (bottomtop - ASlice.ZBottomMid)*FSoilData[ASlice.SoilNumber].CuGradient;

					ASlice.Cu = cu3;
					ASlice.PhiBottom = 0.0;
					ASlice.CohBottom = cu3;
					break;
			}
		}
	}
}
