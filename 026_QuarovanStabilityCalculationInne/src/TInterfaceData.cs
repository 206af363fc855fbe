/*
 * Holds the complete input of a slope stability calculation (surface line, layers, waternets,
 * soils, loads and options) and prepares it before the calculation runs. PrepareData derives layer
 * and waterline extents, closes each layer polygon and computes its area. It also links every soil
 * to the model data and options, then snapshots the soil and consolidation data. PrepareSoilData
 * must come after it: in probabilistic mode it restores that snapshot and converts each soil
 * between mean and design values. Writeinterfacedata fills default consolidation-load degrees, and
 * the private string helpers turn enum values into labels.
 */
using System;
using System.Collections;
using Quarovan.Mathematics;

namespace Quarovan.Stability.Calculation.Inner
{
	/// <summary>
	/// Most properties are plain pass-throughs to the private fields at the end of the class. The
	/// Get/Set method pairs reach the same fields, so either route reads or replaces the same
	/// state.
	/// </summary>
	public class TInterfaceData
	{
		#region Constructors ...

		/// <summary>
		/// Only the interface-call holder is created here. StabSoilData, Layers, Waternets,
		/// ModelData, CalculationOptions, ZoneData and the consolidation arrays start unassigned,
		/// and PrepareData dereferences all of them, so callers must assign them first.
		/// </summary>
		public TInterfaceData() : base()
		{
			FInterfaceCalls = new TInterfaceCalls();
		}

		#endregion

		#region Properties ...

		public TPoints[] SurfaceLine
		{
			get
			{
				return FSurfaceLine;
			}
			set
			{
				FSurfaceLine = value;
			}
		}

		public TPoints[] GeometryPoints
		{
			get
			{
				return FGeometryPoints;
			}
			set
			{
				FGeometryPoints = value;
			}
		}

		public TExternalLevelFrequency ExternallevelFrequency
		{
			get
			{
				return FExternallevelFrequency;
			}
			set
			{
				FExternallevelFrequency = value;
			}
		}

		/// <summary>
		/// PrepareData and Writeinterfacedata walk this array from its lower to its upper bound, so
		/// every entry must hold Waterlines.
		/// </summary>
		public TWaternet[] Waternets
		{
			get
			{
				return FWaternets;
			}
			set
			{
				FWaternets = value;
			}
		}

		public TWaternet CurrentWaternet
		{
			get
			{
				return FCurrentWaternet;
			}
			set
			{
				FCurrentWaternet = value;
			}
		}

		/// <summary>
		/// PrepareData overwrites each layer's NumberOfLayerPoints, extents and Area, and appends a
		/// closing point to Layerpoints.
		/// </summary>
		public TLayerRecord[] Layers
		{
			get
			{
				return FLayers;
			}
			set
			{
				FLayers = value;
			}
		}

		public TSlipCircleData SlipCircleData
		{
			get
			{
				return FSlipCircleData;
			}
			set
			{
				FSlipCircleData = value;
			}
		}

		public TSpencerPlaneData SpencerPlaneData
		{
			get
			{
				return FSpencerPlaneData;
			}
			set
			{
				FSpencerPlaneData = value;
			}
		}

		public TCalculationOptions CalculationOptions
		{
			get
			{
				return FCalculationOptions;
			}
			set
			{
				FCalculationOptions = value;
			}
		}

		public GeneticAlgorithmOptions GeneticAlgorithmOptions
		{
			get
			{
				return FGeneticAlgorithmOptions;
			}
			set
			{
				FGeneticAlgorithmOptions = value;
			}
		}

		public TEarthquakeData Earthquake
		{
			get
			{
				return FEarthquake;
			}
			set
			{
				FEarthquake = value;
			}
		}

		public TGeotextiles[] Geotextiles
		{
			get
			{
				return FGeotextiles;
			}
			set
			{
				FGeotextiles = value;
			}
		}

		public TForbiddenLine[] ForbiddenLines
		{
			get
			{
				return FForbiddenLines;
			}
			set
			{
				FForbiddenLines = value;
			}
		}

		/// <summary>
		/// These are the working soil records. In probabilistic mode PrepareSoilData overwrites
		/// them from the snapshot taken by PrepareData and then converts their strength values in
		/// place.
		/// </summary>
		public TStabSoilData[] StabSoilData
		{
			get
			{
				return FStabSoilData;
			}
			set
			{
				FStabSoilData = value;
			}
		}

		public TUniformLoad[] UniformLoad
		{
			get
			{
				return FUniformLoad;
			}
			set
			{
				FUniformLoad = value;
			}
		}

		public TLineLoad[] LineLoad
		{
			get
			{
				return FLineLoad;
			}
			set
			{
				FLineLoad = value;
			}
		}

		public TNail[] Nail
		{
			get
			{
				return FNail;
			}
			set
			{
				FNail = value;
			}
		}

		public TTreeOnSlope TreeOnSlope
		{
			get
			{
				return FTreeOnSlope;
			}
			set
			{
				FTreeOnSlope = value;
			}
		}

		public TStressTable[] Stresstable
		{
			get
			{
				return FStressTable;
			}
			set
			{
				FStressTable = value;
			}
		}

       
		/// <summary>
		/// An auto-property with its own hidden storage. None of the routines in this class read or
		/// write it.
		/// </summary>
		public TStressTable[] BondStresstable { get; set; }
		
		public TModelData ModelData
		{
			get
			{
				return FModelData;
			}
			set
			{
				FModelData = value;
			}
		}

		public TProbabilisticDefaults ProbabilisticDefaults
		{
			get
			{
				return FProbabilisticDefaults;
			}
			set
			{
				FProbabilisticDefaults = value;
			}
		}

		public TZoneData ZoneData
		{
			get
			{
				return FZoneData;
			}
			set
			{
				FZoneData = value;
			}
		}

		/// <summary>
		/// Writeinterfacedata can replace this array with one entry per layer, each set to 100.
		/// </summary>
		public double[] DegreeOfConsolidationLoads
		{
			get
			{
				return FDegreeOfConsolidationLoads;
			}
			set
			{
				FDegreeOfConsolidationLoads = value;
			}
		}

		/// <summary>
		/// PrepareData and PrepareSoilData treat this as a square matrix sized by its outer length,
		/// so each row needs at least that many entries.
		/// </summary>
		public double[][] DegreeOfConsolidationSoil
		{
			get
			{
				return FDegreeOfConsolidationSoil;
			}
			set
			{
				FDegreeOfConsolidationSoil = value;
			}
		}

		public TInterfaceCalls InterfaceCalls
		{
			get
			{
				return FInterfaceCalls;
			}
			set
			{
				FInterfaceCalls = value;
			}
		}

		#endregion

		#region Routines ...

		/// <summary>
		/// Writes the three factors into the earthquake data already held in FEarthquake rather
		/// than replacing it.
		/// </summary>
		public void SetEarthQuakeFactors(double AFreeWaterFactor, double AHorQuakeFactor, double AVerQuakeFactor)
		{
			FEarthquake.FreeWaterFactor = AFreeWaterFactor;
			FEarthquake.HorizontalQuakeFactor = AHorQuakeFactor;
			FEarthquake.VerticalQuakeFactor = AVerQuakeFactor;
		}

		public void SetSlipCircleData(TSlipCircleData ASlipCircleData)
		{
			FSlipCircleData = ASlipCircleData;
		}

		public TSlipCircleData GetSlipCircleData()
		{
			TSlipCircleData result = FSlipCircleData;
			return result;
		}

		public TSpencerPlaneData GetSpencerPlaneData()
		{
			TSpencerPlaneData result = FSpencerPlaneData;
			return result;
		}

		public void SetSpencerPlaneData(TSpencerPlaneData ASpencerPlaneData)
		{
			FSpencerPlaneData = ASpencerPlaneData;
		}

		public TGeotextiles[] GetGeoTextiles()
		{
			TGeotextiles[] result = FGeotextiles;
			return result;
		}

		public void SetGeoTextiles(TGeotextiles[] AGeoTextiles)
		{
			FGeotextiles = AGeoTextiles;
		}

		/// <summary>
		/// Whatever is stored, the returned options always carry NumberOfAutogridMoves 30 and
		/// IsGridMoved true. A StriveSlice of 0 is returned as 30.
		/// </summary>
		public TCalculationOptions GetCalculationOptions()
		{
			TCalculationOptions result = FCalculationOptions;
			if (result.StriveSlice == 0)
			{
				result.StriveSlice = 30;
			}
			result.IsGridMoved = true;
			result.NumberOfAutogridMoves = 30;
			return result;
		}

		/// <summary>
		/// Applies the same StriveSlice default as the getter, so a stored value of 0 becomes 30
		/// (for example, an input of 0 is kept as 30 and an input of 12 stays 12).
		/// </summary>
		public void SetCalculationOptions(TCalculationOptions ACalculationOptions)
		{
			FCalculationOptions = ACalculationOptions;
			if (FCalculationOptions.StriveSlice == 0)
			{
				FCalculationOptions.StriveSlice = 30;
			}
		}

		public TModelData GetModelData()
		{
			TModelData result = FModelData;
			return result;
		}

		public void SetModelData(TModelData AModelData)
		{
			FModelData = AModelData;
		}

		public THorizontalbalanceData GetHorizontalBalance()
		{
			THorizontalbalanceData result = FHorizontalBalanceData;
			return result;
		}

		public void SetHorizontalBalance(THorizontalbalanceData AHorizontalBalance)
		{
			FHorizontalBalanceData = AHorizontalBalance;
		}

		/// <summary>
		/// Reads through the Earthquake property, which returns the same field that SetEarthQuake
		/// assigns.
		/// </summary>
		public TEarthquakeData GetEarthQuake()
		{
			TEarthquakeData result = Earthquake;
			return result;
		}

		public void SetEarthQuake(TEarthquakeData AEarthQuake)
		{
			FEarthquake = AEarthQuake;
		}

		/// <summary>
		/// Resets every soil to its PrepareData snapshot and converts it to the value kind the
		/// calculation type needs. Because it restores first, repeated calls start from the same
		/// input instead of converting an already converted value again.
		/// </summary>
		public void PrepareSoilData()
		{
			// In deterministic models nothing is restored or converted.
			if (FModelData.IsProbabilistic)
			{
                int dummy, soillayerIndex;
				bool pSet;
				TStabSoilData pSoil;
				int soillayers = FStabSoilData.Length;
                for (dummy = 0; dummy < soillayers; dummy++)
                {
                    // FInitialStabSoilData is filled only by BackupSoilData inside PrepareData, so
                    // PrepareData must have run on the same soil array.
                    StabSoilData[dummy].Copy(FInitialStabSoilData[dummy]);
                }
                for (dummy = 0; dummy < soillayers; dummy++)
                {
                    pSet = false;
                    pSoil = StabSoilData[dummy];
                    // Design input feeding any calculation type other than deterministic design is
                    // turned into mean values. The check reads the soil's own input kind, not the
                    // model default, so pivNone is not converted here.
                    if (pSoil.ProbInputValues == TProbInputValuesSet.pivDesign && FCalculationOptions.ProbabilisticCalculationType != TProbCalculationType.pctDeterministicDesign) 
					{
						DetermineMeanFromDesign(ref pSoil);
						pSet = true;
					}
                    // A soil left alone by the first branch is converted to design values only
                    // under deterministic design. This includes pivNone soils, because only
                    // pivDesign is excluded.
                    if (!pSet) 
					{
						if (FCalculationOptions.ProbabilisticCalculationType == TProbCalculationType.pctDeterministicDesign && pSoil.ProbInputValues != TProbInputValuesSet.pivDesign) 
						{
							DetermineDesignFromMean(ref pSoil);
						}
					}
                }
                //  Consolidation
                soillayers = FDegreeOfConsolidationSoil.Length;
                // The matrix is restored entry by entry from the snapshot. Its size comes from the
                // outer length of the current matrix, for example 3 soils give a 3×3 copy.
                for (dummy = 0; dummy < soillayers; dummy++)
                {
                    for (soillayerIndex = 0; soillayerIndex < soillayers; soillayerIndex++) 
					{
						DegreeOfConsolidationSoil[dummy][soillayerIndex] = FInitialDegreeOfConsolidationSoil[dummy][soillayerIndex];
					}
                }
			}
		}

		/// <summary>
		/// Derives the geometry data the calculation reads and takes the soil and consolidation
		/// snapshots. Each call appends another closing point to every layer, so repeated calls
		/// grow the polygons.
		/// </summary>
		public void PrepareData()
		{
			int dummy, i;
			// The factor reset comes before the backup, so the snapshot, and every restore made
			// from it by PrepareSoilData, carries a stress-table factor of 100.
			AddShortcutsToSoildata();
			InitialiseStressTableFactor();
			BackupSoilData();
			BackupDegreeOfconsolidationData();
			// LeftSideIsActive becomes true only when the stability side is RightSide; every other
			// side leaves it false.
			FModelData.LeftSideIsActive = false;
            if (FZoneData.StabilitySide == TStabilitySideSet.RightSide)
            {
                FModelData.LeftSideIsActive = true;
            }
            int layerscount = FLayers.Length;
            // The bounding box starts at the first point, so each layer needs at least one point.
            // For example, (0,0), (4,-2) and (1,3) give MinX 0, MaxX 4, MinZ -2 and MaxZ 3.
            for (dummy = 1; dummy <= layerscount; dummy++)
            {
                Layers[dummy - 1].NumberOfLayerPoints = Layers[dummy - 1].Layerpoints.Count;
                int points = Layers[dummy - 1].NumberOfLayerPoints;
                Layers[dummy - 1].MinX = Layers[dummy - 1].Layerpoints[0].XCoor;
                Layers[dummy - 1].MaxX = Layers[dummy - 1].Layerpoints[0].XCoor;
                Layers[dummy - 1].MinZ = Layers[dummy - 1].Layerpoints[0].ZCoor;
                Layers[dummy - 1].MaxZ = Layers[dummy - 1].Layerpoints[0].ZCoor;
                for (i = 1; i < points; i++)
                {
                    Layers[dummy - 1].MinX = System.Math.Min(Layers[dummy - 1].MinX, Layers[dummy - 1].Layerpoints[i].XCoor);
                    Layers[dummy - 1].MaxX = System.Math.Max(Layers[dummy - 1].MaxX, Layers[dummy - 1].Layerpoints[i].XCoor);
                    Layers[dummy - 1].MinZ = System.Math.Min(Layers[dummy - 1].MinZ, Layers[dummy - 1].Layerpoints[i].ZCoor);
                    Layers[dummy - 1].MaxZ = System.Math.Max(Layers[dummy - 1].MaxZ, Layers[dummy - 1].Layerpoints[i].ZCoor);
                }
            }
            // A copy of the first point is appended so the polygon is closed, and the point count
            // is raised to match. The extents above were taken before this, but the duplicate does
            // not change them.
            for (dummy = 1; dummy <= layerscount; dummy++)
            {
                Layers[dummy - 1].NumberOfLayerPoints++;
                Layers[dummy - 1].Layerpoints.Add(new TPoints(Layers[dummy - 1].Layerpoints[0].XCoor, Layers[dummy - 1].Layerpoints[0].ZCoor));
            }
            // The area is taken over the closed polygon. Abs drops whatever sign DetermineArea
            // returns for the point order, so clockwise and counter-clockwise layers give the same
            // area.
            for (dummy = 1; dummy <= layerscount; dummy++)
            {
                Layers[dummy - 1].Area = System.Math.Abs(MStabDatafunctions.DetermineArea(Layers[dummy - 1].Layerpoints));
            }
            // Every uniform load is given the same surface line array, not a separate copy.
            if (FUniformLoad != null)
            {
                for (dummy = 1; dummy <= FUniformLoad.Length; dummy++)
                {
                    UniformLoad[dummy - 1].SurfaceLine = FSurfaceLine;
                }
            }
            int waternets = FWaternets.GetLowerBound(0);
            int waternets0 = FWaternets.GetUpperBound(0);
            for (int waternetIndex = waternets; waternetIndex <= waternets0; waternetIndex++)
            {
                int waterlines, waterlines0;
                TWaternet pWaternet = Waternets[waternetIndex];
                waterlines = pWaternet.Waterlines.GetLowerBound(0);
                waterlines0 = pWaternet.Waterlines.GetUpperBound(0);
                for (dummy = waterlines; dummy <= waterlines0; dummy++)
                {
                    // The X extent is taken from the first and last points without scanning, so it
                    // is the true extent only when the waterline points run in increasing X.
                    pWaternet.Waterlines[dummy].MinX = pWaternet.Waterlines[dummy].Waterline[0].XCoor;
                    pWaternet.Waterlines[dummy].MinZ = pWaternet.Waterlines[dummy].Waterline[0].ZCoor;
                    pWaternet.Waterlines[dummy].MaxX = pWaternet.Waterlines[dummy].Waterline[pWaternet.Waterlines[dummy].Waterline.GetUpperBound(0)].XCoor;
                    pWaternet.Waterlines[dummy].MaxZ = pWaternet.Waterlines[dummy].Waterline[0].ZCoor;
                    int waterlineCount, waterlineCount0;
                    waterlineCount = pWaternet.Waterlines[dummy].Waterline.GetLowerBound(0);
                    waterlineCount0 = pWaternet.Waterlines[dummy].Waterline.GetUpperBound(0);
                    // Unlike X, the Z extent is found by scanning every point, with the first
                    // point's Z as the starting value for both MinZ and MaxZ.
                    for (i = waterlineCount; i <= waterlineCount0; i++)
                    {
                        pWaternet.Waterlines[dummy].MaxZ = System.Math.Max(pWaternet.Waterlines[dummy].Waterline[i].ZCoor, pWaternet.Waterlines[dummy].MaxZ);
                        pWaternet.Waterlines[dummy].MinZ = System.Math.Min(pWaternet.Waterlines[dummy].Waterline[i].ZCoor, pWaternet.Waterlines[dummy].MinZ);
                    }
                }
            }
		}

		/// <summary>
		/// Only the last value written to surfaceLinePoints matters, and that decides whether
		/// default consolidation loads are created.
		/// </summary>
		public void Writeinterfacedata()
		{
			int dummy, i;
			int surfaceLinePoints = FSurfaceLine.Length;
			// These loops only overwrite the local counter with the length of the last waterline
			// and PL line.
			for (i = FWaternets.GetLowerBound(0); i <= FWaternets.GetUpperBound(0); i++)
			{
				TWaternet pWaternet = Waternets[i];
				for (dummy = pWaternet.Waterlines.GetLowerBound(0); dummy <= pWaternet.Waterlines.GetUpperBound(0); dummy++)
				{
					TWaterLineRecord pWaterline = pWaternet.Waterlines[dummy];
					surfaceLinePoints = pWaterline.Waterline.Length;
					int phreaticLines;
					for (phreaticLines = pWaternet.PLLines.GetLowerBound(0); phreaticLines <= pWaternet.PLLines.GetUpperBound(0); phreaticLines++)
					{
						TPoints[] pPL = pWaternet.PLLines[phreaticLines];
						surfaceLinePoints = pPL.Length;
					}
				}
			}
            // NumberOfLayerPoints is refreshed from the list count. After PrepareData this
            // includes the closing point.
            int layerscount = FLayers.Length;
            for (dummy = 1; dummy <= layerscount; dummy++)
            {
                Layers[dummy - 1].NumberOfLayerPoints = Layers[dummy - 1].Layerpoints.Count;
                surfaceLinePoints = Layers[dummy - 1].NumberOfLayerPoints;
            }
            // With at least one layer the counter ends as the consolidation-load array length.
            // With no layers it keeps the value from the waternet loops or the surface line
            // length.
            for (dummy = 1; dummy <= layerscount; dummy++)
            {
                surfaceLinePoints = FDegreeOfConsolidationLoads.Length;
            }
            // With an empty load array and, say, 3 layers, a new array of 3 entries is created and
            // each entry is set to 100.
            if (surfaceLinePoints == 0)
            {
                FDegreeOfConsolidationLoads = new double[layerscount];
                for (dummy = FDegreeOfConsolidationLoads.GetLowerBound(0); dummy <= FDegreeOfConsolidationLoads.GetUpperBound(0); dummy++)
                {
                    DegreeOfConsolidationLoads[dummy] = 100;
                }
            }
		}

		/// <summary>
		/// The path is stored, but no routine in this class reads it.
		/// </summary>
		public void SetExePath(string AExePath)
		{
			FExePath = AExePath;
		}

		public void SetTutorialFileName(string AFileName)
		{
			FTutorialFileName = AFileName;
		}

		public TZoneData GetZoneData()
		{
			TZoneData result = ZoneData;
			return result;
		}

		public void SetZoneData(TZoneData AZoneData)
		{
			ZoneData = AZoneData;
		}

		/// <summary>
		/// Converts each strength parameter of the soil from its mean to its design value, using
		/// the conversion class and the probabilistic defaults. The parameters converted depend on
		/// the soil's strength model.
		/// </summary>
		private void DetermineDesignFromMean(ref TStabSoilData ASoil)
		{
			TConvertTypeSet aConvert;
			TMatStrengthTypeSet aStrengthType;
			TSoilParameterConversion SoilParameterconversion = new TSoilParameterConversion();
			//  Considers Material Strength
			aStrengthType = ASoil.MaterialStrength;
            // A strength of mstNone, or the enum's zero value, falls back to the model's
            // DefaultStrength before the switch picks a case.
            if (new ArrayList(new TMatStrengthTypeSet[]
            {
                TMatStrengthTypeSet.mstNone,
                default(TMatStrengthTypeSet)
            }).Contains(aStrengthType))
            {
                aStrengthType = FModelData.DefaultStrength; 
            }
			var matStrengthType = aStrengthType;
			switch (matStrengthType)
			{
				case TMatStrengthTypeSet.mstNone:
					break;
				case TMatStrengthTypeSet.mstCphi:
					aConvert = TConvertTypeSet.ctCohesion;
					// The same soil is passed to every conversion in a case, so later calls
					// receive it with the fields assigned earlier in that case already converted.
					ASoil.Cohesion = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctPhi;
					ASoil.Phi = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					break;
				case TMatStrengthTypeSet.mstStressTab:
				case TMatStrengthTypeSet.mstPseudoStressTab:
					// Stress tables convert no fields. They only receive a factor, which stays 100
					// unless DetermineStresstableFactor's conditions hold.
					ASoil.StresstableFactor = DetermineStresstableFactor(ASoil);
					break;
				case TMatStrengthTypeSet.mstMeasuredCu:
					aConvert = TConvertTypeSet.ctCuTop;
					ASoil.CuTop = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuBottom;
					ASoil.CuBottom = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuPassiveTop;
					ASoil.CuPassiveTop = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuPassiveBottom;
					ASoil.CuPassiveBottom = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuActiveTop;
					ASoil.CuActiveTop = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuActiveBottom;
					ASoil.CuActiveBottom = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					break;
				case TMatStrengthTypeSet.mstCalculatedCu:
					aConvert = TConvertTypeSet.ctRatioCuPc;
					ASoil.RatioCuPc = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctRatioCuPcPassive;
					ASoil.RatioCuPcPassive = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctRatioCuPcActive;
					ASoil.RatioCuPcActive = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuPassiveTop;
					ASoil.CuPassiveTop = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuPassiveBottom;
					ASoil.CuPassiveBottom = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuActiveTop;
					ASoil.CuActiveTop = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuActiveBottom;
					ASoil.CuActiveBottom = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					//  extra CuPa
					aConvert = TConvertTypeSet.ctPop;
					ASoil.POP = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctRRatio;
					ASoil.RRatio = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					break;
				// The gradient model stores its converted top value in CuTop, the same field the
				// measured-Cu model uses.
				case TMatStrengthTypeSet.mstGradientCu:
					aConvert = TConvertTypeSet.ctCuGradientTop;
					ASoil.CuTop = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuGradient;
					ASoil.CuGradient = SoilParameterconversion.GetDesignFromMean(aConvert, ASoil, FProbabilisticDefaults);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Maps a conversion kind to the soil field it reads. ctCuGradientTop reads CuTop,
		/// ctStressTabFactor is a fixed 100 rather than a soil field, and any kind not listed gives
		/// 0.
		/// </summary>
		private double GetInputVariables(TConvertTypeSet AConvert, TStabSoilData ASoil)
		{
			double result = 0;
			//  Input materia
			TConvertTypeSet aConvert = AConvert;
			switch (aConvert)
			{
				case TConvertTypeSet.ctCohesion:
					result = ASoil.Cohesion;
					break;
				case TConvertTypeSet.ctPhi:
					result = ASoil.Phi;
					break;
				case TConvertTypeSet.ctRatioCuPc:
					result = ASoil.RatioCuPc;
					break;
				case TConvertTypeSet.ctCuTop:
					result = ASoil.CuTop;
					break;
				case TConvertTypeSet.ctCuBottom:
					result = ASoil.CuBottom;
					break;
				case TConvertTypeSet.ctCuGradientTop:
					result = ASoil.CuTop;
					break;
				case TConvertTypeSet.ctCuGradient:
					result = ASoil.CuGradient;
					break;
				case TConvertTypeSet.ctRatioCuPcPassive:
					result = ASoil.RatioCuPcPassive;
					break;
				case TConvertTypeSet.ctRatioCuPcActive:
					result = ASoil.RatioCuPcActive;
					break;
				case TConvertTypeSet.ctCuPassiveTop:
					result = ASoil.CuPassiveTop;
					break;
				case TConvertTypeSet.ctCuPassiveBottom:
					result = ASoil.CuPassiveBottom;
					break;
				case TConvertTypeSet.ctCuActiveTop:
					result = ASoil.CuActiveTop;
					break;
				case TConvertTypeSet.ctCuActiveBottom:
					result = ASoil.CuActiveBottom;
					break;
				case TConvertTypeSet.ctStressTabFactor:
					result = 100;
					break;
				case TConvertTypeSet.ctPop:
					result = ASoil.POP;
					break;
				case TConvertTypeSet.ctRRatio:
					result = ASoil.RRatio;
					break;
			}
			return result;
		}

		/// <summary>
		/// Returns the parameter in the value kind the calculation needs: mean for probabilistic
		/// runs and design for deterministic-design runs. It converts only when the input kind
		/// differs from the needed kind.
		/// </summary>
		private double GetSoilParameterValue(TConvertTypeSet AConvert, TStabSoilData ASoil)
		{
			double result;
			TProbInputValuesSet aprobType;
			TSoilParameterConversion SoilParameterconversion = new TSoilParameterConversion();
			result = 0;
			// A soil with pivNone takes the model's DefaultInputValues as its input kind.
			if (ASoil.ProbInputValues == TProbInputValuesSet.pivNone)
			{
				aprobType = FModelData.DefaultInputValues;
			}
			else
			{
				aprobType = ASoil.ProbInputValues;
			}
			if (FModelData.IsProbabilistic)
			{
				// The enum's zero value is handled like pctProbabilistic, so both need mean
				// values.
				if ((int) FCalculationOptions.ProbabilisticCalculationType == 0 || FCalculationOptions.ProbabilisticCalculationType == TProbCalculationType.pctProbabilistic)
				{
					if (aprobType == TProbInputValuesSet.pivMean)
					{
						result = GetInputVariables(AConvert, ASoil);
					}
					else
					{
						// Inputs of 0.001 or below are not converted and return 0. For example, a
						// design cohesion of 0.0005 gives 0, while 5 is passed to
						// GetMeanFromDesign.
						if (GetInputVariables(AConvert, ASoil) > 0.001)
						{
							result = SoilParameterconversion.GetMeanFromDesign(AConvert, ASoil, FProbabilisticDefaults);
						}
					}
				}
				// Under deterministic design, a mean input of 0.001 or below also returns 0, and a
				// design input is returned unchanged.
				if (FCalculationOptions.ProbabilisticCalculationType == TProbCalculationType.pctDeterministicDesign)
				{
					if (aprobType == TProbInputValuesSet.pivMean)
					{
						if (GetInputVariables(AConvert, ASoil) > 0.001)
						{
							result = SoilParameterconversion.GetDesignFromMean(AConvert, ASoil, FProbabilisticDefaults);
						}
					}
					else
					{
						result = GetInputVariables(AConvert, ASoil);
					}
				}
			}
			else
			{
				// Deterministic models always return the raw field value.
				result = GetInputVariables(AConvert, ASoil);
			}
			return result;
		}

		/// <summary>
		/// Returns the stress-table factor, 100 unless a conversion applies. A conversion applies
		/// only in a probabilistic model, for a soil whose strength (after default substitution) is
		/// mstStressTab, not the pseudo variant, and which uses the probabilistic defaults.
		/// </summary>
		private double DetermineStresstableFactor(TStabSoilData ASoil)
		{
			double result;
			result = 100;
			if (FModelData.IsProbabilistic)
			{
				bool calcAlpha;
				TProbInputValuesSet aprobType = ASoil.ProbInputValues;
				if (aprobType == TProbInputValuesSet.pivNone)
				{
					aprobType = FModelData.DefaultInputValues;
				}
				bool useProbDefaults = ASoil.UseProbDefaults;
				TProbCalculationType aCalculationType = FCalculationOptions.ProbabilisticCalculationType;
				TConvertTypeSet aConvert;
				TMatStrengthTypeSet aStrengthType = ASoil.MaterialStrength;
                if (new ArrayList(new TMatStrengthTypeSet[]
                {
                    TMatStrengthTypeSet.mstNone,
                    default(TMatStrengthTypeSet)
                }).Contains(aStrengthType))
                {
                    aStrengthType = FModelData.DefaultStrength; 
                }
				if (aStrengthType == TMatStrengthTypeSet.mstStressTab && useProbDefaults)
				{
					// calcAlpha marks the three combinations where input and calculation already
					// match: the enum's zero value with mean input, deterministic design with
					// design input, and probabilistic with mean input. In these the factor stays
					// 100.
					calcAlpha = (int) aCalculationType == 0 && aprobType == TProbInputValuesSet.pivMean;
					if (!calcAlpha)
					{
						calcAlpha = aCalculationType == TProbCalculationType.pctDeterministicDesign && aprobType == TProbInputValuesSet.pivDesign;
					}
					if (!calcAlpha)
					{
						calcAlpha = aCalculationType == TProbCalculationType.pctProbabilistic && aprobType == TProbInputValuesSet.pivMean;
					}
					// In the remaining combinations GetSoilParameterValue starts from the fixed
					// raw value 100. For example, probabilistic with design input gives
					// GetMeanFromDesign applied to 100.
					if (!calcAlpha)
					{
						aConvert = TConvertTypeSet.ctStressTabFactor;
						result = GetSoilParameterValue(aConvert, ASoil);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Mirrors DetermineDesignFromMean with the opposite conversion, and converts the same
		/// fields for each strength model.
		/// </summary>
		private void DetermineMeanFromDesign(ref TStabSoilData ASoil)
		{
			TConvertTypeSet aConvert;
			TMatStrengthTypeSet aStrengthType;
			TSoilParameterConversion SoilParameterconversion = new TSoilParameterConversion();
			//  Considers MaterialStrength
			aStrengthType = ASoil.MaterialStrength;
            if (new ArrayList(new TMatStrengthTypeSet[]
            {
                TMatStrengthTypeSet.mstNone,
                default(TMatStrengthTypeSet)
            }).Contains(aStrengthType))
            {
                aStrengthType = FModelData.DefaultStrength;
            }
			var matStrengthType = aStrengthType;
			switch(matStrengthType)
			{
				case TMatStrengthTypeSet.mstNone:
					break;
				case TMatStrengthTypeSet.mstCphi:
					aConvert = TConvertTypeSet.ctCohesion;
					ASoil.Cohesion = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctPhi;
					ASoil.Phi = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
				    break;
				case TMatStrengthTypeSet.mstStressTab:
				case TMatStrengthTypeSet.mstPseudoStressTab:
					ASoil.StresstableFactor = DetermineStresstableFactor(ASoil);
				    break;
				case TMatStrengthTypeSet.mstMeasuredCu:
					aConvert = TConvertTypeSet.ctCuTop;
					ASoil.CuTop = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuBottom;
					ASoil.CuBottom = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuPassiveTop;
					ASoil.CuPassiveTop = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuPassiveBottom;
					ASoil.CuPassiveBottom = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuActiveTop;
					ASoil.CuActiveTop = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuActiveBottom;
					ASoil.CuActiveBottom = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
				    break;
				case TMatStrengthTypeSet.mstCalculatedCu:
					aConvert = TConvertTypeSet.ctRatioCuPc;
					ASoil.RatioCuPc = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctRatioCuPcPassive;
					ASoil.RatioCuPcPassive = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctRatioCuPcActive;
					ASoil.RatioCuPcActive = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuPassiveTop;
					ASoil.CuPassiveTop = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuPassiveBottom;
					ASoil.CuPassiveBottom = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuActiveTop;
					ASoil.CuActiveTop = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuActiveBottom;
					ASoil.CuActiveBottom = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					//  extra CuPa
					aConvert = TConvertTypeSet.ctPop;
					ASoil.POP = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctRRatio;
					ASoil.RRatio = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
				    break;
				case TMatStrengthTypeSet.mstGradientCu:
					aConvert = TConvertTypeSet.ctCuGradientTop;
					ASoil.CuTop = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
					aConvert = TConvertTypeSet.ctCuGradient;
					ASoil.CuGradient = SoilParameterconversion.GetMeanFromDesign(aConvert, ASoil, FProbabilisticDefaults);
				    break;
				default:
					break;
			}
		}

		/// <summary>
		/// Gives every soil the same model-data and calculation-option objects the container holds,
		/// so soil-level conversions can read model defaults and the calculation type.
		/// </summary>
		private void AddShortcutsToSoildata()
		{
            int lowerBound = FStabSoilData.GetLowerBound(0);
            int upperBound = FStabSoilData.GetUpperBound(0);
            for (int dummy = lowerBound; dummy <= upperBound; dummy++)
            {
                StabSoilData[dummy].ModelData = FModelData;
                StabSoilData[dummy].CalculationOptions = FCalculationOptions;
            }
		}

		/// <summary>
		/// Sets every soil's stress-table factor to 100, the neutral value the conversion code also
		/// starts from.
		/// </summary>
		private void InitialiseStressTableFactor()
		{
            int lowerBound = FStabSoilData.GetLowerBound(0);
            int upperBound = FStabSoilData.GetUpperBound(0);
            for (int dummy = lowerBound; dummy <= upperBound; dummy++)
            {
                StabSoilData[dummy].StresstableFactor = 100;
            }
		}

		/// <summary>
		/// Builds a new snapshot array, one record per soil made with the copy constructor.
		/// PrepareSoilData restores from it with Copy.
		/// </summary>
		private void BackupSoilData()
		{
            int dummy;
            int soillayers = FStabSoilData.Length;
            FInitialStabSoilData = new TStabSoilData[soillayers];
            for (dummy = 0; dummy < soillayers; dummy++)
            {
                FInitialStabSoilData[dummy] = new TStabSoilData(StabSoilData[dummy]);
            }
		}

		/// <summary>
		/// The snapshot matrix is square, sized by the outer length of the current matrix. Each
		/// source row must therefore have at least that many entries.
		/// </summary>
		private void BackupDegreeOfconsolidationData()
		{
			int dummy, soillayerIndex;
            int soillayers = FDegreeOfConsolidationSoil.Length;
            FInitialDegreeOfConsolidationSoil = ArraySupport.CreateJaggedArray(soillayers, soillayers);
            for (dummy = 0; dummy < soillayers; dummy++)
            {
                for (soillayerIndex = 0; soillayerIndex < soillayers; soillayerIndex++)
                    FInitialDegreeOfConsolidationSoil[dummy][soillayerIndex] = DegreeOfConsolidationSoil[dummy][soillayerIndex];
            }
		}

		/// <summary>
		/// Returns a display label for a strength model after applying the same DefaultStrength
		/// substitution as the conversions. The "none" label appears only when that default is
		/// itself mstNone, and values not listed give an empty string.
		/// </summary>
		private string GetStrengthType(TMatStrengthTypeSet AStrengthType)
		{
			string result = "";
			TMatStrengthTypeSet aStrengthType = AStrengthType;
            if (new ArrayList(new TMatStrengthTypeSet[]
            {
                TMatStrengthTypeSet.mstNone,
                default(TMatStrengthTypeSet)
            }).Contains(AStrengthType))
            {
                aStrengthType = FModelData.DefaultStrength; 
            }
			TMatStrengthTypeSet aMatStrengthType = aStrengthType;
			switch (aMatStrengthType)
			{
				case TMatStrengthTypeSet.mstNone:
					result = "  none         ";
					break;
				case TMatStrengthTypeSet.mstCphi:
					result = "  C,Phi        ";
					break;
				case TMatStrengthTypeSet.mstStressTab:
					result = "  Stress table ";
					break;
				case TMatStrengthTypeSet.mstPseudoStressTab:
					result = "  Pseudo stress table ";
					break;
				case TMatStrengthTypeSet.mstMeasuredCu:
					result = "  Measured Cu ";
					break;
				case TMatStrengthTypeSet.mstCalculatedCu:
					result = "  Calculated Cu ";
					break;
				case TMatStrengthTypeSet.mstGradientCu:
					result = "  Cu gradien ";
					break;
			}
			return result;
		}
		
		/// <summary>
		/// Values not listed keep the initial label "none".
		/// </summary>
		private string GetDistributionType(TDistributionTypeSet ADistribution)
		{
			string result = "none";
			TDistributionTypeSet aDistribution = ADistribution;
			switch (aDistribution)
			{
				case TDistributionTypeSet.dsNone:
					result = "none";
					break;
				case TDistributionTypeSet.dsUniform:
					result = "Uniform";
					break;
				case TDistributionTypeSet.dsNormal:
					result = "Normal";
					break;
				case TDistributionTypeSet.dsLogNormal:
					result = "LogNormal";
					break;
				case TDistributionTypeSet.dsExponential:
					result = "Exponential";
					break;
			}
			return result;
		}

		/// <summary>
		/// Load types other than the two listed give an empty string.
		/// </summary>
		private string LoadTypeString(TLoadTypeSet ALoadType)
		{
			string result = "";
			TLoadTypeSet aLoadType = ALoadType;
			switch (aLoadType)
			{
				case TLoadTypeSet.Permanent:
					result = "Permanent";
					break;
				case TLoadTypeSet.Temporary:
					result = "Tijdelijke";
					break;
			}
			return result;
		}

		/// <summary>
		/// Labels the model-wide DefaultInputValues, not the input kind of any single soil.
		/// </summary>
		private string StringInputtype()
		{
            string result = "";
            switch (FModelData.DefaultInputValues)
            {
                case TProbInputValuesSet.pivNone:
                    result = "none";
                    break;
                case TProbInputValuesSet.pivMean:
                    result = "Mean";
                    break;
                case TProbInputValuesSet.pivDesign:
                    result = "Design";
                    break;
            }
			return result;
		}

		/// <summary>
		/// The label follows the calculation type stored in FCalculationOptions, and values not
		/// listed give an empty string.
		/// </summary>
		private string StringCalculationType()
		{
            string result = "";
            switch (FCalculationOptions.ProbabilisticCalculationType)
            {
                case TProbCalculationType.pctDeterministicMean:
                    result = "Deterministisch Mean";
                    break;
                case TProbCalculationType.pctDeterministicDesign:
                    result = "Deterministisch Design";
                    break;
                case TProbCalculationType.pctProbabilistic:
                    result = "Probabilistisch";
                    break;
            }
			return result;
		}

		/// <summary>
		/// Labels the given input kind directly; unlike GetSoilParameterValue, it does not replace
		/// pivNone with the model default.
		/// </summary>
		private string GetProbInputType(TProbInputValuesSet aprobType)
		{
			string result = "";
			TProbInputValuesSet AprobType = aprobType;
			switch (AprobType)
			{
				case TProbInputValuesSet.pivNone:
					result = "none";
					break;
				case TProbInputValuesSet.pivMean:
					result = "Mean";
					break;
				case TProbInputValuesSet.pivDesign:
					result = "Design";
					break;
			}
			return result;
		}

		#endregion

		#region Fieldss ...

		/// <summary>
		/// Written only by SetExePath; not read anywhere in this class.
		/// </summary>
		private string FExePath = string.Empty;
		private string FTutorialFileName = string.Empty;
		private TPoints[] FSurfaceLine;
		private TPoints[] FGeometryPoints;
		private TExternalLevelFrequency FExternallevelFrequency;
		private TWaternet[] FWaternets;
		private TWaternet FCurrentWaternet;
		private TLayerRecord[] FLayers;
		private TSlipCircleData FSlipCircleData;
		private TSpencerPlaneData FSpencerPlaneData;
		private TCalculationOptions FCalculationOptions;
		private GeneticAlgorithmOptions FGeneticAlgorithmOptions;
		private TEarthquakeData FEarthquake;
		private TGeotextiles[] FGeotextiles;
		private TForbiddenLine[] FForbiddenLines;
		private TStabSoilData[] FStabSoilData;
		private TUniformLoad[] FUniformLoad;
		private TLineLoad[] FLineLoad;
		private TNail[] FNail;
		private TTreeOnSlope FTreeOnSlope;
		private TStressTable[] FStressTable;		
		private TModelData FModelData;
		private TProbabilisticDefaults FProbabilisticDefaults;
		private TZoneData FZoneData;
		private double[] FDegreeOfConsolidationLoads;
		private double[][] FDegreeOfConsolidationSoil;
		private TInterfaceCalls FInterfaceCalls;
		/// <summary>
		/// Written by BackupSoilData during PrepareData, and read by PrepareSoilData as the source
		/// for every restore.
		/// </summary>
		private TStabSoilData[] FInitialStabSoilData;
		/// <summary>
		/// Written by BackupDegreeOfconsolidationData and copied back into
		/// DegreeOfConsolidationSoil by PrepareSoilData.
		/// </summary>
		private double[][] FInitialDegreeOfConsolidationSoil;
		/// <summary>
		/// Reached only through GetHorizontalBalance and SetHorizontalBalance; there is no property
		/// for it.
		/// </summary>
		private THorizontalbalanceData FHorizontalBalanceData;
		#endregion
	}
}
