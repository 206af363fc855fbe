/*
 * Base class for a piping calculation along one dike cross section. Each public entry point first
 * runs a setup step that checks the soil profile and surface line, builds the PL lines with
 * PLLinesCreator and finds the uplift location. The setup stores these results in the protected
 * properties PLLines, SoilProfile, entryPoint and UpliftLocationAndResult. The helpers
 * DefinePipingInputFromModel, DetermineHeightCoverLayer and CalculateExtraShoulderHeight read that
 * shared state, so they are only valid after a setup call on the same instance. The virtual entry
 * points in this class return null or an empty design after setup, and derived classes supply the
 * actual piping result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.IO;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geometry;
using Quarovan.Piping.Data;
using Quarovan.Standard;
using Quarovan.Uplift;

namespace Quarovan.Dam.Data
{
    public class PipingCalculator
    {
        #region Constants


        /// <summary>
        /// Kinematic viscosity of water. It is passed as WaterViscosity in
        /// DefinePipingInputFromModel. It is an instance field rather than a constant, so an
        /// instance can change it.
        /// </summary>
        protected double CDefaultWaterViscosity = 0.00000133;

        public const string PipingFilenameExtension = ".txt";

        //Section ids
        public const string DamParametersSectionId = "[DamParameters]";
        public const string ResultsSectionId = "[Results]";

        public string CalculationModelIdentifier = "Piping";

        public const double D50DividedByD70 = 0.81; //According to Kruiver

        //Worst case
        protected const double CDefaultFluidisationGradient = 0.3;

        /// <summary>
        /// Multiplying an angle in degrees by this gives radians; for example, 30 degrees becomes
        /// about 0.524.
        /// </summary>
        protected const double cDegreeToRadian = Math.PI / 180.0;

        /// <summary>
        /// Serves two purposes: it is the smallest actual head treated as nonzero in
        /// DeterminePipingFactorWithUpperLimit, and it is the lower bound for D70 in
        /// ThrowIfInvalidD70.
        /// </summary>
        protected const double cToleranceHead = 0.00000001;

        protected static double CGammaPDividedByGammaW = 1.6819571865443423;

        /// <summary>
        /// Upper cap for a piping factor. It is also returned when the head is too small to divide
        /// by.
        /// </summary>
        public const double cDefaultMaxReturnValue = 90.0;
        public const double cDefaultMinReturnValue = 0.0;
        #endregion

        /// <summary>
        /// this method calculates the design for a dike at the given location and the s
        /// </summary>
        /// <param name="location"></param>
        /// <param name="surfaceLine"></param>
        /// <param name="soilProfile"></param>
        /// <param name="waterLevel"></param>
        /// <returns>design</returns>
        public virtual PipingDesign CalculateDesignAtPoint(Location location, SurfaceLine2 surfaceLine,
             SoilProfile1D soilProfile, double waterLevel, GeometryPoint point)
        {
            // Setup is run only for its side effects on PLLines and UpliftLocationAndResult. The
            // design returned here always has zero for both values.
            SetupCalculationAtGivenPoint(location, surfaceLine, soilProfile, waterLevel, point);
            return new PipingDesign(0, 0);
        }


        #region Constructors


        /// <param name="modelParametersForPLLines"></param>
        /// <param name="requiredSafetyFactor"></param>
        /// <param name="gaugePLLines"></param>
        /// <param name="gauges"></param>
        /// <param name="pipingProbabilisticParameters"></param>
        /// <param name="upliftCriterion"></param>
        public PipingCalculator(ModelParametersForPLLines modelParametersForPLLines, double requiredSafetyFactor,
             IList<GaugePLLine> gaugePLLines, IList<Gauge> gauges, PipingProbabilisticParameters? pipingProbabilisticParameters,
             double upliftCriterion)
        {
            // These settings and gauge lists are kept for CreatePLLines, which hands them to every
            // PLLinesCreator it builds.
            this.modelParametersForPLLines = modelParametersForPLLines;
            this.requiredSafetyFactor = requiredSafetyFactor;
            this.gaugePLLines = gaugePLLines;
            this.gauges = gauges;

            // HCritical starts at zero. This class never assigns it any other value.
            HCritical = 0.0;
            PipingProbabilisticParameters = pipingProbabilisticParameters;
            FilenameCalculation = "";
            PipingCalculationDirectory = "";

            this.upliftCriterion = upliftCriterion;
            // The flag is fixed at construction. Assigning PipingProbabilisticParameters later
            // does not change it, yet DefinePipingInputFromModel decides on this flag alone.
            hasProbabilisticParameters = pipingProbabilisticParameters != null;
        }


        #endregion

        #region Private variables and properties

        /// <summary>
        /// Filled by SetupCalculation or SetupCalculationAtGivenPoint. It stays null until one of
        /// them has run.
        /// </summary>
        protected PLLines PLLines { get; set; }
        protected SoilProfile1D SoilProfile { get; set; }
        /// <summary>
        /// Can be null after SetupCalculation, which is why CalculateDesignShoulderHeight checks it
        /// before computing a shoulder height.
        /// </summary>
        public UpliftLocationAndResult UpliftLocationAndResult { get; set; }

        /// <summary>
        /// The DikeToeAtRiver point. Its X is the start of the seepage length in
        /// DefinePipingInputFromModel.
        /// </summary>
        protected GeometryPoint entryPoint { get; set; }

        protected ModelParametersForPLLines modelParametersForPLLines;
        protected double requiredSafetyFactor;

        public double HCritical { get; set; }

        public double? HeaveFactor { get; set; }

        private IList<GaugePLLine> gaugePLLines;
        private IList<Gauge> gauges;
        #endregion

        #region Public Methods

        public PipingProbabilisticParameters? PipingProbabilisticParameters { get; set; }

        public string FilenameCalculation { get; set; }
        public string PipingCalculationDirectory { get; set; }

        #endregion

        #region Protected methods

        protected double DetermineHeightCoverLayer(double surfaceLevel)
        {
            // Height of the cover layer above the top of the uplift layer, with that top capped at
            // the surface. For example, surface 2.0 and top 0.5 give 1.5; a top of 3.0 is capped
            // to 2.0 and gives 0.
            var levelOfUpliftLayerTop = SoilProfile.GetLayerWithId(UpliftLocationAndResult.LayerWhereUpliftOccuresId).TopLevel;
            levelOfUpliftLayerTop = Math.Min(levelOfUpliftLayerTop, surfaceLevel);
            double retval = surfaceLevel - levelOfUpliftLayerTop;
            retval = Math.Max(0, retval); // Need a 0 instead of negative height.
            return retval;
        }

        /// <summary>
        /// Returns hCritical / hActual, capped at 90. For example, 3 / 2 gives 1.5, while 5 / 0.01
        /// gives 500 and is capped to 90. An actual head at or below 1e-8, including a negative
        /// one, skips the division and yields 90.
        /// </summary>
        protected double DeterminePipingFactorWithUpperLimit(double hActual, double hCritical)
        {
            double retval = cDefaultMaxReturnValue;
            if (hActual > cToleranceHead)
            {
                retval = hCritical / hActual;
            }
            if (retval > cDefaultMaxReturnValue)
            {
                retval = cDefaultMaxReturnValue;
            }
            return retval;
        }

        public bool IsHydraulicShortcut { get; set; }

        /// <summary>
        /// Method that sets up the calculation, performing preliminary
        /// checks and the actual setup of the calculation
        /// </summary>
        /// <param name="location"></param>
        /// <param name="soilProfile"></param>
        /// <param name="surfaceLine"></param>
        /// <param name="waterLevel"></param>
        protected virtual void SetupCalculation(Location location, SurfaceLine2 surfaceLine,
             SoilProfile1D soilProfile, double waterLevel)
        {
            // The profile is assigned before the check because the check's lambda reads the
            // property, not the parameter.
            SoilProfile = soilProfile;
            ThrowHelper.ThrowWhenConditionIsTrue<DamFailureMechanismeCalculatorException>(String.Format(ThrowHelper.GetResourceString(StringResourceNames.NoSoilProfileDefinedForLocation), ""),
                () => SoilProfile == null || SoilProfile.Layers.Count < 1);

            ThrowHelper.ThrowWhenParameterIsMissing(this, "SurfaceLine", surfaceLine);
            // The entry point is required. A surface line without a DikeToeAtRiver point throws
            // here.
            entryPoint = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
            ThrowHelper.ThrowWhenParameterIsMissing(surfaceLine, "DikeToeAtRiver", entryPoint);

            // A bottom aquifer layer is required because DefinePipingInputFromModel takes its soil
            // and height.
            ThrowHelper.ThrowIfArgumentNull(SoilProfile.BottomAquiferLayer, StringResourceNames.TwoSandlayersRequiredInSoilProfile);

            // The PL lines must exist before the uplift determinator is built, because it reads
            // them.
            PLLines = CreatePLLines(location, surfaceLine, soilProfile, waterLevel);

            var upliftLocationDeterminator = new UpliftLocationDeterminator
            {
                PLLines = PLLines,
                SoilProfile = SoilProfile,
                SurfaceLine = surfaceLine,
                DikeEmbankmentMaterial = location.GetDikeEmbankmentSoil(),
                XSoilGeometry2DOrigin = location.XSoilGeometry2DOrigin
            };
            // Searches for the uplift location using the criterion given at construction.
            UpliftLocationAndResult = upliftLocationDeterminator.GetLocationAndResult(upliftCriterion);
        }

        /// <summary>
        /// Method that sets up the calculation, performing preliminary
        /// checks and the actual setup of the calculation at a given point
        /// </summary>
        /// <param name="location"></param>
        /// <param name="soilProfile"></param>
        /// <param name="surfaceLine"></param>
        /// <param name="waterLevel"></param>
        /// <param name="givenPoint"></param>
        protected virtual void SetupCalculationAtGivenPoint(Location location, SurfaceLine2 surfaceLine,
             SoilProfile1D soilProfile, double waterLevel, GeometryPoint givenPoint)
        {
            SoilProfile = soilProfile;
            ThrowHelper.ThrowWhenConditionIsTrue<DamFailureMechanismeCalculatorException>(String.Format(ThrowHelper.GetResourceString(StringResourceNames.NoSoilProfileDefinedForLocation), ""),
                () => SoilProfile == null || SoilProfile.Layers.Count < 1);
            ThrowHelper.ThrowWhenParameterIsMissing(this, "SurfaceLine", surfaceLine);
            entryPoint = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
            ThrowHelper.ThrowWhenParameterIsMissing(surfaceLine, "DikeToeAtRiver", entryPoint);
            ThrowHelper.ThrowIfArgumentNull(SoilProfile.BottomAquiferLayer, StringResourceNames.TwoSandlayersRequiredInSoilProfile);

            PLLines = CreatePLLines(location, surfaceLine, soilProfile, waterLevel);

            var upliftLocationDeterminator = new UpliftLocationDeterminator();
            upliftLocationDeterminator.PLLines = PLLines;
            upliftLocationDeterminator.SoilProfile = SoilProfile;
            upliftLocationDeterminator.SurfaceLine = surfaceLine;
            upliftLocationDeterminator.DikeEmbankmentMaterial = location.GetDikeEmbankmentSoil();
            upliftLocationDeterminator.XSoilGeometry2DOrigin = location.XSoilGeometry2DOrigin;

            // Unlike SetupCalculation, this evaluates uplift at the supplied point instead of
            // searching for a location.
            UpliftLocationAndResult = upliftLocationDeterminator.GetUpliftFactorAtPoint(givenPoint);
        }

        protected PLLines CreatePLLines(Location location, SurfaceLine2 surfaceLine,
             SoilProfile1D soilProfile, double waterLevel)
        {
            var plLinesCreator = new PLLinesCreator();

            plLinesCreator.WaterLevelRiverHigh = waterLevel;
            plLinesCreator.SurfaceLine = surfaceLine;

            plLinesCreator.WaterLevelPolder = location.PolderLevel;
            plLinesCreator.HeadInPLLine2 = location.HeadPL2;
            plLinesCreator.HeadInPLLine3 = location.HeadPl3;
            plLinesCreator.HeadInPLLine4 = location.HeadPl4;
            plLinesCreator.ModelParametersForPLLines = modelParametersForPLLines;
            plLinesCreator.SoilProfile = soilProfile;
            plLinesCreator.GaugePLLines = gaugePLLines;
            plLinesCreator.Gauges = gauges;
            plLinesCreator.IsAdjustPL3AndPL4SoNoUpliftWillOccurEnabled = false;
            plLinesCreator.PlLineOffsetBelowDikeTopAtRiver = location.PlLineOffsetBelowDikeTopAtRiver;
            plLinesCreator.PlLineOffsetBelowDikeTopAtPolder = location.PlLineOffsetBelowDikeTopAtPolder;
            plLinesCreator.DikeEmbankmentMaterial = location.GetDikeEmbankmentSoil();
            // IsHydraulicShortcut is read at this moment, so it must be set before any setup or
            // entry-point call.
            plLinesCreator.IsHydraulicShortcut = IsHydraulicShortcut;
            plLinesCreator.XSoilGeometry2DOrigin = location.XSoilGeometry2DOrigin;

            // A new creator is built on each call, so each call produces fresh PL lines from the
            // current location and water level.
            PLLines plLines = plLinesCreator.CreateAllPLLines(location);
            return plLines;
        }

        protected void ThrowIfInvalidD70(double d70)
        {
            // D70 is in meters here and must lie between 1e-8 and 0.1 inclusive. For example,
            // 0.0002 passes and 0.2 throws.
            if (d70 < cToleranceHead || d70 > 0.1)
            {
                throw new PipingCalculationException(string.Format("D70 must be between {0} and {1}, but is {2}", cToleranceHead, 0.1, d70));
            }
        }

        protected PipingCalculatorInput DefinePipingInputFromModel()
        {
            var input = new PipingCalculatorInput();

            // Both soils start as the bottom aquifer soil. An in-between aquifer layer, when
            // present, replaces only the top soil and its thickness.
            Soil topAquiferSoil = SoilProfile.BottomAquiferLayer.Soil;
            Soil bottomAquiferSoil = SoilProfile.BottomAquiferLayer.Soil;
            double dInBetweenAquiferLayer = 0.0;
            double dBottomAquiferLayer = SoilProfile.GetLayerHeight(SoilProfile.BottomAquiferLayer);

            if (SoilProfile.InBetweenAquiferLayer != null)
            {
                topAquiferSoil = SoilProfile.InBetweenAquiferLayer.Soil;
                dInBetweenAquiferLayer = SoilProfile.GetLayerHeight(SoilProfile.InBetweenAquiferLayer);
            }
            else
            {
                //Als het toplaagje uit is ga ik voor het toplaagje uit van dat gewoon de helft van het onderlaagje neem
                //D_top=D_bottom/2
                dBottomAquiferLayer = dBottomAquiferLayer / 2;
                // For a 10 m bottom aquifer this makes both thicknesses 5 m, so the total stays 10
                // m.
                dInBetweenAquiferLayer = dBottomAquiferLayer;
            }
            // Only the top soil's D70 is checked, because it is the only D70 used.
            ThrowIfInvalidD70(topAquiferSoil.DiameterD70);

            // The seepage length is the horizontal distance from the river-side dike toe to the
            // uplift point. For example, uplift at X 40 and a toe at X 10 give 30. This requires
            // setup to have set both points.
            input.Length = UpliftLocationAndResult.X - entryPoint.X;
            var upliftLocationBottomLayer = SoilProfile.GetLayerWithId(UpliftLocationAndResult.LayerWhereUpliftOccuresId).TopLevel;

            // Definite input for Piping
            input.DInBetweenAquiferlayer = dInBetweenAquiferLayer;
            input.DBottomAquiferlayer = dBottomAquiferLayer;
            input.WhitesConstant = topAquiferSoil.WhitesConstant;
            input.WaterViscosity = CDefaultWaterViscosity;
            input.BeddingAngle = topAquiferSoil.BeddingAngle;
            // D70 is stored in micrometers. For example, 0.0002 m becomes 200.
            input.D70 = Physics.FactorMeterToMicroMeter * topAquiferSoil.DiameterD70;
            // Without an in-between layer, both permeabilities come from the bottom aquifer soil.
            input.PermeabilityInBetweenAquiferlayer = topAquiferSoil.PermeabKx;
            input.PermeabilityBottomAquiferlayer = bottomAquiferSoil.PermeabKx;

            // Probabilistic inputs are built only when probabilistic parameters were given to the
            // constructor. Each one pairs the deterministic mean with the soil's stochast
            // deviation and distribution type.
            if (hasProbabilisticParameters)
            {
                // The D70 deviation must fall in the same 1e-8 to 0.1 range as D70 itself.
                ThrowIfInvalidD70(topAquiferSoil.DiameterD70Stochast.Deviation);
                input.ProbPermeabilityInBetweenAquiferlayer = new ProbabilisticStruct(topAquiferSoil.PermeabKx,
                    topAquiferSoil.PermeabKxStochast.Deviation, (int)topAquiferSoil.PermeabKxStochast.DistributionType, true);
                input.ProbPermeabilityBottomAquiferlayer = new ProbabilisticStruct(bottomAquiferSoil.PermeabKx,
                    bottomAquiferSoil.PermeabKxStochast.Deviation, (int)bottomAquiferSoil.PermeabKxStochast.DistributionType, true);
                input.ProbWhitesConstant = new ProbabilisticStruct(topAquiferSoil.WhitesConstant, topAquiferSoil.WhitesConstantStochast.Deviation,
                    (int)topAquiferSoil.WhitesConstantStochast.DistributionType, true);
                input.ProbBeddingAngle = new ProbabilisticStruct(topAquiferSoil.BeddingAngle, topAquiferSoil.BeddingAngleStochast.Deviation,
                    (int)topAquiferSoil.BeddingAngleStochast.DistributionType, true);

                // The mean and the deviation are both converted to micrometers, matching
                // input.D70.
                input.ProbD70 = new ProbabilisticStruct(Physics.FactorMeterToMicroMeter * topAquiferSoil.DiameterD70, Physics.FactorMeterToMicroMeter * topAquiferSoil.DiameterD70Stochast.Deviation,
                    (int)topAquiferSoil.DiameterD70Stochast.DistributionType, true);
            }

            return input;
        }

        protected static double KIntrinisc(double permeabilityPipingLayer, double waterViscosity)
        {
            //Kintrinsic = k . nu / g
            double retval = permeabilityPipingLayer * waterViscosity / Physics.GravityConstant;
            return retval;
        }

        public virtual double? CalculatePipingFactor(Location location, SurfaceLine2 surfaceLine,
             SoilProfile1D soilProfile, double waterLevel)
        {
            // HCritical is reset before setup, so a setup that throws leaves it at zero rather
            // than at a value from an earlier call.
            HCritical = 0.0;

            SetupCalculation(location, surfaceLine, soilProfile, waterLevel);

            return null;
        }

        public virtual double? CalculateReliabilityIndex(Location location, SurfaceLine2 surfaceLine,
             SoilProfile1D soilProfile, ProbabilisticStruct waterLevel)
        {
            // Only the mean water level is used to build the PL lines.
            SetupCalculation(location, surfaceLine, soilProfile, waterLevel.Mean);
            return null;
        }

        public virtual double? CalculatePipingFailureProbability(Location location, SurfaceLine2 surfaceLine, SoilProfile1D soilProfile, ProbabilisticStruct waterLevel)
        {
            // Unlike the other entry points, this one runs no setup and leaves all state
            // unchanged.
            return null;
        }

        /// <summary>
        /// Calcualtes the extra shoulder height based on an uplift criterion value
        /// </summary>
        /// <param name="location"></param>
        /// <param name="surfaceLine"></param>
        /// <param name="soilProfile"></param>
        /// <param name="waterLevel"></param>
        /// <returns></returns>
        public virtual double? CalculateDesignShoulderHeight(Location location, SurfaceLine2 surfaceLine,
             SoilProfile1D soilProfile, double waterLevel)
        {
            SetupCalculation(location, surfaceLine, soilProfile, waterLevel);
            // A null uplift result returns null, because CalculateExtraShoulderHeight reads
            // UpliftLocationAndResult without checking it.
            if (UpliftLocationAndResult == null)
            {
                return null;
            }
            return CalculateExtraShoulderHeight();
        }


        protected void ThrowIfNoPLLinesDefined()
        {
            if (PLLines == null)
            {
                throw new UpliftLocationDeterminatorException("Required pllines not found");
            }
        }

        protected double CalculateExtraShoulderHeight()
        {
            var upliftCalculator = new UpliftCalculator();
            upliftCalculator.SoilProfile = SoilProfile;
            upliftCalculator.SurfaceLevel = UpliftLocationAndResult.Z;
            // The phreatic level is PL1 at the uplift X. The surface level is the Z of the uplift
            // location.
            upliftCalculator.PhreaticLevel = PLLines.Lines[PLLineType.PL1].ZFromX(UpliftLocationAndResult.X);
            upliftCalculator.TopOfLayerToBeEvaluated = SoilProfile.GetLayerWithId(UpliftLocationAndResult.LayerWhereUpliftOccuresId).TopLevel;
            PLLine plLine;
            // The head comes from PL3 when uplift occurs in the bottom aquifer, and from PL4 for
            // any other layer.
            if (UpliftLocationAndResult.LayerWhereUpliftOccuresId == SoilProfile.BottomAquiferLayer.Id)
            {
                plLine = PLLines.Lines[PLLineType.PL3];
            }
            else
            {
                plLine = PLLines.Lines[PLLineType.PL4];
            }

            // The head at the uplift X and the uplift criterion together determine the extra
            // shoulder height.
            return upliftCalculator.CalculateExtraHeight(
                plLine.ZFromX(UpliftLocationAndResult.X), upliftCriterion);

        }

        #endregion

        #region Fields
        /// <summary>
        /// Used both in the uplift search during setup and in CalculateExtraShoulderHeight.
        /// </summary>
        protected double upliftCriterion;
        protected bool hasProbabilisticParameters;
        #endregion
    }
}
