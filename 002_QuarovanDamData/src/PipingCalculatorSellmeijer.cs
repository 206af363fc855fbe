/*
 * Computes Sellmeijer piping results for a dike cross-section on top of PipingCalculator, which
 * supplies the uplift location, the entry point and the piping inputs.
 * CalculatePipingFactorAtLevel runs a deterministic head-drop calculation and divides the critical
 * head by the actual head. CalculatePipingFactor and CalculateDesignAtPoint each call their base
 * method first, then read UpliftLocationAndResult and call it. CalculateReliabilityIndex walks the
 * surface points from the inward dike toe, combines uplift and piping probabilities per point and
 * keeps the worst. When FilenameCalculation is set, model inputs and results are also written to
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Piping.Data;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.Language;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Extensions;

namespace Quarovan.Dam.Data
{
    public class PipingCalculatorSellmeijer : PipingCalculator
    {
        /// <summary>
        /// The protected constructor lets the serializer rebuild instances of this Serializable
        /// exception.
        /// </summary>
        [Serializable]
        public class PipingCalculatorSellmeijerException : ApplicationException
        {
            public PipingCalculatorSellmeijerException() { }
            public PipingCalculatorSellmeijerException(string message) : base(message) { }
            public PipingCalculatorSellmeijerException(string message, Exception inner) : base(message, inner) { }
            protected PipingCalculatorSellmeijerException(
              System.Runtime.Serialization.SerializationInfo info,
              System.Runtime.Serialization.StreamingContext context)
                : base(info, context) { }
        }

		public PipingCalculatorSellmeijer(ModelParametersForPLLines modelParametersForPLLines, double requiredSafetyFactor,  
										 IList<GaugePLLine> gaugePLLines, IList<Gauge> gauges,
										 PipingProbabilisticParameters? pipingProbabilisticParameters, double upliftCriterion)
            : base(modelParametersForPLLines, requiredSafetyFactor, gaugePLLines, gauges, pipingProbabilisticParameters, upliftCriterion)
		{
			CalculationModelIdentifier = "SellmeijerVNK";
		}
		
		private double CalculatePipingFactorAtLevel(Location location, double waterLevel, double surfaceLevel)
		{
			// Seepage length runs along X from the entry point to the uplift location.
			var trueSeepageLength = UpliftLocationAndResult.X - entryPoint.X;
        	var heigthCoverLayer = DetermineHeightCoverLayer(surfaceLevel);

			PipingModel2Calculation pipingModel2Calculation = CreateAndFillPipingModel2CalculationForDeterministic();
            pipingModel2Calculation.IsHeadDropCalculation = true;
			pipingModel2Calculation.SeepageLength = trueSeepageLength;
			pipingModel2Calculation.CrackLength = heigthCoverLayer;
			// Head is measured from the higher of polder level and surface level; for example,
			// polder -1.0 and surface -0.5 give -0.5.
			var referenceLevel = Math.Max(location.PolderLevel, surfaceLevel);
			
			var dakrootFileName = "";
			
			// With no calculation file name, nothing is written and dakrootFileName stays empty,
			// which also skips the results section below.
			if (FilenameCalculation != null && FilenameCalculation != "")
			{
				string directory = Path.GetDirectoryName(FilenameCalculation);
				// Creates the target directory when needed; a bare file name has no directory part
				// and needs none.
				if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}
				
				dakrootFileName = string.Format("{0}{1}", FilenameCalculation, PipingFilenameExtension);
				Console.WriteLine(dakrootFileName);
				// Overwrites any earlier file, then appends a section of DAM parameters to it.
				File.WriteAllLines(dakrootFileName, pipingModel2Calculation.ParametersDeterministicToStrings().ToArray());
				
				var lines = new List<string>
				{
					DamParametersSectionId,
					string.Format("PolderLevel={0}", location.PolderLevel),
					string.Format("SurfaceTopLevel={0}", UpliftLocationAndResult.Z),
					string.Format("ReferenceLevel={0}", referenceLevel),
					string.Format("WaterLevel={0}", waterLevel),
					""
				};

				File.AppendAllText(dakrootFileName, string.Join(Environment.NewLine, lines.ToArray()));
			}
				
			// The head-drop calculation leaves the critical head in HeadDrop, which is stored in
			// HCritical.
			pipingModel2Calculation.CalculateHeadDropPC2();
			HCritical = pipingModel2Calculation.HeadDrop;
			var hActual = waterLevel - referenceLevel;
			
			var pipingFactor = cDefaultMaxReturnValue;

			// At or below the tolerance, the default maximum factor is kept. For example, water
			// level 3.0 over reference -0.5 gives 3.5, and HCritical 4.2 then gives a factor of
			// 1.2.
			if (hActual > cToleranceHead)
			{
				pipingFactor = HCritical / hActual;
			}

			if (dakrootFileName != "")
			{
				var lines = new List<string>
				{
					ResultsSectionId,
					string.Format("HCritical={0}", HCritical),
					string.Format("HActual={0}", hActual),
					string.Format("PipingFactor={0}", pipingFactor),
					""
				};

				File.AppendAllText(dakrootFileName, string.Join(Environment.NewLine, lines.ToArray()));
			}
			
			return pipingFactor;
		}

        public override PipingDesign CalculateDesignAtPoint(Location location, SurfaceLine2 surfaceLine, SoilProfile1D soilProfile, double waterLevel, GeometryPoint point)
        {
            PipingDesign design = base.CalculateDesignAtPoint(location, surfaceLine, soilProfile, waterLevel, point);
            // Only a known uplift factor below the criterion leads to a piping check; every other
            // case returns null.
            if (UpliftLocationAndResult != null && UpliftLocationAndResult.UpliftFactor != null && UpliftLocationAndResult.UpliftFactor.Value < upliftCriterion)
            {
                double pipingFactor = CalculatePipingFactorAtLevel(location, waterLevel, point.Z);

                // A design comes back only when the factor falls short of the required safety; a
                // sufficient factor also yields null.
                if (pipingFactor < requiredSafetyFactor)
                {
                    // Shoulder height is the uplift point's level above the polder-side dike toe
                    // plus the extra height; the piping length is the horizontal distance from the
                    // inward toe.
                    double shoulderHeight = UpliftLocationAndResult.Z - surfaceLine.CharacteristicPoints.GetGeometryPoint (CharacteristicPointType.DikeToeAtPolder).Z;
                    design.ShoulderHeightFromToe = shoulderHeight + CalculateExtraShoulderHeight();
                    design.PipingLengthFromToe = UpliftLocationAndResult.X - surfaceLine.GetDikeToeInward().X;
                
                    return design;
                }
            }
           
            return null;
        }

		public override double? CalculateReliabilityIndex(Location location, SurfaceLine2 surfaceLine, SoilProfile1D soilProfile, ProbabilisticStruct waterLevel)
		{
            base.CalculateReliabilityIndex(location, surfaceLine, soilProfile, waterLevel);

			ThrowIfNoPLLinesDefined();
            ThrowHelper.ThrowIfArgumentNull(surfaceLine, StringResourceNames.SurfaceLineNotAssigned);
            ThrowHelper.ThrowIfArgumentNull(soilProfile, StringResourceNames.SoilProfileNotAssigned);
          
			GeometryPoint startSurfacePoint = surfaceLine.GetDikeToeInward();
            // Only surface points at or beyond the inward dike toe, in ascending X.
            IEnumerable<GeometryPoint> points = surfaceLine.Geometry.Points.Cast<GeometryPoint>().Where(point => point.X >= startSurfacePoint.X).OrderBy(point => point.X);

            double? beta = null;
            double p = 0;
            int pointNr = 0;
			foreach (var point in points)
			{
                pointNr++;

				// A new determinator is made for each point, all sharing the same PL lines,
				// profile and surface line.
				var upliftLocationDeterminator = new UpliftLocationDeterminator
                {
                    PLLines = PLLines,
                    SoilProfile = soilProfile,
                    SurfaceLine = surfaceLine,
                    XSoilGeometry2DOrigin = location.XSoilGeometry2DOrigin
                };

                UpliftLocationAndResult = upliftLocationDeterminator.GetUpliftFactorAtPoint(point);
                // The uplift factor is turned into a reliability index so it can be combined with
                // the piping index below.
                double upliftBeta = UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(UpliftLocationAndResult.UpliftFactor.Value);

                try
                {
                    var trueSeepageLength = UpliftLocationAndResult.X - entryPoint.X;
                    var top = SoilProfile.GetLayerWithId(UpliftLocationAndResult.LayerWhereUpliftOccuresId).TopLevel;
					var heightCoverLayer = UpliftLocationAndResult.Z - top;

					// Level at the point is the higher of polder level and the top of the layer
					// where uplift occurs.
					var waterLevelAtPoint = System.Math.Max(location.PolderLevel, top);

                    var pipingModel2Calculation = CreateAndFillPipingModel2CalculationForProbabilistic();

                    var probExternalWaterlevel = waterLevel;
                    // The external level's mean becomes the head over the point, floored at
                    // CDefaultFluidisationGradient; for example, mean 4.0 over a point level of
                    // 1.0 gives 3.0.
                    probExternalWaterlevel.Mean = Math.Max(CDefaultFluidisationGradient, waterLevel.Mean - waterLevelAtPoint);
                    pipingModel2Calculation.ProbExternalWaterlevel = probExternalWaterlevel;

                    // Seepage length enters with zero deviation.
                    var probSeepageLength = new ProbabilisticStruct(trueSeepageLength, 0, 0, false);
                    pipingModel2Calculation.ProbSeepageLength = probSeepageLength;
                    pipingModel2Calculation.IsHeadDropCalculation = true;
                    pipingModel2Calculation.SeepageLength = trueSeepageLength;
                    pipingModel2Calculation.CrackLength = heightCoverLayer;

                    if (!string.IsNullOrEmpty(FilenameCalculation))
                    {
						// Writes one input file per point; for example, point 3 gets
						// FilenameCalculation + "_Pnt3" + the extension.
						File.WriteAllLines(string.Format("{0}_Pnt{1}{2}", FilenameCalculation, pointNr, PipingFilenameExtension),
                                    pipingModel2Calculation.ParametersProbabilisticToStrings().ToArray());
                    }

                    double localBeta = pipingModel2Calculation.CalculateReliabilityIndex();
                    // The per-point probability is the product of uplift and piping probabilities,
                    // and the largest one is kept. For example, an uplift index of 1 and a piping
                    // index of 2 give 0.1587 × 0.0228 ≈ 0.0036.
                    p = Math.Max(p, Quarovan.Probabilistic.Probabilistic.NormalDistribution(-upliftBeta) * Quarovan.Probabilistic.Probabilistic.NormalDistribution(-localBeta));
                }
                catch (Exception exception)
                {
                    // Any failure within a point's calculation ends the loop and is rethrown with
                    // the original exception as inner.
                    throw new DamFailureMechanismeCalculatorException(
                        "Couldn't calculate the reliability using the Sellmeijer calculator", exception);
                }
            }

            // Turns the worst probability back into an index; 0.0036 gives about 2.69.
            beta = -Quarovan.Probabilistic.Probabilistic.NormalDistrInverse(p);
            return beta;
		}

        public override double? CalculatePipingFailureProbability(Location location, SurfaceLine2 surfaceLine, SoilProfile1D soilProfile, ProbabilisticStruct waterLevel)
        {
            double? beta = CalculateReliabilityIndex(location, surfaceLine, soilProfile, waterLevel);

            // A null index yields null; otherwise the probability is Φ(-β), so β = 3 gives about
            // 0.00135.
            if (beta.HasValue)
            {
                return Quarovan.Probabilistic.Probabilistic.NormalDistribution(-beta.Value); 
            }

            return null;
        }

        public override double? CalculatePipingFactor(Location location, SurfaceLine2 surfaceLine, SoilProfile1D soilProfile, double waterLevel)
        {
            base.CalculatePipingFactor(location, surfaceLine, soilProfile, waterLevel);
            try
            {
                // Without an uplift location, the default maximum factor is returned.
                if (UpliftLocationAndResult != null)
                {
                    // The surface level at the uplift location's X feeds the reference level in
                    // CalculatePipingFactorAtLevel.
                    return CalculatePipingFactorAtLevel(location, waterLevel, surfaceLine.Geometry.GetZAtX(UpliftLocationAndResult.X));
                }

                return cDefaultMaxReturnValue;
            }
            catch (Exception exception)
            {
                throw new DamFailureMechanismeCalculatorException("Couldn't calculate the head drop using the Sellmeijer calculator",
                       exception);
            }
        }

        private PipingModel2Calculation CreateAndFillPipingModel2CalculationForDeterministic()
        {
            var pipingModel2Calculation = new PipingModel2Calculation();
            // Both fill methods take their inputs from DefinePipingInputFromModel.
            PipingCalculatorInput input = DefinePipingInputFromModel();

            pipingModel2Calculation.HeadDrop = 0;
            pipingModel2Calculation.PipingCommonData.BeddingAngle = input.BeddingAngle;
            pipingModel2Calculation.PipingCommonData.FluidisationGradient = CDefaultFluidisationGradient;
            pipingModel2Calculation.PipingCommonData.WaterUnitWeight = Physics.UnitWeightOfwater;
            pipingModel2Calculation.PipingCommonData.WaterViscosity = input.WaterViscosity;
            pipingModel2Calculation.PipingCommonData.WhitesConstant = input.WhitesConstant;
            pipingModel2Calculation.PipingCommonData.SafetyFactor = 1.2;
            pipingModel2Calculation.PipingCommonData.IsAdjustHeadDrop = true;
            pipingModel2Calculation.PipingCommonData.ParticleUnitWeight = 26.5;
            // Layers 1 and 3 both use the in-between aquifer permeability; layer 2 uses the bottom
            // aquifer's.
            pipingModel2Calculation.Permeability1 = input.PermeabilityInBetweenAquiferlayer;
            pipingModel2Calculation.Permeability2 = input.PermeabilityBottomAquiferlayer;
            pipingModel2Calculation.Permeability3 = input.PermeabilityInBetweenAquiferlayer;

            pipingModel2Calculation.ParticleDiameter = input.D70;
            pipingModel2Calculation.Height1 = input.DInBetweenAquiferlayer;
            pipingModel2Calculation.Height2 = input.DBottomAquiferlayer;
			
			return pipingModel2Calculation;
        }

        private PipingModel2Calculation CreateAndFillPipingModel2CalculationForProbabilistic()
        {
            var pipingModel2Calculation = new PipingModel2Calculation();
            PipingCalculatorInput input = DefinePipingInputFromModel();
            

            pipingModel2Calculation.HeadDrop = 0;
            pipingModel2Calculation.PipingCommonData.FluidisationGradient = CDefaultFluidisationGradient;
            pipingModel2Calculation.PipingCommonData.WaterUnitWeight = Physics.UnitWeightOfwater;
            pipingModel2Calculation.PipingCommonData.WaterViscosity = input.WaterViscosity;
            pipingModel2Calculation.PipingCommonData.SafetyFactor = 1.2;
            pipingModel2Calculation.PipingCommonData.IsAdjustHeadDrop = true;
            // CalculateReliabilityIndex replaces this crack length with the cover layer height.
            pipingModel2Calculation.CrackLength = 0.1;
            pipingModel2Calculation.IsHeadDropCalculation = true;

            pipingModel2Calculation.PipingCommonData.ProbBeddingAngle = input.ProbBeddingAngle;
            pipingModel2Calculation.PipingCommonData.ProbParticleD70 = input.ProbD70;
            pipingModel2Calculation.PipingCommonData.ProbParticleUnitWeight = new ProbabilisticStruct(26.5, 0, 0, false);
            pipingModel2Calculation.PipingCommonData.ProbWhitesConstant = input.ProbWhitesConstant;

            // With probabilistic parameters, both layer thicknesses get the given deviation and
            // distribution; without them, both have zero deviation.
            if (PipingProbabilisticParameters.HasValue)
            {
                ProbabilisticStruct probabilisticStruct = new ProbabilisticStruct(input.DInBetweenAquiferlayer, PipingProbabilisticParameters.Value.LayerHeightDeviation, (int)PipingProbabilisticParameters.Value.LayerHeightDistribution, true);  
                pipingModel2Calculation.ProbLayer1Thickness = probabilisticStruct;

                probabilisticStruct = new ProbabilisticStruct(input.DBottomAquiferlayer, PipingProbabilisticParameters.Value.LayerHeightDeviation, (int)PipingProbabilisticParameters.Value.LayerHeightDistribution, true);
                pipingModel2Calculation.ProbLayer2Thickness = probabilisticStruct;
            }
            else
            {
                var probabilisticStruct = new ProbabilisticStruct(input.DInBetweenAquiferlayer, 0, 0, false);
                pipingModel2Calculation.ProbLayer1Thickness = probabilisticStruct;

                probabilisticStruct = new ProbabilisticStruct(input.DBottomAquiferlayer, 0, 0, false);
                pipingModel2Calculation.ProbLayer2Thickness = probabilisticStruct;
            }

            pipingModel2Calculation.ProbSoil1Permeability = input.ProbPermeabilityInBetweenAquiferlayer;
            pipingModel2Calculation.ProbSoil2Permeability = input.ProbPermeabilityBottomAquiferlayer;
            pipingModel2Calculation.ProbSoil3Permeability = input.ProbPermeabilityInBetweenAquiferlayer;
			
			return pipingModel2Calculation;
        }
    }
}
