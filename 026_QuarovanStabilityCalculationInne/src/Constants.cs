namespace Quarovan.Stability.Calculation.Inner
{
    using System;
    using System.IO;
    using System.Drawing;

    /// <summary>
    /// constants for the stix application
    /// </summary>
    public class Constants
    {

        /// <summary>
        /// maximum double value.
        /// </summary>
        public const double CMaxDouble = 1.7E+308;

        /// <summary>
        /// maximum of layer count
        /// </summary>
        public const int CStudentLimitMaxLayerCount = 3;

        /// <summary>
        /// maximum points per boundary for the student version
        /// </summary>
        public const int CStudentLimitMaxPointsPerBoundary = 15;

        /// <summary>
        /// max Slices
        /// </summary>
        public const int CMaxSlices = 999;

        /// <summary>
        /// strived number of slices
        /// </summary>
        public const int CStriveSlices = 50;

        /// <summary>
        /// max Striveslices.
        /// </summary>
        public const int CStriveSpencer = 50;

        /// <summary>
        /// max Striveslices.
        /// </summary>
        public const int CStriveLift = 50;

        /// <summary>
        /// model factor van
        /// </summary>
        public const double CModFactVan = 1.05;

        /// <summary>
        /// max dumps
        /// </summary>
        public const int CMaxDumps = 7;

        /// <summary>
        /// max zones
        /// </summary>
        public const int CMaxZones = 6;

        /// <summary>
        /// Maximum circles.
        /// </summary>
        public const int CMaxCircles = 100000;

        /// <summary>
        /// minimal circles.
        /// </summary>
        public const int CMinCircles = 1;

        /// <summary>
        /// maximum Slippoints.
        /// </summary>
        public const int CMaxSlipPoints = 100;

        /// <summary>
        /// Maximum of total gridsize.
        /// </summary>
        public const int CMaxGridTotal = 4000;

        /// <summary> 
        ///Minimum of total gridsize.
        ///</summary>
        public const int CMinGridTotal = 1;

        /// <summary>
        /// max Iterations
        /// </summary>
        public const int CMaxIter = 15;

        /// <summary>
        /// max Iterations
        /// </summary>
        public const int CMaxSpencerIterations = 30;

        /// <summary>
        /// Restforcecriterium.
        /// </summary>
        public const double CRestForceCriterium = 1E-3;

        /// <summary>
        /// Restmomcriterium.
        /// </summary>
        public const double CRestMomCriterium = 1E-3;

        /// <summary>
        /// Same slice distance
        /// </summary>
        public const double CSameSliceDist = 1E-3;

        /// <summary>
        /// Deltashift for the iterations
        /// </summary>
        public const double CDeltaShift = 1E-2;

        /// <summary>
        /// Action shift
        /// </summary>
        public const double CActionShift = 1E-2;

        /// <summary>
        /// Inverse safety shift
        /// </summary>
        public const double CInverseSafetyShift = 1E-2;

        /// <summary>
        /// max iterations
        /// </summary>
        public const double CMaxIterations = 10.0;

        /// <summary>
        /// Converter from Degree to Radianf
        /// </summary>
        public const double CDegreeToRad = 17.453292519943295E-3; // Math.PI / 180.0;

        /// <summary>
        /// Maximum of gridsize in one direction.
        /// </summary>
        public const int CMaxGridN = 50;

        /// <summary>
        /// Minimum of gridsize in one direction.
        /// </summary>
        public const int CMinGridN = 1;

        /// <summary> 
        /// Maximum number of tangent lines
        /// </summary>
        public const int CMaxNTan = 50;

        /// <summary> 
        /// Minimum number of tangent lines
        /// </summary>
        public const int CMinNTan = 0;

        /// <summary>
        /// Maximum number of loads
        /// </summary>
        public const int CMaxLoads = 10;

        /// <summary> 
        /// Maximum of stochastic waters
        /// </summary>
        public const int CMaxStochasticWaters = 4;

        /// <summary> 
        /// Maximum of geotextiles
        /// </summary>
        public const int CMaxGeotextiles = 10;

        /// <summary>
        /// Maximum number forbidden lines
        /// </summary>
        public const int CMaxForbiddenLines = 10;

        /// <summary>
        /// Maximum number of tables with stress
        /// </summary>
        public const int CMaxStressTables = 1000;

        /// <summary>
        /// Maximum number of soil groups
        /// </summary>
        public const int CMaxSoilGroups = 100;

        /// <summary>
        /// Normvalue
        /// </summary>
        public const double CNormValue = 1.00E2;

        public const int CMaxStd = 11;

        /// <summary> 
        /// Maximum number of intersection points of slidingcurve and boundaries  
        /// </summary>
        public const int CMaxIntersect = 10;

        /// <summary> 
        /// Start value of the minimum safety factor
        /// </summary>
        public const double CFMinStart = 9999.999;

        /// <summary> 
        /// Start value of the minimum radius
        /// </summary>
        public const double CRMinStart = 99.99;

        /// <summary> 
        /// Accuracy of the minimum safety factor
        /// </summary>
        public const double CEpsFmin = 1E-3;

        /// <summary> 
        /// Minimal accuracy
        /// </summary>
        public const double CEpsMin = 1E-4;

        /// <summary> 
        /// Maximal difference of total active and passive side
        /// </summary>
        public const double CEpsForce = 1E-3;

        /// <summary> 
        /// Maximal difference of total driving and reducting moments
        /// </summary>
        public const double CEpsMom = 1E-3;

        /// <summary> 
        /// min rotation of potential slip plane
        /// </summary>
        public const double CMinRotation = 1.0E-06;

        /// <summary> 
        /// frequently used Conversion factor
        /// </summary>
        public const double CRad = 17.453292519943295E-3; // Math.PI / 180;

        /// <summary> 
        /// Accuracy calculations
        /// </summary>
        public const double CAlmostZero = 1E-9;

        /// <summary> 
        /// Geometrical accuracy
        /// </summary>
        public const double CGeoAccu = 1E-3;

        /// <summary> 
        /// Geometrical accuracy for Vertical Intersections
        /// </summary>
        public const double CVerticalAccu = 1E-2;

        /// <summary> 
        /// Geometrical Accuracy for sorting points in Bspline nurbs.
        /// </summary>
        public const double CGeoEps = 5E-4;

        /// <summary> 
        /// Maximum coordinate
        /// </summary>
        public const double CMaxCoor = 99999999.999;

        /// <summary> 
        /// Minimum unit weight of water
        /// </summary>
        public const int CMinGamWater = 0;

        /// <summary> 
        /// Maximum unit weight of water
        /// </summary>
        public const int CMaxGamWater = 100;

        /// <summary> 
        /// Dump file Extension
        /// </summary>
        public const string CDumpEx = ".std";

        /// <summary> 
        /// Water Extension
        /// </summary>
        public const string CWaterEx = ".sed";

        /// <summary> 
        /// Lift file Extension
        /// </summary>
        public const string CMLiftEx = ".lii";

        /// <summary> 
        /// Zone file 
        /// </summary>
        public const string CZoneEx = ".stz";

        /// <summary> 
        /// Probabilistic results file 
        /// </summary>
        public const string CPCRingEx = ".pcr";

        /// <summary> 
        /// Input file Extension
        /// </summary>
        public const string CMStabEx = ".sti";

        /// <summary> 
        /// Calculated
        /// </summary>
        public const string CCalculated = "Calculated";

        /// <summary> 
        /// Input view
        /// </summary>
        public const string CInputViewString = "Graphic input";

        /// <summary> 
        /// Stresses Results view
        /// </summary>
        public const string CStressesResultsViewString = "Results Graph";

        /// <summary> 
        /// Safety view
        /// </summary>
        public const string CSafetyViewString = "Safety overview";

        /// <summary> 
        /// Isolines view
        /// </summary>
        public const string CIsolinesViewString = "FMin grid";
        
        /// <summary>
        /// Max material values for Stresses
        /// </summary>
        public const int CMaxStressTablePoints = 100;

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sPnlevel = "PnLevel";

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sCohesion = "Cohesion";

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sPhi = "Phi";

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sCu = "Cu";

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sCugrad = "CuGrad";

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sRatioCuPc = "CuRatio";

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sPassiveRatioCuPc = "CuRatioPas";

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sActiveRatioCuPc = "CuRatioAct";

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sPop = "Pop";

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sStressTablefactor = "StressTabFac";

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sStressTableNormvalue = "StressTabNorm";

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sDOC = "DegreeofCons.";

        /// <summary>
        /// Identifier for soil parameters for dump out.
        /// </summary>
        public const string sLimitVal = "LimitValue";

        /// <summary>
        /// signaling that no entree point was found
        /// </summary>
        public const string cNoEntryPointFound = "No entree Point found";

        /// <summary>
        /// signaling that no exit point was found
        /// </summary>
        public const string cNoExitPointFound = "No exit Point found";

        /// <summary>
        /// signaling that the entry point is too high
        /// </summary>
        public const string cEntryPointTooHigh = "Entry Point too High";

        /// <summary>
        /// signaling that the exit point is too high
        /// </summary>
        public const string cExitPointTooHigh = "Exit Point too High";

        /// <summary>
        /// signaling that the slide plane intersects the surface
        /// </summary>
        public const string cIntersectsSurface = "Slide plane intersects surface";


        /// <summary>
        /// signaling that a forbidden line is intersected
        /// </summary>
        public const string cIntersectsForbiddenLine = "Intersects Forbidden Line";

        /// <summary>
        /// signaling success
        /// </summary>
        public const string cSucces = "Succes";

        /// <summary>
        /// start of the input kar
        /// </summary>
        public const string sInputFile = "[Input Data]";

        /// <summary>
        /// end of the input kar
        /// </summary>
        public const string sEndOfInputFile = "[End of Input Data]";

        /// <summary>
        /// start of the calculation type
        /// </summary>
        public const string sCalculationType = "[CALCULATION TYPE]";

        /// <summary>
        /// calcultion dump type
        /// </summary>
        public const string sCalculationStandard = "Standard";

        /// <summary>
        /// calcultion dump type
        /// </summary>
        public const string sCalculationProbabilistic = "Probabilistic";

        /// <summary>
        /// end of the calculation type
        /// </summary>
        public const string sEndOfCalculationType = "[END OF CALCULATION TYPE]";

        /// <summary>
        /// start of seepage part
        /// </summary>
        public const string sSeep = "[MSeepfile]";

        /// <summary>
        /// start of the rest profile
        /// </summary>
        public const string sNewZone = "[RestProfile]";

        /// <summary>
        /// start of the circle results
        /// </summary>
        public const string sCircelResults = "[CircleResults]";

        /// <summary>
        /// end of the circle results
        /// </summary>
        public const string sEndOfCircelResults = "[End of CircleResults]";

        /// <summary>
        /// start of the refinement results
        /// </summary>
        public const string sRefineResults = "[RefinementResults]";

        /// <summary>
        /// pos calculation side.
        /// </summary>
        public const string sCalcside = "[CalculationSide]";

        /// <summary>
        /// pos dumps.
        /// </summary>
        public const string sDumps = "[Dumps]";

        /// <summary>
        /// pos dump.
        /// </summary>
        public const string sDump = "[Dump]";

        /// <summary>
        /// Tot start of the dump header
        /// </summary>
        public const string sDumpHeader = "[Dump Header]";

        /// <summary>
        /// Tot end of the dump header
        /// </summary>
        public const string sEndOfDumpHeader = "[End Of Dump Header]";

        /// <summary>
        /// start of the column indication
        /// </summary>
        public const string sColumnIndication = "[Column Indication]";

        /// <summary>
        /// end of the column indication
        /// </summary>
        public const string sEndOfColumnIndication = "[End of Column Indication]";

        /// <summary>
        /// start of the calculation time
        /// </summary>
        public const string sCalculationTime = "[CALCULATION TIME]";

        /// <summary>
        /// end of the calculation time
        /// </summary>
        public const string sEndOfCalculationTime = "[END OF CALCULATION TIME]";

        /// <summary>
        /// pos data of a dump.
        /// </summary>
        public const string sData = "[Data]";

        /// <summary>
        /// end of data of a dump.
        /// </summary>
        public const string sEndOfData = "[End of Data]";

        /// <summary>
        /// model name.
        /// </summary>
        public const string sBishop = "Bishop";

        /// <summary>
        /// model name.
        /// </summary>
        public const string sLift = "Lift";

        /// <summary>
        /// model name.
        /// </summary>
        public const string sLiftSp = "LiftSpencer";

        /// <summary>
        /// start of the Geometry part of the dump
        /// </summary>
        public const string sSliceGeom = "[SliceGeometry]";

        /// <summary>
        /// Slice geometry.
        /// </summary>
        public const string sxRight = "xRight";

        /// <summary>
        /// Slice geometry.
        /// </summary>
        public const string sxLeft = "xLeft";

        /// <summary>
        /// Slice geometry.
        /// </summary>
        public const string syBottomRight = "yBottomRight";

        /// <summary>
        /// Slice geometry.
        /// </summary>
        public const string sYBottomLeft = "YBottomLeft";

        /// <summary>
        /// Slice geometry.
        /// </summary>
        public const string syTopRight = "yTopRight";

        /// <summary>
        /// Slice geometry.
        /// </summary>
        public const string sYTopLeft = "YTopLeft";

        /// <summary>
        /// Slice geometry.
        /// </summary>
        public const string sendofSliceGeom = "[End of SliceGeometry]";

        /// <summary>
        /// begin of the zone refinement resluts.
        /// </summary>
        public const string sZoneCircelResults = "[ZONE RESULTS]";

        /// <summary>
        /// Zone file.
        /// </summary>
        public const string sZone = "Zone number";

        /// <summary>
        /// Zone file
        /// </summary>
        public const string sSafe = "Stability factor";

        /// <summary>
        /// zone and circle results
        /// </summary>
        public const string sXEntry = "Entry point circle";

        /// <summary>
        /// zone and circle results
        /// </summary>
        public const string sX1 = "X-Centrepoint";

        /// <summary>
        /// zone and circle results
        /// </summary>
        public const string sY1 = "Y-Centrepoint";

        /// <summary>
        /// zone and circle results
        /// </summary>
        public const string sr1 = "Radius";

        /// <summary>
        /// zone and circle results
        /// </summary>
        public const string sx2 = "X-Second centre point";

        /// <summary>
        /// zone and circle results
        /// </summary>
        public const string sy2 = "Y-Second centre point";

        /// <summary>
        /// zone and circle results
        /// </summary>
        public const string sr2 = "Second Radius";

        /// <summary>
        /// zone and circle results
        /// </summary>
        public const string sBeta = "Beta";

        /// <summary>
        /// zone and circle results
        /// </summary>
        public const string slevel = "Water level";

        /// <summary>
        /// zone and circle results
        /// </summary>
        public const string sSlice = "Number of slices";

        /// <summary>
        /// Probabilistic results
        /// </summary>
        public const string sMeanValRelIndex = "Beta mean value";

        /// <summary>
        /// Probabilistic results
        /// </summary>
        public const string sRotatedSafety = "Rotated safety";

        /// <summary>
        /// Probabilistic results
        /// </summary>
        public const string sRotatedAngle = "Rotated angle in radians";

        /// <summary>
        /// Zone
        /// </summary>
        public const string sDumpName = "Dump name";

        /// <summary>
        /// end of the zone refinement resluts.
        /// </summary>
        public const string sEndOfZoneCircelResults = "[END OF ZONE RESULTS]";

        /// <summary>
        /// begin of contribution of variables to disturbation of safety factor
        /// </summary>
        public const string sProbContribution = "[CONTRIBUTION OF VARIABLES TO VARIANCE]";

        /// <summary>
        /// begin of contribution of soil
        /// </summary>
        public const string sSoilContribution = "[CONTRIBUTION OF SOIL]";

        /// <summary>
        /// end of contribution of soil
        /// </summary>
        public const string sEndOfSoilContribution = "[END OF CONTRIBUTION OF SOIL]";

        /// <summary>
        /// layer number
        /// </summary>
        public const string sLayerNumber = "layer number";

        /// <summary>
        /// cohesion
        /// </summary>
        public const string sRelConCohesion = "Relative contribution cohesion";

        /// <summary>
        /// phi
        /// </summary>
        public const string sRelConPhi = "Relative contribution phi";

        /// <summary>
        /// pore pressure
        /// </summary>
        public const string sRelConPorepressure = "Relative contribution PorePressure";

        /// <summary>
        /// measured CuStructure
        /// </summary>
        public const string sRelConMeasuredCu = "Relative contribution Cu measured";

        /// <summary>
        /// calculated CuStructure
        /// </summary>
        public const string sRelConCalculatedCu = "Relative contribution Cu calculated";

        /// <summary>
        /// stress table
        /// </summary>
        public const string sRelConStressTable = "Relative contribution Stress table";

        /// <summary>
        /// cu gradient
        /// </summary>
        public const string sRelConCuGradient = "Relative contribution Cu Gradient";

        /// <summary>
        /// calculated CuStructure active
        /// </summary>
        public const string sRelConCalculatedCuAct = "Relative contribution Cu calculated active";

        /// <summary>
        /// calculated CuStructure passive
        /// </summary>
        public const string sRelConCalculatedCuPas = "Relative contribution Cu calculated passive";

        /// <summary>
        /// pop
        /// </summary>
        public const string sRelConPop = "Relative contribution Pop";

        /// <summary>
        /// begin of alpha of soil
        /// </summary>
        public const string sSoilAlpha = "[ALPHA OF SOIL]";

        /// <summary>
        /// cohesion
        /// </summary>
        public const string sAlphaCohesion = "Alfa cohesion";

        /// <summary>
        /// phi
        /// </summary>
        public const string sAlphaPhi = "Alfa phi";

        /// <summary>
        /// pore pressure
        /// </summary>
        public const string sAlphaPorepressure = "Alfa PorePressure";

        /// <summary>
        /// measured Cu
        /// </summary>
        public const string sAlphaMeasuredCu = "Alfa Cu measured";

        /// <summary>
        /// calculated Cu
        /// </summary>
        public const string sAlphaCalculatedCu = "Alfa Cu calculated";

        /// <summary>
        /// stress table
        /// </summary>
        public const string sAlphaStressTable = "Alfa Stress table";

        /// <summary>
        /// cu gradient
        /// </summary>
        public const string sAlphaCuGradient = "Alfa Cu gradient";

        /// <summary>
        /// calculated Cu active
        /// </summary>
        public const string sAlphaCalculatedCuAct = "Alfa Cu calculated active";

        /// <summary>
        /// calculated Cu passive
        /// </summary>
        public const string sAlphaCalculatedCuPas = "Alfa Cu calculated passive";

        /// <summary>
        /// pop
        /// </summary>
        public const string sAlphaPop = "Alfa Pop";

        /// <summary>
        /// end of Alfa of soil
        /// </summary>
        public const string sEndOfSoilAlpha = "[END OF ALPHA OF SOIL]";

        /// <summary>
        /// Begin of Contribution of degree of consolidation
        /// </summary>
        public const string sDOCContribution = "[CONTRIBUTION DEGREE OF CONSOLIDATION]";

        /// <summary>
        /// From layer number
        /// </summary>
        public const string sFromLayerNumber = "layer that caused the presure";

        /// <summary>
        /// degree of conslidation
        /// </summary>
        public const string sAlphaDOCpressure = "Alfa d.o.c. pressure";

        /// <summary>
        /// degree of conslidation
        /// </summary>
        public const string sRelConDOCpressure = "Relative contribution d.o.c. pressure";

        /// <summary>
        /// End of Contribution of degree of consolidation
        /// </summary>
        public const string sEndOfDOCContribution = "[END OF CONTRIBUTION DEGREE OF CONSOLIDATION]";

        /// <summary>
        /// Other contributions data
        /// </summary>
        public const string sOtherContributionData = "[CONTRIBUTION OTHER DATA]";

        /// <summary>
        /// Other contributions data
        /// </summary>
        public const string sAlphaModelFactor = "Alfa model factor";

        /// <summary>
        /// Other contributions data
        /// </summary>
        public const string sRelConModelFactor = "Relative contribution model factor";

        /// <summary>
        /// Other contributions data
        /// </summary>
        public const string sAlphaWaterData = "Alfa water data";

        /// <summary>
        /// Other contributions data
        /// </summary>
        public const string sRelConWaterData = "Relative contribution water data";

        /// <summary>
        /// End of Other contributions data
        /// </summary>
        public const string sEndOfOtherContributionData = "[END OF CONTRIBUTION OTHER DATA]";

        /// <summary>
        /// Results of randomness of water
        /// </summary>
        public const string sProbRandomWater = "[RESULTS OF RANDOMNESS OF WATER]";

        /// <summary>
        /// End of results of randomness of water
        /// </summary>
        public const string sEndOfProbRandomWater = "[END OF RESULTS OF RANDOMNESS OF WATER]";

        /// <summary>
        /// end of Contribution of variables to disturbation of safety factor
        /// </summary>
        public const string sEndOfProbContribution = "[END OF CONTRIBUTION OF VARIABLES TO VARIANCE]";

        /// <summary>
        /// start of strength and load part of the dump
        /// </summary>
        public const string sStrload = "[strength and Loads]";

        /// <summary>
        /// Strength and load
        /// </summary>
        public const string sCohBottom = "CohBottom";

        /// <summary>
        /// Strength and load
        /// </summary>
        public const string sPhiBottom = "PhiBottom";

        /// <summary>
        /// Strength and load
        /// </summary>
        public const string sK0 = "K0";

        /// <summary>
        /// Strength and load
        /// </summary>
        public const string sPoreOnSurface = "PoreOnSurface";

        /// <summary>
        /// Strength and load
        /// </summary>
        public const string sYFrea = "YFrea";

        /// <summary>
        /// Strength and load
        /// </summary>
        public const string sHPoreOnSurface = "HPoreOnSurface";

        /// <summary>
        /// Strength and load
        /// </summary>
        public const string sVPoreOnSurface = "VPoreOnSurface";

        /// <summary>
        /// Strength and load
        /// </summary>
        public const string sWeight = "Weight";

        /// <summary>
        /// Strength and load
        /// </summary>
        public const string sExternalLoad = "ExternalLoad";

        /// <summary>
        /// Strength and load
        /// </summary>
        public const string sPseudoFactor = "PseudoFactor";

        /// <summary>
        /// End strength and load
        /// </summary>
        public const string sEndOfStrload = "[End of Strength and Loads]";

        /// <summary>
        /// start of stress part of the dump
        /// </summary>
        public const string sStress = "[Stresses]";

        /// <summary>
        /// stress
        /// </summary>
        public const string sTotalStress = "TotalStress";

        /// <summary>
        /// stress
        /// </summary>
        public const string sEffectiveStress = "EffectiveStress";

        /// <summary>
        /// stress
        /// </summary>
        public const string sHydrostaticPore = "HydrostaticPore";

        /// <summary>
        /// stress
        /// </summary>
        public const string sExcessPore = "ExcessPore";

        /// <summary>
        /// stress
        /// </summary>
        public const string sAanpasPore = "AanpasPore";

        /// <summary>
        /// stress
        /// </summary>
        public const string sPnLinePore = "PnLinePore";

        /// <summary>
        /// stress
        /// </summary>
        public const string sShearStress = "ShearStress";

        /// <summary>
        /// stress
        /// </summary>
        public const string sNormalStress = "NormalStress";

        /// <summary>
        /// stress
        /// </summary>
        public const string sPreLoadStress = "PreLoadStress";

        /// <summary>
        /// stress
        /// </summary>
        public const string sLoadStress = "LoadStress";

        /// <summary>
        /// stress
        /// </summary>
        public const string sSigmaAlfa = "SigmaAlfa";

        /// <summary>
        /// stress
        /// </summary>
        public const string sWaterLoadStress = "WaterLoadStress";

        /// <summary>
        /// stress
        /// </summary>
        public const string sTotalPore = "TotalPore";

        /// <summary>
        /// end of stress part of dump
        /// </summary>
        public const string sEndOfStress = "[End of Stresses]";
        
        // stress
        /// <summary>
        /// stress
        /// </summary>
        public const string sSigmaWaterQuake = "SigmaWaterQuake";

        /// <summary>
        /// stress
        /// </summary>
        public const string sSigmaSoilQuake = "SigmaSoilQuake";

        /// <summary>
        /// stress
        /// </summary>
        public const string sHorizontalQuakeforce = "HorizontalQuakeforce";

        /// <summary>
        /// stress
        /// </summary>
        public const string sZwaartepunt = "Zwaartepunt";

        // numbers line.
        /// <summary>
        /// slice geometry
        /// </summary>
        public const string sNumbers = "SliceGeometry";

        /// <summary>
        /// stress
        /// </summary>
        public const string sInLayer = "InLayer";

        /// <summary>
        /// stress
        /// </summary>
        public const string sSpanTabel = "SpanTabel";

        /// <summary>
        /// stress
        /// </summary>
        public const string sSoilNumber = "SoilNumber";

        /// <summary>
        /// start of StressSlice part 
        /// </summary>
        public const string sIntersliceF = "[InterSliceForces]";

        /// <summary>
        /// interslice force
        /// </summary>
        public const string sLeftForce = "LeftForce";

        /// <summary>
        /// interslice force
        /// </summary>
        public const string sRightForce = "RightForce";

        /// <summary>
        /// interslice force
        /// </summary>
        public const string sLeftForceY = "LeftForceY";

        /// <summary>
        /// interslice force
        /// </summary>
        public const string sRightforceY = "RightforceY";

        /// <summary>
        /// interslice force
        /// </summary>
        public const string sLeftForceAngle = "LeftForceAngle";

        /// <summary>
        /// interslice force
        /// </summary>
        public const string sRightForceAngle = "RightForceAngle";

        /// <summary>
        /// end of StressSlice part of dump
        /// </summary>
        public const string sEndOfIntersliceF = "[End of InterSliceForces]";

        /// <summary>
        /// start of geotextiles results part of the dump
        /// </summary>
        public const string sGeotextRes = "[Geotextiles]";

        /// <summary>
        /// end of the dump found.
        /// </summary>
        public const string sEndOfDump = "[End of Dump]";

        /// <summary>
        /// end of the dumps found.
        /// </summary>
        public const string sEndOfDumps = "[End of Dumps]";

        /// <summary>
        /// end of the dump file
        /// </summary>
        public const string sLastDumpitem = "[End of Dump File]";

        /// <summary>
        /// String indicating grid id.
        /// </summary>
        public const string GridDataID = "Grid";

        /// <summary>
        /// String indicating X Left.
        /// </summary>
        public const string XLeftTag = "XLeft";

        /// <summary>
        /// String indicating X Right.
        /// </summary>
        public const string XRightTag = "XRight";

        /// <summary>
        /// String indicating Z Bottom.
        /// </summary>
        public const string ZBottomTag = "ZBottom";

        /// <summary>
        /// String indicating Z Top.
        /// </summary>
        public const string ZTopTag = "ZTop";

        /// <summary>
        /// String indicating Z Interval.
        /// </summary>
        public const string ZIntervalTag = "ZInterval";

        /// <summary>
        /// String indicating X Interval.
        /// </summary>
        public const string XIntervalTag = "XInterval";

        /// <summary>
        /// normval file
        /// </summary>
        public static System.IO.Stream lfd;
    }
}
