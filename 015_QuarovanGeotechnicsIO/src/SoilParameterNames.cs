/*
 * Defines the string keys under which soil parameters are stored, as public constants, and builds
 * from them an ordered list of 69 of those keys for callers that walk every parameter. The list is
 * rebuilt by FillNamesList on each read of ParameterNames, so every caller gets its own new List
 * that it can change without affecting other callers or later reads. Five constants are left out
 * of that list: CuTop, CuGradient, MatStrengthType, ProbInputValues and
 * StrengthIncreaseExponentOld. Code that iterates ParameterNames therefore never sees those keys.
 */
using System.Collections.Generic;

namespace Quarovan.Geotechnics.IO
{
    /// <summary>
    /// Class for soil parameter names.
    /// </summary>
    public static class SoilParameterNames
    {
        #region Properties

        /// <summary>
        /// Gets parameter names.
        /// </summary>
        public static IList<string> ParameterNames { get { return FillNamesList(); } }

        #endregion

        #region Public Constants
        /// <summary>
        /// Each constant's value, not its name, is the key that is written and matched. As a C#
        /// const, the value is copied into calling assemblies at build time, so changing it needs
        /// those callers rebuilt and changes which stored entries are found. Most values are the
        /// name with a "Soil" prefix, but not all.
        /// </summary>
        public const string Color = "SoilColor";
        public const string SoilType = "SoilSoilType";
        public const string DiameterD70 = "SoilDiameterD70";
        public const string WhitesConstant = "SoilWhitesConstant";
        public const string BeddingAngle = "SoilBeddingAngle";
        public const string PermeabKx = "SoilPermeabKx";
        public const string IsAquifer = "SoilIsAquifer";
        public const string StdDiameterD70 = "SoilStdDiameterD70";
        public const string DistDiameterD70 = "SoilDistDiameterD70";
        public const string StdPermeabKx = "SoilStdPermeabKx";
        public const string DistPermeabKx = "SoilDistPermeabKx";
        public const string StdWhitesConstant = "SoilStdWhitesConstant";
        public const string DistWhitesConstant = "SoilDistWhitesConstant";
        public const string StdBeddingAngle = "SoilStdBeddingAngle";
        public const string DistBeddingAngle = "SoilDistBeddingAngle";
        /// <summary>
        /// The three AbovePhreaticLevel keys and the three BelowPhreaticLevel keys hold values
        /// built on GamDry and GamWet rather than on their own names, so a search by stored value
        /// has to use those strings.
        /// </summary>
        public const string AbovePhreaticLevel = "SoilGamDry";
        public const string DistAbovePhreaticLevel = "SoilDistGamDry";
        public const string StdAbovePhreaticLevel = "SoilStdGamDry";
        public const string BelowPhreaticLevel = "SoilGamWet";
        public const string DistBelowPhreaticLevel = "SoilDistGamWet";
        public const string StdBelowPhreaticLevel = "SoilStdGamWet";
        public const string OvenDry = "SoilGamOvenDry";
        public const string ExcessPorePressure = "SoilExcessPorePressure";
        public const string PorePressureFactor = "SoilPorePressureFactor";
        public const string Cohesion = "SoilCohesion";
        public const string Phi = "SoilPhi";
        /// <summary>
        /// CuTop and CuGradient are declared but skipped by FillNamesList, so they are absent from
        /// ParameterNames.
        /// </summary>
        public const string CuTop = "SoilCuTop";
        public const string CuGradient = "SoilCuGradient";
        public const string RatioCuPc = "SoilRatioCuPc";
        public const string RatioCuPcPassive = "SoilRatioCuPcPassive";
        public const string RatioCuPcActive = "SoilRatioCuPcActive";
        public const string ShearStrengthModel = "SoilShearStrengthModel";
        /// <summary>
        /// MatStrengthType and ProbInputValues are likewise not added by FillNamesList.
        /// </summary>
        public const string MatStrengthType = "SoilMatStrengthType";
        public const string ProbInputValues = "SoilProbInputValues";
        public const string UseProbDefaults = "SoilUseProbDefaults";
        public const string StdCohesion = "SoilStdCohesion";
        public const string StdPhi = "SoilStdPhi";
        public const string StdPn = "SoilStdPn";
        public const string StdPOP = "SoilStdPOP";
        public const string DistCohesion = "SoilDistCohesion";
        public const string DistPhi = "SoilDistPhi";
        public const string DistStressTable = "SoilDistStressTable";
        public const string DistPn = "SoilDistPn";
        public const string DistPOP = "SoilDistPOP";
        public const string CorrelationCPhi = "SoilCorrelationCPhi";
        public const string POP = "SoilPOP";
        /// <summary>
        /// Only this prefixed value goes into ParameterNames; the unprefixed value in the next
        /// constant is not in the list.
        /// </summary>
        public const string StrengthIncreaseExponent = "SoilStrengthIncreaseExponent";
        //DO NOT RENAME THIS NAME: IT IS USED TO READ OLD FILES!
        public const string StrengthIncreaseExponentOld = "StrengthIncreaseExponent";
        public const string OCR = "SoilOCR";
        public const string DesignPartialCohesion = "SoilDesignPartialCohesion";
        public const string DesignStdCohesion = "SoilDesignStdCohesion";
        public const string DesignPartialPhi = "SoilDesignPartialPhi";
        public const string DesignStdPhi = "SoilDesignStdPhi";
        public const string DesignPartialStressTable = "SoilDesignPartialStressTable";
        public const string DesignStdStressTable = "SoilDesignStdStressTable";
        public const string DesignPartialPOP = "SoilDesignPartialPOP";
        public const string DesignStdPOP = "SoilDesignStdPOP";
        public const string DesignPartialRRatio = "SoilDesignPartialRRatio";
        public const string DesignStdRRatio = "SoilDesignStdRRatio";
        public const string SoilGroup = "SoilSoilGroup";
        public const string UseSoilType = "SoilUseSoilType";
        public const string RRatio = "SoilRRatio";
        public const string StdRRatio = "SoilStdRRatio";
        public const string DistRRatio = "SoilDistRRatio";
        public const string StdRatioCuPc = "SoilStdRatioCuPc";
        public const string DistRatioCuPc = "SoilDistRatioCuPc";
        public const string StressTableName = "SoilStressTableName";
        public const string SuTableName = "SoilSuTableName";
        public const string BondStressTableName = "SoilBondStressTableName";
        /// <summary>
        /// EMod and UsePop (value "IsPopCalculated") lack the "Soil" prefix that most keys here
        /// have. In the built list, EMod sits between DistRatioCuPc and StressTableName, not in
        /// declaration order.
        /// </summary>
        public const string EMod = "EMod";
        public const string DiameterD15 = "SoilDiameterD15";
        public const string DiameterD50 = "SoilDiameterD50";
        public const string Porosity = "SoilPorosity";
        public const string UsePop = "IsPopCalculated";
        #endregion

        #region Methods

        /// <summary>
        /// Allocates and fills a new List on every call, and ParameterNames calls it on each get,
        /// so repeated reads cost one allocation each. The order stays the same between reads.
        /// Index positions follow this initializer, not the declaration order above.
        /// </summary>
        private static List<string> FillNamesList()
        {
            // The 69 entries all have distinct values, so the list holds no duplicate keys, and
            // its Count is 69 on every call.
            return new List<string>
            {
                Color,
                SoilType,
                DiameterD70,
                WhitesConstant,
                BeddingAngle,
                PermeabKx,
                IsAquifer,
                StdDiameterD70,
                DistDiameterD70,
                StdPermeabKx,
                DistPermeabKx,
                StdWhitesConstant,
                DistWhitesConstant,
                StdBeddingAngle,
                DistBeddingAngle,
                AbovePhreaticLevel,
                DistAbovePhreaticLevel,
                StdAbovePhreaticLevel,
                BelowPhreaticLevel,
                DistBelowPhreaticLevel,
                StdBelowPhreaticLevel,
                OvenDry,
                ExcessPorePressure,
                PorePressureFactor,
                Cohesion,
                Phi,
                RatioCuPc,
                RatioCuPcPassive,
                RatioCuPcActive,
                ShearStrengthModel,
                UseProbDefaults,
                StdCohesion,
                StdPhi,
                StdPn,
                StdPOP,
                DistCohesion,
                DistPhi,
                DistStressTable,
                DistPn,
                DistPOP,
                CorrelationCPhi,
                POP,
                StrengthIncreaseExponent,
                OCR,
                DesignPartialCohesion,
                DesignStdCohesion,
                DesignPartialPhi,
                DesignStdPhi,
                DesignPartialStressTable,
                DesignStdStressTable,
                DesignPartialPOP,
                DesignStdPOP,
                DesignPartialRRatio,
                DesignStdRRatio,
                SoilGroup,
                UseSoilType,
                RRatio,
                StdRRatio,
                DistRRatio,
                StdRatioCuPc,
                DistRatioCuPc,
                EMod,
                StressTableName,
                SuTableName,
                BondStressTableName,
                DiameterD15,
                DiameterD50,
                Porosity,
                UsePop
            };
        }

        #endregion
    }
}
