using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using log4net;
using Quarovan.Geotechnics.Adapters;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geometry;
using Quarovan.Piping.Data;
using Quarovan.Standard;
using Quarovan.WTIPiping;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Two-layer piping calculator. It runs the exit-point search, then a heave check and a
    /// Sellmeijer calculation at the exit point found. The results are kept in this instance's
    /// properties, so one instance holds the state of the last location calculated.
    /// </summary>
    public class PipingCalculatorWti2017 : PipingCalculator
    {
        /// <summary>
        /// Two-layer piping mechanism calculator
        /// </summary>

        /// <summary>
        /// An exception that is throwd when a <see cref="PipingCalculatorWti2017"/> encounters an unexpecte error.
        /// </summary>
        [Serializable]
        public class PipingCalculatorWti2017Exception : Exception
        {
            public PipingCalculatorWti2017Exception() { }
            public PipingCalculatorWti2017Exception(string message) : base(message) { }
            public PipingCalculatorWti2017Exception(string message, Exception inner) : base(message, inner) { }
            protected PipingCalculatorWti2017Exception(
              SerializationInfo info,
              StreamingContext context) : base(info, context) { }
        }

        /// <summary>
        /// One fixed leakage length is used for every location. No three-layer determination is
        /// made.
        /// </summary>
        private const double defaultLeakageLength = 1e12; // No 3-layer yes/no determination but based on committee advice on 17/4/2013

        /// <summary>
        /// Holds every location the exit-point search evaluated. GetUpliftFactorAtPoint looks a
        /// point up here, so it only has data after DetermineUpliftAtAllPoints has run.
        /// </summary>
        private List<Quarovan.WTIPiping.UpliftLocationAndResult> upliftFactorForLocations;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="modelParametersForPLLines">Model parameters for PL lines</param>
        /// <param name="requiredSafetyFactor">Required safety factor</param>
        /// <param name="gaugePLLines">List of gauges</param>
        /// <param name="upliftCriterion">Uplift limit state value</param>
        public PipingCalculatorWti2017(ModelParametersForPLLines modelParametersForPLLines, double requiredSafetyFactor,
            IList<GaugePLLine> gaugePLLines, IList<Gauge> gauges, double upliftCriterion) :
            base(modelParametersForPLLines, requiredSafetyFactor, gaugePLLines, gauges, null, upliftCriterion)
        {
            // Both factors start at 1.0 and can be changed through the properties after
            // construction.
            ModelFactorUplift = 1.0;
            RExit = 1.0;
        }

        /// <summary>
        /// Model factor uplift
        /// </summary>
        public double ModelFactorUplift { get; set; }

        /// <summary>
        /// R-exit
        /// </summary>
        public double RExit { get; set; }

        /// <summary>
        /// Calculate pipingfactor, based only on the PLLines in the parameter.
        /// </summary>
        /// <param name="location"></param>
        /// <param name="surfaceLine"></param>
        /// <param name="soilProfile"></param>
        /// <param name="plLines">PLLines</param>
        /// <returns>critical head in meters</returns>
        public double? CalculatePipingFactor(Location location, SurfaceLine2 surfaceLine,
             SoilProfile1D soilProfile, PLLines plLines)
        {
            // PLLines must be assigned before DetermineUpliftAtAllPoints, because that method
            // reads PL1 and PL3 from this property.
            PLLines = plLines;
            // The river water level is taken from the first point of PL1, so PL1 must contain at
            // least one point.
            var waterLevel = plLines.Lines[PLLineType.PL1].Points[0].Z;
            // This renames the layers of the caller's profile in place. The caller sees the new
            // layer names afterwards.
            MakeSoilProfile1DWtiPipingCompliant(soilProfile);
            SoilProfile = soilProfile;
            // entryPoint must be set before the piping input is defined, because the seepage
            // length is measured from it.
            entryPoint = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
            // This call is outside the try block, so its exceptions reach the caller unwrapped.
            DetermineUpliftAtAllPoints(location, surfaceLine, soilProfile, waterLevel);
            try
            {
                // When no exit point was found, no piping factor exists and the 90 cap is
                // returned.
                if (UpliftLocationAndResult != null)
                {
                    double levelOfUplift = surfaceLine.Geometry.GetZAtX(UpliftLocationAndResult.X);
                    // The heave factor is stored as a side result. Only the piping factor is
                    // returned.
                    HeaveFactor = CalculateHeaveFactor(location, levelOfUplift);
                    return CalculatePipingFactorAtLevel(location, waterLevel, levelOfUplift);
                }
                else
                {
                    // No uplift is determined in this whole cross section, so pipingfactor is not defined too.
                    return PipingCalculator.cDefaultMaxReturnValue;
                }
            }
            catch (Exception e)
            {
                // Any failure in the heave or piping step is rethrown with the original exception
                // kept as the inner exception.
                throw new DamFailureMechanismeCalculatorException(
                    string.Format("An unexpected error occurred: {0}", e.Message), e);
            }
        }

        /// <summary>
        /// If user chooses this scenario, it calculates the PLLines based on using this newly defined water level.
        /// </summary>
        /// <param name="location"></param>
        /// <param name="surfaceLine"></param>
        /// <param name="soilProfile"></param>
        /// <param name="waterLevel"></param>
        /// <returns>critical head in meters</returns>
        public override double? CalculatePipingFactor(Location location, SurfaceLine2 surfaceLine,
            SoilProfile1D soilProfile, double waterLevel)
        {
            // This overload derives the PL lines from the given water level and then runs the same
            // steps as the overload that takes PL lines.
            PLLines plLines = CreatePLLines(location, surfaceLine, soilProfile, waterLevel);
            // Refactored, see above function
            return CalculatePipingFactor(location, surfaceLine, soilProfile, plLines);
        }

        /// <summary>
        /// Heave check at the exit point. It needs UpliftLocationAndResult and PLLines to be set.
        /// </summary>
        private double? CalculateHeaveFactor(Location location, double surfaceLevel)
        {
            var heaveCalculator = new HeaveCalculator();
            heaveCalculator.PhiExit = PLLines.Lines[PLLineType.PL3].ZFromX(UpliftLocationAndResult.X);
            // The damping is turned into a remaining fraction: a damping of 0.2 gives an RExit of
            // 0.8.
            heaveCalculator.RExit = 1.0 - location.SlopeDampingPiezometricHeightPolderSide;
            heaveCalculator.DTotal = DetermineHeightCoverLayer(surfaceLevel);
            heaveCalculator.HExit = PLLines.Lines[PLLineType.PL1].ZFromX(UpliftLocationAndResult.X);
            heaveCalculator.Ich = 0.5;
            heaveCalculator.PhiPolder = location.PolderLevel;
            // When the exit head is at or below PL1 at the exit point, the calculator is not
            // run and the 90 cap is returned.
            if (heaveCalculator.PhiExit <= heaveCalculator.HExit)
            {
                return cDefaultMaxReturnValue;
            }
            heaveCalculator.Calculate();

            return heaveCalculator.FoSh;
        }

        /// <summary>
        /// wrapper method to calculate the uplift at the internal exit point
        /// throws errors from called classes
        /// </summary>
        /// <param name="location"></param>
        /// <param name="surfaceLine"></param>
        /// <param name="soilProfile"></param>
        /// <param name="waterLevel"></param>
        private void DetermineUpliftAtAllPoints(Location location, SurfaceLine2 surfaceLine, SoilProfile1D soilProfile, double waterLevel)
        {
            // Both heads are read at the DikeToeAtPolder point: PL3 gives the river-side head
            // and PL1 the polder-side head.
            GeometryPoint geometryPointDikeToeAtPolder = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            double X = geometryPointDikeToeAtPolder.X; //X locatie binnenteen/kreukpunt teen
            double phiRiver = PLLines.Lines[PLLineType.PL3].ZFromX(X);
            double phiPolder = PLLines.Lines[PLLineType.PL1].ZFromX(X);

            ExitPointDeterminator exitPointDeterminator = new ExitPointDeterminator();
            exitPointDeterminator.SoilProfile = SoilProfile1D2PipingProfile(soilProfile);
            exitPointDeterminator.SurfaceLine = SurfaceLine2PipingSurfaceLine(new Quarovan.Geotechnics.Adapters.SurfaceLineAdapter(surfaceLine));
            exitPointDeterminator.PhiPolder = phiPolder; //GP_Polder = peilpolder
            exitPointDeterminator.HRiver = phiRiver; //Intredehoogte (P1(x)) = waterstand rivier

            exitPointDeterminator.IsUseOvenDryUnitWeight = false; // See session minutes
            exitPointDeterminator.LeakageLength = defaultLeakageLength; // Always use defaultvalue see comments in const
            exitPointDeterminator.MinimumThicknessCoverLayer = 0.0; // No minimum thickness required anymore.
            // Coverlayer is determined by gradientsearch like exitpoint determination.

            exitPointDeterminator.ModelFactorUplift = ModelFactorUplift;
            // RToe and RExit both use one minus a damping factor. For example, a DampingFactorPL3
            // of 0.3 gives an RToe of 0.7.
            exitPointDeterminator.RToe = 1.0 - location.DampingFactorPL3;
            exitPointDeterminator.RExit = 1.0 - location.SlopeDampingPiezometricHeightPolderSide;
            exitPointDeterminator.RequiredFactorOfSafety = upliftCriterion;
            exitPointDeterminator.VolumetricWeightOfWater = Physics.UnitWeightOfwater;
            exitPointDeterminator.Calculate();

            // The full list is stored before the exit-point check, so it is kept even when no exit
            // point is found.
            upliftFactorForLocations = exitPointDeterminator.GetUpliftLocationAndResultList();
            if (exitPointDeterminator.ExitPoint == null)
            {
                UpliftLocationAndResult = null; // Exit point could not be determined.
            }
            else
            {
                UpliftLocationAndResult = new UpliftLocationAndResult();
                UpliftLocationAndResult.UpliftFactor = exitPointDeterminator.UpliftFactor;
                UpliftLocationAndResult.X = exitPointDeterminator.ExitPoint.X;
                // Z is taken from the surface line at the exit X, not from the search result.
                UpliftLocationAndResult.Z = surfaceLine.Geometry.GetZAtX(UpliftLocationAndResult.X);
                UpliftLocationAndResult.LayerWhereUpliftOccuresId = exitPointDeterminator.LayerWhereUpliftOccuresId;
            }
        }

        /// <summary>
        /// Makes sure the names of the layers in the soil profile adhere to the naming restrictions of the
        /// WTI Piping DLL
        /// </summary>
        /// <param name="soilProfile"></param>
        private static void MakeSoilProfile1DWtiPipingCompliant(SoilProfile1D soilProfile)
        {
            foreach (SoilLayer1D layer in soilProfile.Layers)
            {
                // Each layer name is overwritten with its Id.
                layer.Name = layer.Id;
            }
        }



        private double CalculatePipingFactorAtLevel(Location location, double waterLevel, double surfaceLevel)
        {
            var upliftLayer = new SoilProfile1DAquiferLayerCombiner(SoilProfile);
            var aquiferLayerWithParameters = upliftLayer.CombineLayers(UpliftLocationAndResult.LayerWhereUpliftOccuresId);

            // create new object calculator
            var sellmeijerCalculator = new Sellmeijer2011Calculator();
            // The base input is read from SoilProfile, UpliftLocationAndResult and entryPoint, so
            // all three must already be set.
            var input = base.DefinePipingInputFromModel();
            sellmeijerCalculator.WhitesDragCoefficient = input.WhitesConstant;
            sellmeijerCalculator.BeddingAngle = input.BeddingAngle;
            // 16.5 / 9.81 = 1.68195..., which equals the CGammaPDividedByGammaW ratio in the base
            // class.
            sellmeijerCalculator.GammaSubParticles = 16.5;
            sellmeijerCalculator.VolumetricWeightOfWater = Physics.UnitWeightOfwater;
            // The input holds D70 scaled by 1e6, and this scales it back. For example, 0.0002
            // becomes 200 in the input and 0.0002 again here.
            sellmeijerCalculator.D70 = Physics.FactorMicroMeterToMeter * input.D70;
            sellmeijerCalculator.SeepageLength = input.Length;
            sellmeijerCalculator.DarcyPermeability = aquiferLayerWithParameters.PermeabilityKx;
            sellmeijerCalculator.DAquifer = aquiferLayerWithParameters.Height;
            sellmeijerCalculator.HRiver = waterLevel;
            sellmeijerCalculator.ModelFactorPiping = 1.0;
            sellmeijerCalculator.Calculate();
            // HCritical is kept as a side result next to the returned safety factor.
            HCritical = sellmeijerCalculator.Hcp;
            return sellmeijerCalculator.FoSp;
        }

        /// <summary>
        /// Returns null unless the given point was evaluated by the exit-point search, has an
        /// uplift factor below the criterion, and has a piping factor below the required safety. A
        /// null piping factor also gives null, because the comparison with null is false.
        /// </summary>
        public override PipingDesign CalculateDesignAtPoint(Location location, SurfaceLine2 surfaceLine,
             SoilProfile1D soilProfile, double waterLevel, GeometryPoint point)
        {
            MakeSoilProfile1DWtiPipingCompliant(soilProfile);
            SoilProfile = soilProfile;
            entryPoint = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
            var design = new PipingDesign(0, 0);
            PLLines = CreatePLLines(location, surfaceLine, soilProfile, waterLevel);
            DetermineUpliftAtAllPoints(location, surfaceLine, soilProfile, waterLevel);
            UpliftLocationAndResult upliftLocationAndResult = GetUpliftFactorAtPoint(point);
            if (upliftLocationAndResult != null)
            {
                if (upliftLocationAndResult.UpliftFactor != null && upliftLocationAndResult.UpliftFactor.Value < upliftCriterion)
                {
                    // The design is made at the given point: the piping input and the extra
                    // shoulder height read UpliftLocationAndResult.
                    UpliftLocationAndResult = upliftLocationAndResult;
                    var pipingCalculation = CalculatePipingFactorAtLevel(location, waterLevel, point.Z);
                    if (pipingCalculation < requiredSafetyFactor)
                    {
                        // The height and length come from the given point. For example, a point Z
                        // of 1.2 against an outside surface Z of 0.5 gives 0.7 before the extra
                        // uplift height is added.
                        double shoulderHeight = UpliftLocationAndResult.Z - surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside).Z;

                        design.ShoulderHeightFromToe = shoulderHeight + CalculateExtraShoulderHeight();
                        design.PipingLengthFromToe = UpliftLocationAndResult.X - surfaceLine.GetDikeToeInward().X;
                        return design;
                    }
                }
            }
            return null;
        }

        private UpliftLocationAndResult GetUpliftFactorAtPoint(GeometryPoint point)
        {
            // The match uses LocationEquals on X, Y and Z, and the first match wins.
            var upliftResult = upliftFactorForLocations.FirstOrDefault(ul => PipingPoint2GeometryPoint(ul).LocationEquals(point));
            if (upliftResult == null)
            {
                return null;
            }
            // Only the factor, X, Z and the layer are copied.
            var result = new UpliftLocationAndResult
                             {
                                 UpliftFactor = upliftResult.UpliftFactor,
                                 X = upliftResult.X,
                                 Z = upliftResult.Z,
                                 LayerWhereUpliftOccuresId = upliftResult.LayerWhereUpliftOccuresId
                             };
            return result;
        }

        private PipingProfile SoilProfile1D2PipingProfile(SoilProfile1D soilProfile1D)
        {
            var profile = new PipingProfile { Name = soilProfile1D.Name, BottomLevel = soilProfile1D.BottomLevel };
            profile.Layers.AddRange(soilProfile1D.Layers.Select(layer => new PipingLayer
            {
                Name = layer.Name, TopLevel = layer.TopLevel, IsAquifer = layer.IsAquifer, AbovePhreaticLevel = layer.Soil.AbovePhreaticLevel,
                BelowPhreaticLevel = layer.Soil.BelowPhreaticLevel, DryUnitWeight = layer.Soil.DryUnitWeight
            }));
            return profile;
        }

        private PipingSurfaceLine SurfaceLine2PipingSurfaceLine(Quarovan.Geotechnics.Adapters.SurfaceLineAdapter surfaceLineAdapter)
        {
            // The piping point types carry the numbers of the same geotechnics types; others are none.
            var line = new PipingSurfaceLine { Name = surfaceLineAdapter.Name };
            line.Points.AddRange(surfaceLineAdapter.SurfaceLine.Points.Select(point => new PipingPoint(point.X, point.Y, point.Z,
                Enum.IsDefined(typeof(PipingCharacteristicPointType), (int)surfaceLineAdapter[point]) ? (PipingCharacteristicPointType)(int)surfaceLineAdapter[point] : PipingCharacteristicPointType.None)));
            return line;
        }

        private GeometryPoint PipingPoint2GeometryPoint(PipingPoint pipingPoint)
        {
            return new GeometryPoint(pipingPoint.X, pipingPoint.Y, pipingPoint.Z);
        }

    }
}
