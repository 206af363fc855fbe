/*
 * Holds the fixed numbers and strings that the stability code shares: limits and counts, iteration
 * caps, convergence and geometry tolerances, file extensions, view captions, text keys and
 * bracketed section markers. One shared stream field is the only member that is not a compile-time
 * constant, so the class has no behaviour and needs no call order. C# copies const values into
 * each assembly that uses them when it is compiled, so a changed value reaches other assemblies
 * only after they are rebuilt. The System.IO import is needed only for that field's Stream type.
 */
using System.IO;

namespace Quarovan.Stability
{
    /// <summary>
    /// The class is public and non-static, so it can be instantiated, but an instance carries
    /// nothing: const members are reached through the type name, and the static field is one value
    /// shared by all code.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// 1.7e308 is just below double.MaxValue (about 1.797e308), so it is finite and compares
        /// normally, but multiplying it by more than about 1.06 overflows to positive infinity.
        /// </summary>
        public const double CMaxDouble = 1.7e308;
        public const int CStudentLimitMaxLayerCount = 3;
        public const int CStudentLimitMaxPointsPerBoundary = 15;
        public const int CMaxSlices = 999;
        public const int CStriveSlices = 50;
        public const int CStriveSpencer = 50;
        public const int CStriveLift = 50;
        public const double CModFactVan = 1.05;
        public const int CMaxDumps = 7;
        public const int CMaxZones = 6;
        public const int CMaxCircles = 100000;
        public const int CMinCircles = 1;
        public const int CMaxSlipPoints = 100;
        public const int CMaxGridTotal = 4000;
        public const int CMinGridTotal = 1;
        public const int CMaxIter = 15;
        public const int CMaxSpencerIterations = 30;
        /// <summary>
        /// Both rest criteria are 0.001, ten times tighter than CEpsForce and CEpsMom (0.01)
        /// further down, so the two pairs are not interchangeable.
        /// </summary>
        public const double CRestForceCriterium = 0.001;
        public const double CRestMomCriterium = 0.001;
        /// <summary>
        /// CSameSliceDist has the same value as CGeoAccu, 0.001, but it is a separate constant, so
        /// changing one does not change the other.
        /// </summary>
        public const double CSameSliceDist = 0.001;
        /// <summary>
        /// For scale, CMaxGridN squared is 50 × 50 = 2500, which is under the 4000 of
        /// CMaxGridTotal. CMinNTan is 0 while CMinGridN is 1.
        /// </summary>
        public const int CMaxGridN = 50;
        public const int CMinGridN = 1;
        public const int CMaxNTan = 50;
        public const int CMinNTan = 0;
        public const int CMaxLoads = 10;
        public const int CMaxStochasticWaters = 4;
        public const int CMaxGeotextiles = 10;
        public const int CMaxForbiddenLines = 10;
        public const int CMaxStressTables = 1000;
        public const int CMaxSoilGroups = 100;
        public const double CNormValue = 100;
        public const int CMaxStd = 11;
        public const int CMaxIntersect = 10;
        public const double CFMinStart = 9999.999;
        public const double CRMinStart = 99.99;
        /// <summary>
        /// CEpsFmin (1e-3) is ten times CEpsMin (1e-4).
        /// </summary>
        public const double CEpsFmin = 1e-3;
        public const double CEpsMin = 1e-4;
        public const double CEpsForce = 0.01;
        public const double CEpsMom = 0.01;
        public const double CMinRotation = 0.000001;
        /// <summary>
        /// This is π/180, so multiplying an angle in degrees by it gives radians; for example, 30 ×
        /// CRad ≈ 0.5236.
        /// </summary>
        public const double CRad = 0.017453292519943295;
        /// <summary>
        /// At 1e-9, CAlmostZero is many orders below the geometry tolerances that follow (1e-3 and
        /// 5e-4), so the two kinds of tolerance cannot stand in for each other.
        /// </summary>
        public const double CAlmostZero = 1E-09;
        public const double CGeoAccu = 1e-3;
        /// <summary>
        /// CGeoEps, 0.0005, is exactly half of CGeoAccu.
        /// </summary>
        public const double CGeoEps = 0.0005;
        public const double CVerticalAccu = 0.01;
        public const double CGeometryExtension = 1000;
        /// <summary>
        /// At just under 1e8, CMaxCoor is far below CMaxDouble, so coordinates bounded by it stay
        /// well clear of overflow.
        /// </summary>
        public const double CMaxCoor = 99999999.999;
        /// <summary>
        /// These two bounds are ints, 0 and 100, so comparing a double with them widens the int,
        /// and a fractional bound cannot be expressed here.
        /// </summary>
        public const int CMinGamWater = 0;
        public const int CMaxGamWater = 100;

        /// <summary>
        /// Each extension includes its leading dot, which is the same form Path.GetExtension
        /// returns, so it can be compared with that result or appended to a file name as is.
        /// </summary>
        public const string CDumpEx = ".std";
        public const string CWaterEx = ".sed";
        public const string CMLiftEx = ".lii";
        public const string CZoneEx = ".stz";
        public const string CPCRingEx = ".pcr";
        public const string CMStabEx = ".sti";
        /// <summary>
        /// The view captions and CCalculated are plain text with spaces and capitals, so a change
        /// here alters every string built from them and every comparison made against them.
        /// </summary>
        public const string CCalculated = "Calculated";
        public const string CInputViewString = "Graphic input";
        public const string CStressesResultsViewString = "Results Graph";
        public const string CSafetyViewString = "Safety overview";
        public const string CIsolinesViewString = "FMin grid";
        /// <summary>
        /// CMaxStressTablePoints (100) is a separate limit from CMaxStressTables (1000) above.
        /// </summary>
        public const int CMaxStressTablePoints = 100;

        /// <summary>
        /// These are short keys without brackets, unlike the section markers below. Some hold text
        /// that differs from the constant's name; for example, sDOC holds "DegreeofCons.".
        /// </summary>
        public const string sPnlevel = "PnLevel";
        public const string sCohesion = "Cohesion";
        public const string sPhi = "Phi";
        public const string sCu = "Cu";
        public const string sCugrad = "CuGrad";
        public const string sRatioCuPc = "CuRatio";
        public const string sPassiveRatioCuPc = "CuRatioPas";
        public const string sActiveRatioCuPc = "CuRatioAct";
        public const string sPop = "Pop";
        public const string sStressTablefactor = "StressTabFac";
        public const string sStressTableNormvalue = "StressTabNorm";
        public const string sDOC = "DegreeofCons.";
        public const string sLimitVal = "LimitValue";
        /// <summary>
        /// Outcome texts whose exact spelling is part of the value, so code that matches on them
        /// should use these constants rather than strings typed again.
        /// </summary>
        public const string cNoEntryPointFound = "No entree Point found";
        public const string cNoExitPointFound = "No exit Point found";
        public const string cEntryPointTooHigh = "Entry Point too High";
        public const string cExitPointTooHigh = "Exit Point too High";
        public const string cIntersectsForbiddenLine = "Intersects Forbidden Line";
        public const string cSucces = "Succes";
        /// <summary>
        /// Section markers mostly come in pairs, with an opening bracketed name and a matching end
        /// name, as sInputFile and sEndOfInputFile do.
        /// </summary>
        public const string sInputFile = "[Input Data]";
        public const string sEndOfInputFile = "[End of Input Data]";
        public const string sCalculationType = "[CALCULATION TYPE]";
        public const string sCalculationStandard = "Standard";
        public const string sCalculationProbabilistic = "Probabilistic";
        public const string sEndOfCalculationType = "[END OF CALCULATION TYPE]";

        /// <summary>
        /// Not every opening marker here has an end partner: sSeep, sNewZone, sRefineResults,
        /// sCalcside and sGeotextRes have none.
        /// </summary>
        public const string sSeep = "[MSeepfile]";
        public const string sNewZone = "[RestProfile]";
        public const string sCircelResults = "[CircleResults]";
        public const string sEndOfCircelResults = "[End of CircleResults]";
        public const string sRefineResults = "[RefinementResults]";
        public const string sCalcside = "[CalculationSide]";
        public const string sDumps = "[Dumps]";
        public const string sDump = "[Dump]";
        public const string sDumpHeader = "[Dump Header]";
        public const string sEndOfDumpHeader = "[End Of Dump Header]";
        public const string sColumnIndication = "[Column Indication]";
        public const string sEndOfColumnIndication = "[End of Column Indication]";
        public const string sCalculationTime = "[CALCULATION TIME]";
        public const string sEndOfCalculationTime = "[END OF CALCULATION TIME]";
        public const string sData = "[Data]";
        public const string sEndOfData = "[End of Data]";
        /// <summary>
        /// These three are plain method labels without brackets.
        /// </summary>
        public const string sBishop = "Bishop";
        public const string sLift = "Lift";
        public const string sLiftSp = "LiftSpencer";
        /// <summary>
        /// Six coordinate keys sit between the slice geometry markers. Their first letters mix
        /// lower and upper case, and any match on them sees that exact casing.
        /// </summary>
        public const string sSliceGeom = "[SliceGeometry]";
        public const string sxRight = "xRight";
        public const string sxLeft = "xLeft";
        public const string syBottomRight = "yBottomRight";
        public const string sYBottomLeft = "YBottomLeft";
        public const string syTopRight = "yTopRight";
        public const string sYTopLeft = "YTopLeft";
        public const string sendofSliceGeom = "[End of SliceGeometry]";

        /// <summary>
        /// Labels in the zone results block are free text with spaces, unlike the single-word keys
        /// elsewhere.
        /// </summary>
        public const string sZoneCircelResults = "[ZONE RESULTS]";
        public const string sZone = "Zone number";
        public const string sSafe = "Stability factor";
        public const string sXEntry = "Entry point circle";
        public const string sX1 = "X-Centrepoint";
        public const string sY1 = "Y-Centrepoint";
        public const string sr1 = "Radius";
        public const string sx2 = "X-Second centre point";
        public const string sy2 = "Y-Second centre point";
        public const string sr2 = "Second Radius";
        public const string sBeta = "Beta";
        public const string slevel = "Water level";
        public const string sSlice = "Number of slices";
        public const string sMeanValRelIndex = "Beta mean value";
        public const string sRotatedSafety = "Rotated safety";
        public const string sRotatedAngle = "Rotated angle in radians";
        public const string sDumpName = "Dump name";

        public const string sEndOfZoneCircelResults = "[END OF ZONE RESULTS]";

        /// <summary>
        /// Smaller marker pairs for soil, degree of consolidation, other data and water randomness
        /// lie between this marker and sEndOfProbContribution at the end of the group.
        /// </summary>
        public const string sProbContribution = "[CONTRIBUTION OF VARIABLES TO VARIANCE]";
        public const string sSoilContribution = "[CONTRIBUTION OF SOIL]";
        public const string sEndOfSoilContribution = "[END OF CONTRIBUTION OF SOIL]";
        public const string sLayerNumber = "layer number";
        public const string sRelConCohesion = "Relative contribution cohesion";
        public const string sRelConPhi = "Relative contribution phi";
        public const string sRelConPorepressure = "Relative contribution PorePressure";
        public const string sRelConMeasuredCu = "Relative contribution Cu measured";
        public const string sRelConCalculatedCu = "Relative contribution Cu calculated";
        public const string sRelConStressTable = "Relative contribution Stress table";
        public const string sRelConCuGradient = "Relative contribution Cu Gradient";
        public const string sRelConCalculatedCuAct = "Relative contribution Cu calculated active";
        public const string sRelConCalculatedCuPas = "Relative contribution Cu calculated passive";
        public const string sRelConPop = "Relative contribution Pop";
        public const string sSoilAlpha = "[ALPHA OF SOIL]";
        public const string sAlphaCohesion = "Alfa cohesion";
        public const string sAlphaPhi = "Alfa phi";
        public const string sAlphaPorepressure = "Alfa PorePressure";
        public const string sAlphaMeasuredCu = "Alfa Cu measured";
        public const string sAlphaCalculatedCu = "Alfa Cu calculated";
        public const string sAlphaStressTable = "Alfa Stress table";
        public const string sAlphaCuGradient = "Alfa Cu gradient";
        public const string sAlphaCalculatedCuAct = "Alfa Cu calculated active";
        public const string sAlphaCalculatedCuPas = "Alfa Cu calculated passive";
        public const string sAlphaPop = "Alfa Pop";
        public const string sEndOfSoilAlpha = "[END OF ALPHA OF SOIL]";
        public const string sDOCContribution = "[CONTRIBUTION DEGREE OF CONSOLIDATION]";
        public const string sFromLayerNumber = "layer that caused the presure";
        public const string sAlphaDOCpressure = "Alfa d.o.c. pressure";
        public const string sRelConDOCpressure = "Relative contribution d.o.c. pressure";
        public const string sEndOfDOCContribution = "[END OF CONTRIBUTION DEGREE OF CONSOLIDATION]";
        public const string sOtherContributionData = "[CONTRIBUTION OTHER DATA]";
        public const string sAlphaModelFactor = "Alfa model factor";
        public const string sRelConModelFactor = "Relative contribution model factor";
        public const string sAlphaWaterData = "Alfa water data";
        public const string sRelConWaterData = "Relative contribution water data";
        public const string sEndOfOtherContributionData = "[END OF CONTRIBUTION OTHER DATA]";
        public const string sProbRandomWater = "[RESULTS OF RANDOMNESS OF WATER]";
        public const string sEndOfProbRandomWater = "[END OF RESULTS OF RANDOMNESS OF WATER]";
        public const string sEndOfProbContribution = "[END OF CONTRIBUTION OF VARIABLES TO VARIANCE]";

        /// <summary>
        /// The opening marker has a lower-case "strength", while its end marker capitalises it;
        /// each string must be used exactly as written.
        /// </summary>
        public const string sStrload = "[strength and Loads]";
        public const string sCohBottom = "CohBottom";
        public const string sPhiBottom = "PhiBottom";
        public const string sK0 = "K0";
        public const string sPoreOnSurface = "PoreOnSurface";
        public const string sYFrea = "YFrea";
        public const string sHPoreOnSurface = "HPoreOnSurface";
        public const string sVPoreOnSurface = "VPoreOnSurface";
        public const string sWeight = "Weight";
        public const string sExternalLoad = "ExternalLoad";
        public const string sPseudoFactor = "PseudoFactor";
        public const string sEndOfStrload = "[End of Strength and Loads]";
        public const string sStress = "[Stresses]";
        public const string sTotalStress = "TotalStress";
        public const string sEffectiveStress = "EffectiveStress";
        public const string sHydrostaticPore = "HydrostaticPore";
        public const string sExcessPore = "ExcessPore";
        public const string sAanpasPore = "AanpasPore";
        public const string sPnLinePore = "PnLinePore";
        public const string sShearStress = "ShearStress";
        public const string sNormalStress = "NormalStress";
        public const string sPreLoadStress = "PreLoadStress";
        public const string sLoadStress = "LoadStress";
        public const string sSigmaAlfa = "SigmaAlfa";
        public const string sWaterLoadStress = "WaterLoadStress";
        public const string sTotalPore = "TotalPore";
        public const string sEndOfStress = "[End of Stresses]";
        public const string sSigmaWaterQuake = "SigmaWaterQuake";
        public const string sSigmaSoilQuake = "SigmaSoilQuake";
        public const string sHorizontalQuakeforce = "HorizontalQuakeforce";
        public const string sZwaartepunt = "Zwaartepunt";
        public const string sNumbers = "SliceGeometry";
        public const string sInLayer = "InLayer";
        public const string sSpanTabel = "SpanTabel";
        public const string sSoilNumber = "SoilNumber";
        public const string sIntersliceF = "[InterSliceForces]";
        public const string sLeftForce = "LeftForce";
        public const string sRightForce = "RightForce";
        public const string sLeftForceY = "LeftForceY";
        public const string sRightforceY = "RightforceY";
        public const string sLeftForceAngle = "LeftForceAngle";
        public const string sRightForceAngle = "RightForceAngle";
        public const string sEndOfIntersliceF = "[End of InterSliceForces]";
        public const string sGeotextRes = "[Geotextiles]";
        public const string sEndOfDump = "[End of Dump]";
        public const string sEndOfDumps = "[End of Dumps]";
        /// <summary>
        /// sLastDumpitem has the form of an end marker but no opening partner.
        /// </summary>
        public const string sLastDumpitem = "[End of Dump File]";

        /// <summary>
        /// The only mutable member is a single static Stream shared by every user of the class. It
        /// is null until some code assigns it, and nothing in this class opens, flushes or disposes
        /// it.
        /// </summary>
        public static Stream lfd;

        // Xml serialization tags.
        public const string GridDataID = "Grid";
        /// <summary>
        /// GridDataID holds the element name "Grid", and each tag's text equals its constant's name
        /// without the Tag suffix.
        /// </summary>
        public const string XLeftTag = "XLeft";
        public const string XRightTag = "XRight";
        public const string ZBottomTag = "ZBottom";
        public const string ZTopTag = "ZTop";
        public const string ZIntervalTag = "ZInterval";
        public const string XIntervalTag = "XInterval";
    }
}
