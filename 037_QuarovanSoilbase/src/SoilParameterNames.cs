/*
 * Defines the string keys that name soil parameters, with one public constant per parameter, and
 * exposes the set of those keys through ParameterNames. Each read of ParameterNames calls
 * FillNamesList, which builds a fresh list from the constants in their declaration order. Most
 * keys are the member name with a "Soil" prefix, but several are not, so callers should use the
 * constant rather than build a key from a member name. No state is shared between reads.
 */
namespace Quarovan.Soilbase
{
    using System.Collections.Generic;

    /// <summary>
    /// Parameter names name mapping.
    /// </summary>
    public static class SoilParameterNames
    {
        /// <summary>
        /// Because these are const, each value is copied into every assembly that uses it at
        /// compile time, so changing a key string means those callers must be recompiled too. No
        /// two constants here share a value, which lets each string act as a unique lookup name.
        /// </summary>
        public const string Color = "SoilColor";
        /// <summary>
        /// The prefix is added even when the member name already starts with Soil, which gives
        /// "SoilSoilType"; SoilGroup becomes "SoilSoilGroup" in the same way.
        /// </summary>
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
        /// Here the key does not follow the member name: AbovePhreaticLevel maps to "SoilGamDry",
        /// BelowPhreaticLevel to "SoilGamWet" and OvenDry to "SoilGamOvenDry".
        /// </summary>
        public const string AbovePhreaticLevel = "SoilGamDry";
        public const string BelowPhreaticLevel = "SoilGamWet";
        public const string OvenDry = "SoilGamOvenDry";
        public const string ExcessPorePressure = "SoilExcessPorePressure";
        public const string PorePressureFactor = "SoilPorePressureFactor";
        public const string Cohesion = "SoilCohesion";
        public const string Phi = "SoilPhi";
        /// <summary>
        /// CuTop and CuGradient, like MatStrengthType and ProbInputValues below, have keys here but
        /// are not added by FillNamesList, so a loop over ParameterNames does not visit them.
        /// </summary>
        public const string CuTop = "SoilCuTop";
        public const string CuGradient = "SoilCuGradient";
        public const string RatioCuPc = "SoilRatioCuPc";
        public const string RatioCuPcPassive = "SoilRatioCuPcPassive";
        public const string RatioCuPcActive = "SoilRatioCuPcActive";
        public const string ShearStrengthModel = "SoilShearStrengthModel";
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
        /// Unlike most keys, this one and EMod carry no "Soil" prefix, so the value is exactly the
        /// member name.
        /// </summary>
        public const string StrengthIncreaseExponent = "StrengthIncreaseExponent";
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
    	public const string EMod = "EMod";

        /// <summary>
        /// Gets the names of all available parameters.
        /// </summary>
        public static IList<string> ParameterNames
        {
            // Each get calls FillNamesList again, so two reads return separate list instances. A
            // caller may add or remove entries without affecting later reads, at the cost of one
            // allocation per access.
            get
            {
                return FillNamesList();
            }
        }

        /// <summary>
        /// Fills the names list.
        /// </summary>
        /// <returns>The filled list.</returns>
        private static List<string> FillNamesList()
        {
            // Entries follow the declaration order of the constants and skip the four that are not
            // listed, which gives 56 names in all. A new constant must also get an entry here if
            // it should appear in ParameterNames.
            var namesList = new List<string>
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
                                    BelowPhreaticLevel, 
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
                                    EMod                                                  
                                };
            // The list is returned as a mutable List<string> that belongs only to this caller.
            return namesList;
        }
    }
}
