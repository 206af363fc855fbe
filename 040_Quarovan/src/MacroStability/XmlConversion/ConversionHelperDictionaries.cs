/*
 * Translates enum values between the calculation's domain types and the generated enum types of
 * the input XML, the output XML and the waternet creator output XML. The class has no methods.
 * Callers pick a table and look a value up. A value with no entry throws KeyNotFoundException
 * through the indexer, or returns false through TryGetValue. Each table is a static readonly
 * ConcurrentDictionary, filled once during type initialization by copying a Dictionary collection
 * initializer, so a repeated key in any initializer makes the first access to the class fail with
 * a TypeInitializationException. Most categories come as a pair of mutually inverse tables, but
 * the search algorithm and message type tables fold several values onto one, so translating there
 * and back does not always return the starting value.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Quarovan.MacroStability.XmlConversion
{
    /// <summary>
    /// Class with static constants containing dictionaries which translate between the domain enum
    /// and the enum used in the input and output XML
    /// </summary>
    public static class ConversionHelperDictionaries
    {
        #region Shear Strength Method

        /// <summary>
        /// Maps the four domain shear strength models to the input XML type, each to the member of
        /// the same name. The table at 25 maps the same four back, so a value sent to XML and read
        /// back ends where it started. If a member is added to either enum, both tables of the pair
        /// need an entry. Without one, an indexer lookup for it throws KeyNotFoundException instead
        /// of producing a default.
        /// </summary>
        internal static readonly ConcurrentDictionary<Geo.Common.Geometry.ShearStrengthModel, Io.XmlInput.ShearStrengthModelType> ShearStrengthDomainToXmlInputTranslationTable =
            new ConcurrentDictionary<Geo.Common.Geometry.ShearStrengthModel, Io.XmlInput.ShearStrengthModelType>(
                new Dictionary<Geo.Common.Geometry.ShearStrengthModel, Io.XmlInput.ShearStrengthModelType>
                {
                    { Geo.Common.Geometry.ShearStrengthModel.MohrCoulomb, Io.XmlInput.ShearStrengthModelType.MohrCoulomb },
                    { Geo.Common.Geometry.ShearStrengthModel.SuTable, Io.XmlInput.ShearStrengthModelType.SuTable },
                    { Geo.Common.Geometry.ShearStrengthModel.SigmaTauTable, Io.XmlInput.ShearStrengthModelType.SigmaTauTable },
                    { Geo.Common.Geometry.ShearStrengthModel.Shansep, Io.XmlInput.ShearStrengthModelType.Shansep }
                });

        /// <summary>
        /// Inverse of the domain-to-input table above, with the same four one-to-one entries. Any
        /// input XML value outside MohrCoulomb, SuTable, SigmaTauTable and Shansep has no domain
        /// counterpart here. A lookup for such a value fails rather than falling back to some
        /// model. The trailing comma after the last entry is allowed by C# initializer syntax and
        /// changes nothing.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.ShearStrengthModelType, Geo.Common.Geometry.ShearStrengthModel> ShearStrengthXmlInputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlInput.ShearStrengthModelType, Geo.Common.Geometry.ShearStrengthModel>(
                new Dictionary<Io.XmlInput.ShearStrengthModelType, Geo.Common.Geometry.ShearStrengthModel>
                {
                    { Io.XmlInput.ShearStrengthModelType.MohrCoulomb, Geo.Common.Geometry.ShearStrengthModel.MohrCoulomb },
                    { Io.XmlInput.ShearStrengthModelType.SuTable, Geo.Common.Geometry.ShearStrengthModel.SuTable },
                    { Io.XmlInput.ShearStrengthModelType.SigmaTauTable, Geo.Common.Geometry.ShearStrengthModel.SigmaTauTable },
                    { Io.XmlInput.ShearStrengthModelType.Shansep, Geo.Common.Geometry.ShearStrengthModel.Shansep },
                });

        /// <summary>
        /// Targets Io.XmlOutput.ShearStrengthModelType, which is a different type from the input
        /// XML enum even though the member names are the same. That is why a separate table is
        /// needed rather than reusing the one at 15. Entries are listed in a different order than
        /// at 15, but dictionary lookup ignores insertion order, so the mapping is the same four
        /// name-to-name pairs.
        /// </summary>
        internal static readonly ConcurrentDictionary<Geo.Common.Geometry.ShearStrengthModel, Io.XmlOutput.ShearStrengthModelType> ShearStrengthDomainToXmlOutputTranslationTable =
            new ConcurrentDictionary<Geo.Common.Geometry.ShearStrengthModel, Io.XmlOutput.ShearStrengthModelType>(
                new Dictionary<Geo.Common.Geometry.ShearStrengthModel, Io.XmlOutput.ShearStrengthModelType>
                {
                    { Geo.Common.Geometry.ShearStrengthModel.MohrCoulomb, Io.XmlOutput.ShearStrengthModelType.MohrCoulomb },
                    { Geo.Common.Geometry.ShearStrengthModel.SuTable, Io.XmlOutput.ShearStrengthModelType.SuTable },
                    { Geo.Common.Geometry.ShearStrengthModel.Shansep, Io.XmlOutput.ShearStrengthModelType.Shansep },
                    { Geo.Common.Geometry.ShearStrengthModel.SigmaTauTable, Io.XmlOutput.ShearStrengthModelType.SigmaTauTable }
                });

        /// <summary>
        /// Reverse of the output table at 35: the four output XML shear strength values map back to
        /// the domain model of the same name. Together with 35 it forms an exact round trip for
        /// these four values. For example, Shansep goes to output Shansep, which comes back as
        /// domain Shansep.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlOutput.ShearStrengthModelType, Geo.Common.Geometry.ShearStrengthModel> ShearStrengthXmlOutputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlOutput.ShearStrengthModelType, Geo.Common.Geometry.ShearStrengthModel>(
                new Dictionary<Io.XmlOutput.ShearStrengthModelType, Geo.Common.Geometry.ShearStrengthModel>
                {
                    { Io.XmlOutput.ShearStrengthModelType.MohrCoulomb, Geo.Common.Geometry.ShearStrengthModel.MohrCoulomb },
                    { Io.XmlOutput.ShearStrengthModelType.SuTable, Geo.Common.Geometry.ShearStrengthModel.SuTable },
                    { Io.XmlOutput.ShearStrengthModelType.Shansep, Geo.Common.Geometry.ShearStrengthModel.Shansep },
                    { Io.XmlOutput.ShearStrengthModelType.SigmaTauTable, Geo.Common.Geometry.ShearStrengthModel.SigmaTauTable }
                });
        #endregion

        #region Search Algorithm

        /// <summary>
        /// Maps the five domain search algorithms to the input XML type. The XML enum also has
        /// combined values ending in AndLevenbergMarquardt, but nothing here produces them. Input
        /// XML written through this table can therefore only contain the five plain values
        /// Beeswarm, Genetic, Grid, LevenbergMarquardt and Single.
        /// </summary>
        internal static readonly ConcurrentDictionary<Data.SearchAlgorithm, Io.XmlInput.SearchAlgorithmType> SearchAlgorithmDomainToXmlInputTranslationTable =
            new ConcurrentDictionary<Data.SearchAlgorithm, Io.XmlInput.SearchAlgorithmType>(
                new Dictionary<Data.SearchAlgorithm, Io.XmlInput.SearchAlgorithmType>
                {
                    { Data.SearchAlgorithm.Beeswarm, Io.XmlInput.SearchAlgorithmType.Beeswarm },
                    { Data.SearchAlgorithm.Genetic, Io.XmlInput.SearchAlgorithmType.Genetic },
                    { Data.SearchAlgorithm.Grid, Io.XmlInput.SearchAlgorithmType.Grid },
                    { Data.SearchAlgorithm.LevenbergMarquardt, Io.XmlInput.SearchAlgorithmType.LevenbergMarquardt },
                    { Data.SearchAlgorithm.Single, Io.XmlInput.SearchAlgorithmType.Single }
                });

        /// <summary>
        /// Has eight entries against five targets. Each combined XML value collapses onto its base
        /// algorithm, so BeeswarmAndLevenbergMarquardt, GeneticAndLevenbergMarquardt and
        /// GridAndLevenbergMarquardt become Beeswarm, Genetic and Grid. Worked trace: input
        /// GridAndLevenbergMarquardt becomes domain Grid, and the table at 58 turns that back into
        /// plain Grid. The combined part does not survive a round trip through these two tables,
        /// and this table alone does not carry it anywhere.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.SearchAlgorithmType, Data.SearchAlgorithm> SearchAlgorithmXmlInputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlInput.SearchAlgorithmType, Data.SearchAlgorithm>(
                new Dictionary<Io.XmlInput.SearchAlgorithmType, Data.SearchAlgorithm>
                {
                    { Io.XmlInput.SearchAlgorithmType.Beeswarm, Data.SearchAlgorithm.Beeswarm },
                    { Io.XmlInput.SearchAlgorithmType.BeeswarmAndLevenbergMarquardt, Data.SearchAlgorithm.Beeswarm },
                    { Io.XmlInput.SearchAlgorithmType.Genetic, Data.SearchAlgorithm.Genetic },
                    { Io.XmlInput.SearchAlgorithmType.GeneticAndLevenbergMarquardt, Data.SearchAlgorithm.Genetic },
                    { Io.XmlInput.SearchAlgorithmType.Grid, Data.SearchAlgorithm.Grid },
                    { Io.XmlInput.SearchAlgorithmType.GridAndLevenbergMarquardt, Data.SearchAlgorithm.Grid },
                    { Io.XmlInput.SearchAlgorithmType.LevenbergMarquardt, Data.SearchAlgorithm.LevenbergMarquardt },
                    { Io.XmlInput.SearchAlgorithmType.Single, Data.SearchAlgorithm.Single }
                });

        #endregion

        #region Initialize PopulationMethod
        /// <summary>
        /// Maps the two domain population initialization methods, Uniform and Parabolic, to the
        /// input XML type with the same member names. A domain value outside these two has no XML
        /// form, and an indexer lookup for it throws.
        /// </summary>
        internal static readonly ConcurrentDictionary<SearchAlgorithms.InitializePopulationMethod, Io.XmlInput.InitializePopulationMethodType> PopulationMethodDomainToXmlInputTranslationTable =
            new ConcurrentDictionary<SearchAlgorithms.InitializePopulationMethod, Io.XmlInput.InitializePopulationMethodType>(
                new Dictionary<SearchAlgorithms.InitializePopulationMethod, Io.XmlInput.InitializePopulationMethodType>
                {
                    { SearchAlgorithms.InitializePopulationMethod.Uniform, Io.XmlInput.InitializePopulationMethodType.Uniform },
                    { SearchAlgorithms.InitializePopulationMethod.Parabolic, Io.XmlInput.InitializePopulationMethodType.Parabolic }
                });

        /// <summary>
        /// Reverse of the table above: XML Uniform and Parabolic go back to the domain methods of
        /// the same name. The two tables are exact inverses, so translating either way and back
        /// returns the starting value.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.InitializePopulationMethodType, SearchAlgorithms.InitializePopulationMethod> PopulationMethodXmlToDomainInputTranslationTable =
            new ConcurrentDictionary<Io.XmlInput.InitializePopulationMethodType, SearchAlgorithms.InitializePopulationMethod>(
                new Dictionary<Io.XmlInput.InitializePopulationMethodType, SearchAlgorithms.InitializePopulationMethod>
                {
                    { Io.XmlInput.InitializePopulationMethodType.Uniform, SearchAlgorithms.InitializePopulationMethod.Uniform },
                    { Io.XmlInput.InitializePopulationMethodType.Parabolic, SearchAlgorithms.InitializePopulationMethod.Parabolic }
                });
        #endregion

        #region Stability Model

        /// <summary>
        /// Maps the four domain stability models (Bishop, UpliftVan, Spencer, Fellenius) to the
        /// input XML StabilityModelOption. This is a one-to-one, name-to-name mapping. Any other
        /// Data.ModelOptions value has no entry, so an indexer lookup for it throws
        /// KeyNotFoundException.
        /// </summary>
        internal static readonly ConcurrentDictionary<Data.ModelOptions, Io.XmlInput.StabilityModelOption> StabilityModelDomainToXmlInputTranslationTable =
            new ConcurrentDictionary<Data.ModelOptions, Io.XmlInput.StabilityModelOption>(
                new Dictionary<Data.ModelOptions, Io.XmlInput.StabilityModelOption>
                {
                    { Data.ModelOptions.Bishop, Io.XmlInput.StabilityModelOption.Bishop },
                    { Data.ModelOptions.UpliftVan, Io.XmlInput.StabilityModelOption.UpliftVan },
                    { Data.ModelOptions.Spencer, Io.XmlInput.StabilityModelOption.Spencer },
                    { Data.ModelOptions.Fellenius, Io.XmlInput.StabilityModelOption.Fellenius }
                });

        /// <summary>
        /// Inverse of the input table at 105, with the same four models. Reading an input XML model
        /// option through this table and writing it back through 105 returns the original XML
        /// value.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.StabilityModelOption, Data.ModelOptions> StabilityModelXmlToDomainInputTranslationTable =
            new ConcurrentDictionary<Io.XmlInput.StabilityModelOption, Data.ModelOptions>(
                new Dictionary<Io.XmlInput.StabilityModelOption, Data.ModelOptions>
                {
                    { Io.XmlInput.StabilityModelOption.Bishop, Data.ModelOptions.Bishop },
                    { Io.XmlInput.StabilityModelOption.UpliftVan, Data.ModelOptions.UpliftVan },
                    { Io.XmlInput.StabilityModelOption.Spencer, Data.ModelOptions.Spencer },
                    { Io.XmlInput.StabilityModelOption.Fellenius, Data.ModelOptions.Fellenius }
                });

        /// <summary>
        /// Targets Io.XmlOutput.StabilityModelOption, a type distinct from the input XML option at
        /// 105 despite the shared name. The fully qualified type names keep the two apart. The four
        /// entries mirror 105 member for member.
        /// </summary>
        internal static readonly ConcurrentDictionary<Data.ModelOptions, Io.XmlOutput.StabilityModelOption> StabilityModelDomainToXmlOutputTranslationTable =
            new ConcurrentDictionary<Data.ModelOptions, Io.XmlOutput.StabilityModelOption>(
                new Dictionary<Data.ModelOptions, Io.XmlOutput.StabilityModelOption>
                {
                    { Data.ModelOptions.Bishop, Io.XmlOutput.StabilityModelOption.Bishop },
                    { Data.ModelOptions.UpliftVan, Io.XmlOutput.StabilityModelOption.UpliftVan },
                    { Data.ModelOptions.Spencer, Io.XmlOutput.StabilityModelOption.Spencer },
                    { Data.ModelOptions.Fellenius, Io.XmlOutput.StabilityModelOption.Fellenius }
                });

        /// <summary>
        /// Reverse of the output table at 125: the four output XML stability models map back to the
        /// domain. The extra indentation of this initializer is only layout. The content has the
        /// same shape as the other tables: a Dictionary copied into the ConcurrentDictionary at
        /// type initialization.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlOutput.StabilityModelOption, Data.ModelOptions> StabilityModelXmlToDomainOutputTranslationTable =
                new ConcurrentDictionary<Io.XmlOutput.StabilityModelOption, Data.ModelOptions>(
                    new Dictionary<Io.XmlOutput.StabilityModelOption, Data.ModelOptions>
                    {
                        { Io.XmlOutput.StabilityModelOption.Bishop, Data.ModelOptions.Bishop },
                        { Io.XmlOutput.StabilityModelOption.UpliftVan, Data.ModelOptions.UpliftVan },
                        { Io.XmlOutput.StabilityModelOption.Spencer, Data.ModelOptions.Spencer },
                        { Io.XmlOutput.StabilityModelOption.Fellenius, Data.ModelOptions.Fellenius }
                    });

        #endregion

        #region SoilType

        /// <summary>
        /// Maps the eight domain soil types to the input XML SoilClassificationType. The type names
        /// differ, but every entry pairs members with identical names, from Clay through TertClay.
        /// A domain soil type not among these eight cannot be written through this table.
        /// </summary>
        internal static readonly ConcurrentDictionary<Geo.Common.Geometry.SoilType, Io.XmlInput.SoilClassificationType> SoilTypeDomainToXmlInputTranslationTable =
            new ConcurrentDictionary<Geo.Common.Geometry.SoilType, Io.XmlInput.SoilClassificationType>(
                new Dictionary<Geo.Common.Geometry.SoilType, Io.XmlInput.SoilClassificationType>
                {
                    { Geo.Common.Geometry.SoilType.Clay, Io.XmlInput.SoilClassificationType.Clay },
                    { Geo.Common.Geometry.SoilType.ClayeySand, Io.XmlInput.SoilClassificationType.ClayeySand },
                    { Geo.Common.Geometry.SoilType.Gravel, Io.XmlInput.SoilClassificationType.Gravel },
                    { Geo.Common.Geometry.SoilType.Loam, Io.XmlInput.SoilClassificationType.Loam },
                    { Geo.Common.Geometry.SoilType.Peat, Io.XmlInput.SoilClassificationType.Peat },
                    { Geo.Common.Geometry.SoilType.Sand, Io.XmlInput.SoilClassificationType.Sand },
                    { Geo.Common.Geometry.SoilType.SandyLoam, Io.XmlInput.SoilClassificationType.SandyLoam },
                    { Geo.Common.Geometry.SoilType.TertClay, Io.XmlInput.SoilClassificationType.TertClay }
                });

        /// <summary>
        /// Reverse of the soil table at 149, with the same eight name-to-name entries, so the two
        /// tables form an exact round trip. An XML soil classification outside these eight throws
        /// on an indexer lookup rather than mapping to a default soil.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.SoilClassificationType, Geo.Common.Geometry.SoilType> SoilTypeXmlInputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlInput.SoilClassificationType, Geo.Common.Geometry.SoilType>(
                new Dictionary<Io.XmlInput.SoilClassificationType, Geo.Common.Geometry.SoilType>
                {
                    { Io.XmlInput.SoilClassificationType.Clay, Geo.Common.Geometry.SoilType.Clay },
                    { Io.XmlInput.SoilClassificationType.ClayeySand, Geo.Common.Geometry.SoilType.ClayeySand },
                    { Io.XmlInput.SoilClassificationType.Gravel, Geo.Common.Geometry.SoilType.Gravel },
                    { Io.XmlInput.SoilClassificationType.Loam, Geo.Common.Geometry.SoilType.Loam },
                    { Io.XmlInput.SoilClassificationType.Peat, Geo.Common.Geometry.SoilType.Peat },
                    { Io.XmlInput.SoilClassificationType.Sand, Geo.Common.Geometry.SoilType.Sand },
                    { Io.XmlInput.SoilClassificationType.SandyLoam, Geo.Common.Geometry.SoilType.SandyLoam },
                    { Io.XmlInput.SoilClassificationType.TertClay, Geo.Common.Geometry.SoilType.TertClay },
                });
        #endregion

        #region StressType

        /// <summary>
        /// Both enums here are called StressValueType and differ only by namespace, so the full
        /// qualification on both sides is what tells the domain and input XML types apart. The five
        /// entries (Measured, OCR, POP, Qt, Yield) map each member to the one of the same name.
        /// </summary>
        internal static readonly ConcurrentDictionary<Geo.Common.Geometry.StressValueType, Io.XmlInput.StressValueType> StressValueTypeDomainToXmlInputTranslationTable =
            new ConcurrentDictionary<Geo.Common.Geometry.StressValueType, Io.XmlInput.StressValueType>(
                new Dictionary<Geo.Common.Geometry.StressValueType, Io.XmlInput.StressValueType>
                {
                    { Geo.Common.Geometry.StressValueType.Measured, Io.XmlInput.StressValueType.Measured },
                    { Geo.Common.Geometry.StressValueType.OCR, Io.XmlInput.StressValueType.OCR },
                    { Geo.Common.Geometry.StressValueType.POP, Io.XmlInput.StressValueType.POP },
                    { Geo.Common.Geometry.StressValueType.Qt, Io.XmlInput.StressValueType.Qt },
                    { Geo.Common.Geometry.StressValueType.Yield, Io.XmlInput.StressValueType.Yield },
                });

        /// <summary>
        /// Inverse of the stress value table at 180, with the same five pairs. A value read from
        /// XML and written back through 180 is unchanged. For example, POP goes to domain POP and
        /// back to XML POP.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.StressValueType, Geo.Common.Geometry.StressValueType> StressValueTypeXmlInputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlInput.StressValueType, Geo.Common.Geometry.StressValueType>(
                new Dictionary<Io.XmlInput.StressValueType, Geo.Common.Geometry.StressValueType>
                {
                    { Io.XmlInput.StressValueType.Measured, Geo.Common.Geometry.StressValueType.Measured },
                    { Io.XmlInput.StressValueType.OCR, Geo.Common.Geometry.StressValueType.OCR },
                    { Io.XmlInput.StressValueType.POP, Geo.Common.Geometry.StressValueType.POP },
                    { Io.XmlInput.StressValueType.Qt, Geo.Common.Geometry.StressValueType.Qt },
                    { Io.XmlInput.StressValueType.Yield, Geo.Common.Geometry.StressValueType.Yield },
                });
        #endregion

        #region YieldStressLinePriority

        /// <summary>
        /// Maps the three domain yield stress line priorities (Line, Preconsolidation, Soil) to the
        /// input XML enum. Like the stress value tables, both types share a simple name and differ
        /// only by namespace.
        /// </summary>
        internal static readonly ConcurrentDictionary<Geo.Common.Geometry.YieldStressLinePriority, Io.XmlInput.YieldStressLinePriority> YieldStressLinePriorityDomainToXmlInputTranslationTable =
             new ConcurrentDictionary<Geo.Common.Geometry.YieldStressLinePriority, Io.XmlInput.YieldStressLinePriority>(
                new Dictionary<Geo.Common.Geometry.YieldStressLinePriority, Io.XmlInput.YieldStressLinePriority>
                {
                    { Geo.Common.Geometry.YieldStressLinePriority.Line, Io.XmlInput.YieldStressLinePriority.Line },
                    { Geo.Common.Geometry.YieldStressLinePriority.Preconsolidation, Io.XmlInput.YieldStressLinePriority.Preconsolidation },
                    { Geo.Common.Geometry.YieldStressLinePriority.Soil, Io.XmlInput.YieldStressLinePriority.Soil },
                });

        /// <summary>
        /// Reverse of the priority table at 205, with the same three pairs. With 205 it forms an
        /// exact round trip. Any other XML priority value has no entry, so an indexer lookup for it
        /// throws.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.YieldStressLinePriority, Geo.Common.Geometry.YieldStressLinePriority> YieldStressLinePriorityXmlInputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlInput.YieldStressLinePriority, Geo.Common.Geometry.YieldStressLinePriority>(
                new Dictionary<Io.XmlInput.YieldStressLinePriority, Geo.Common.Geometry.YieldStressLinePriority>
                {
                    { Io.XmlInput.YieldStressLinePriority.Line, Geo.Common.Geometry.YieldStressLinePriority.Line },
                    { Io.XmlInput.YieldStressLinePriority.Preconsolidation, Geo.Common.Geometry.YieldStressLinePriority.Preconsolidation },
                    { Io.XmlInput.YieldStressLinePriority.Soil, Geo.Common.Geometry.YieldStressLinePriority.Soil },
                });
        #endregion

        #region WaterPressureInterpolationModel

        /// <summary>
        /// The domain type is spelled WaterpressureInterpolationModel and the XML type
        /// WaterPressureInterpolationModelType, and the qualified names on each side must match
        /// those spellings exactly. Two entries are present, Automatic and Hydrostatic, each mapped
        /// to the member of the same name.
        /// </summary>
        internal static readonly ConcurrentDictionary<Geo.Common.Geometry.WaterpressureInterpolationModel, Io.XmlInput.WaterPressureInterpolationModelType> WaterPressureInterpolationModelDomainToXmlInputTranslationTable =
            new ConcurrentDictionary<Geo.Common.Geometry.WaterpressureInterpolationModel, Io.XmlInput.WaterPressureInterpolationModelType>(
                new Dictionary<Geo.Common.Geometry.WaterpressureInterpolationModel, Io.XmlInput.WaterPressureInterpolationModelType>
                {
                    { Geo.Common.Geometry.WaterpressureInterpolationModel.Automatic, Io.XmlInput.WaterPressureInterpolationModelType.Automatic },
                    { Geo.Common.Geometry.WaterpressureInterpolationModel.Hydrostatic, Io.XmlInput.WaterPressureInterpolationModelType.Hydrostatic }
                });

        /// <summary>
        /// Reverse of the interpolation table at 226: XML Automatic and Hydrostatic go back to the
        /// domain members of the same name. The two tables are exact inverses.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.WaterPressureInterpolationModelType, Geo.Common.Geometry.WaterpressureInterpolationModel> WaterPressureInterpolationModelXmlInputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlInput.WaterPressureInterpolationModelType, Geo.Common.Geometry.WaterpressureInterpolationModel>(
                new Dictionary<Io.XmlInput.WaterPressureInterpolationModelType, Geo.Common.Geometry.WaterpressureInterpolationModel>
                {
                    { Io.XmlInput.WaterPressureInterpolationModelType.Automatic, Geo.Common.Geometry.WaterpressureInterpolationModel.Automatic },
                    { Io.XmlInput.WaterPressureInterpolationModelType.Hydrostatic, Geo.Common.Geometry.WaterpressureInterpolationModel.Hydrostatic }
                });

        #endregion

        #region GridOrientation

        /// <summary>
        /// Maps the domain grid orientation to the input XML OrientationType. Only Inwards and
        /// Outwards have entries, so these are the only orientations that can be written to input
        /// XML through this table.
        /// </summary>
        internal static readonly ConcurrentDictionary<Data.GridOrientation, Io.XmlInput.OrientationType> GridOrientationDomainToXmlInputTranslationTable =
            new ConcurrentDictionary<Data.GridOrientation, Io.XmlInput.OrientationType>(
                new Dictionary<Data.GridOrientation, Io.XmlInput.OrientationType>
                {
                    { Data.GridOrientation.Inwards, Io.XmlInput.OrientationType.Inwards },
                    { Data.GridOrientation.Outwards, Io.XmlInput.OrientationType.Outwards },
                });

        /// <summary>
        /// Inverse of the orientation table at 246, with the same two entries. An XML orientation
        /// other than Inwards or Outwards has no domain counterpart here.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.OrientationType, Data.GridOrientation> GridOrientationXmlInputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlInput.OrientationType, Data.GridOrientation>(
                new Dictionary<Io.XmlInput.OrientationType, Data.GridOrientation>
                {
                    { Io.XmlInput.OrientationType.Inwards, Data.GridOrientation.Inwards },
                    { Io.XmlInput.OrientationType.Outwards, Data.GridOrientation.Outwards },
                });
        #endregion

        #region SlipPlanePosition

        /// <summary>
        /// Maps the preprocessing slip plane position, High or Low, to the input XML enum
        /// SearchAreaConditionsTypeSlipPlanePosition. Each member maps to the member of the same
        /// name.
        /// </summary>
        internal static readonly ConcurrentDictionary<Preprocessing.SlipPlanePosition, Io.XmlInput.SearchAreaConditionsTypeSlipPlanePosition> SlipPlanePositionDomainToXmlInputTranslationTable =
             new ConcurrentDictionary<Preprocessing.SlipPlanePosition, Io.XmlInput.SearchAreaConditionsTypeSlipPlanePosition>(
                new Dictionary<Preprocessing.SlipPlanePosition, Io.XmlInput.SearchAreaConditionsTypeSlipPlanePosition>
                {
                    { Preprocessing.SlipPlanePosition.High, Io.XmlInput.SearchAreaConditionsTypeSlipPlanePosition.High },
                    { Preprocessing.SlipPlanePosition.Low, Io.XmlInput.SearchAreaConditionsTypeSlipPlanePosition.Low },
                });

        /// <summary>
        /// Reverse of the slip plane table at 265, with the same two entries. The deeper
        /// indentation of the braces is only layout and does not change the mapping.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.SearchAreaConditionsTypeSlipPlanePosition, Preprocessing.SlipPlanePosition> SlipPlanePositionXmlInputToDomainTranslationTable =
                new ConcurrentDictionary<Io.XmlInput.SearchAreaConditionsTypeSlipPlanePosition, Preprocessing.SlipPlanePosition>(
                    new Dictionary<Io.XmlInput.SearchAreaConditionsTypeSlipPlanePosition, Preprocessing.SlipPlanePosition>
                    {
                    { Io.XmlInput.SearchAreaConditionsTypeSlipPlanePosition.High, Preprocessing.SlipPlanePosition.High },
                    { Io.XmlInput.SearchAreaConditionsTypeSlipPlanePosition.Low, Preprocessing.SlipPlanePosition.Low },
                    });

        #endregion

        #region CharacteristicPointType

        /// <summary>
        /// Maps 17 domain characteristic point types to the input XML type, name to name. None has
        /// its own entry, so a point with no particular role still translates instead of throwing.
        /// A domain point type not listed here throws on an indexer lookup.
        /// </summary>
        internal static readonly ConcurrentDictionary<Geo.Common.Geometry.CharacteristicPointType, Io.XmlInput.CharacteristicPointType> CharacteristicPointDomainToXmlInputTranslationTable =
             new ConcurrentDictionary<Geo.Common.Geometry.CharacteristicPointType, Io.XmlInput.CharacteristicPointType>(
                new Dictionary<Geo.Common.Geometry.CharacteristicPointType, Io.XmlInput.CharacteristicPointType>
                {
                    { Geo.Common.Geometry.CharacteristicPointType.None, Io.XmlInput.CharacteristicPointType.None },
                    { Geo.Common.Geometry.CharacteristicPointType.SurfaceLevelOutside, Io.XmlInput.CharacteristicPointType.SurfaceLevelOutside },
                    { Geo.Common.Geometry.CharacteristicPointType.DikeToeAtRiver, Io.XmlInput.CharacteristicPointType.DikeToeAtRiver },
                    { Geo.Common.Geometry.CharacteristicPointType.ShoulderTopOutside, Io.XmlInput.CharacteristicPointType.ShoulderTopOutside },
                    { Geo.Common.Geometry.CharacteristicPointType.ShoulderBaseOutside, Io.XmlInput.CharacteristicPointType.ShoulderBaseOutside },
                    { Geo.Common.Geometry.CharacteristicPointType.DikeTopAtRiver, Io.XmlInput.CharacteristicPointType.DikeTopAtRiver },
                    { Geo.Common.Geometry.CharacteristicPointType.TrafficLoadOutside, Io.XmlInput.CharacteristicPointType.TrafficLoadOutside },
                    { Geo.Common.Geometry.CharacteristicPointType.TrafficLoadInside, Io.XmlInput.CharacteristicPointType.TrafficLoadInside },
                    { Geo.Common.Geometry.CharacteristicPointType.DikeTopAtPolder, Io.XmlInput.CharacteristicPointType.DikeTopAtPolder },
                    { Geo.Common.Geometry.CharacteristicPointType.ShoulderBaseInside, Io.XmlInput.CharacteristicPointType.ShoulderBaseInside },
                    { Geo.Common.Geometry.CharacteristicPointType.ShoulderTopInside, Io.XmlInput.CharacteristicPointType.ShoulderTopInside },
                    { Geo.Common.Geometry.CharacteristicPointType.DikeToeAtPolder, Io.XmlInput.CharacteristicPointType.DikeToeAtPolder },
                    { Geo.Common.Geometry.CharacteristicPointType.DitchDikeSide, Io.XmlInput.CharacteristicPointType.DitchDikeSide },
                    { Geo.Common.Geometry.CharacteristicPointType.BottomDitchDikeSide, Io.XmlInput.CharacteristicPointType.BottomDitchDikeSide },
                    { Geo.Common.Geometry.CharacteristicPointType.BottomDitchPolderSide, Io.XmlInput.CharacteristicPointType.BottomDitchPolderSide },
                    { Geo.Common.Geometry.CharacteristicPointType.DitchPolderSide, Io.XmlInput.CharacteristicPointType.DitchPolderSide },
                    { Geo.Common.Geometry.CharacteristicPointType.SurfaceLevelInside, Io.XmlInput.CharacteristicPointType.SurfaceLevelInside },
                });

        /// <summary>
        /// Inverse of the characteristic point table at 285, with the same 17 pairs including None.
        /// Together with 285 it forms an exact round trip. For example, BottomDitchPolderSide goes
        /// to domain BottomDitchPolderSide and back to XML BottomDitchPolderSide.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.CharacteristicPointType, Geo.Common.Geometry.CharacteristicPointType> CharacteristicPointXmlInputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlInput.CharacteristicPointType, Geo.Common.Geometry.CharacteristicPointType>(
                new Dictionary<Io.XmlInput.CharacteristicPointType, Geo.Common.Geometry.CharacteristicPointType>
                {
                    { Io.XmlInput.CharacteristicPointType.None, Geo.Common.Geometry.CharacteristicPointType.None },
                    { Io.XmlInput.CharacteristicPointType.SurfaceLevelOutside, Geo.Common.Geometry.CharacteristicPointType.SurfaceLevelOutside },
                    { Io.XmlInput.CharacteristicPointType.DikeToeAtRiver, Geo.Common.Geometry.CharacteristicPointType.DikeToeAtRiver },
                    { Io.XmlInput.CharacteristicPointType.ShoulderTopOutside, Geo.Common.Geometry.CharacteristicPointType.ShoulderTopOutside },
                    { Io.XmlInput.CharacteristicPointType.ShoulderBaseOutside, Geo.Common.Geometry.CharacteristicPointType.ShoulderBaseOutside },
                    { Io.XmlInput.CharacteristicPointType.DikeTopAtRiver, Geo.Common.Geometry.CharacteristicPointType.DikeTopAtRiver },
                    { Io.XmlInput.CharacteristicPointType.TrafficLoadOutside, Geo.Common.Geometry.CharacteristicPointType.TrafficLoadOutside },
                    { Io.XmlInput.CharacteristicPointType.TrafficLoadInside, Geo.Common.Geometry.CharacteristicPointType.TrafficLoadInside },
                    { Io.XmlInput.CharacteristicPointType.DikeTopAtPolder, Geo.Common.Geometry.CharacteristicPointType.DikeTopAtPolder },
                    { Io.XmlInput.CharacteristicPointType.ShoulderBaseInside, Geo.Common.Geometry.CharacteristicPointType.ShoulderBaseInside },
                    { Io.XmlInput.CharacteristicPointType.ShoulderTopInside, Geo.Common.Geometry.CharacteristicPointType.ShoulderTopInside },
                    { Io.XmlInput.CharacteristicPointType.DikeToeAtPolder, Geo.Common.Geometry.CharacteristicPointType.DikeToeAtPolder },
                    { Io.XmlInput.CharacteristicPointType.DitchDikeSide, Geo.Common.Geometry.CharacteristicPointType.DitchDikeSide },
                    { Io.XmlInput.CharacteristicPointType.BottomDitchDikeSide, Geo.Common.Geometry.CharacteristicPointType.BottomDitchDikeSide },
                    { Io.XmlInput.CharacteristicPointType.BottomDitchPolderSide, Geo.Common.Geometry.CharacteristicPointType.BottomDitchPolderSide },
                    { Io.XmlInput.CharacteristicPointType.DitchPolderSide, Geo.Common.Geometry.CharacteristicPointType.DitchPolderSide },
                    { Io.XmlInput.CharacteristicPointType.SurfaceLevelInside, Geo.Common.Geometry.CharacteristicPointType.SurfaceLevelInside },
                });
        #endregion

        #region DikeSoilScenarioType

        /// <summary>
        /// Maps the four waternet creator dike soil scenarios to the input XML type. These are clay
        /// or sand dikes on clay or sand subsoil, and each member maps to the member of the same
        /// name.
        /// </summary>
        internal static readonly ConcurrentDictionary<WaternetCreator.Creator.DikeSoilScenario, Io.XmlInput.DikeSoilScenarioType> DikeSoilScenarioDomainToXmlInputTranslationTable =
             new ConcurrentDictionary<WaternetCreator.Creator.DikeSoilScenario, Io.XmlInput.DikeSoilScenarioType>(
                new Dictionary<WaternetCreator.Creator.DikeSoilScenario, Io.XmlInput.DikeSoilScenarioType>
                {
                    { WaternetCreator.Creator.DikeSoilScenario.ClayDikeOnClay, Io.XmlInput.DikeSoilScenarioType.ClayDikeOnClay },
                    { WaternetCreator.Creator.DikeSoilScenario.ClayDikeOnSand, Io.XmlInput.DikeSoilScenarioType.ClayDikeOnSand },
                    { WaternetCreator.Creator.DikeSoilScenario.SandDikeOnClay, Io.XmlInput.DikeSoilScenarioType.SandDikeOnClay },
                    { WaternetCreator.Creator.DikeSoilScenario.SandDikeOnSand, Io.XmlInput.DikeSoilScenarioType.SandDikeOnSand },
                });

        /// <summary>
        /// Reverse of the scenario table at 334, with the same four pairs. An XML scenario outside
        /// these four has no entry and cannot be turned into a domain scenario through this table.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.DikeSoilScenarioType, WaternetCreator.Creator.DikeSoilScenario> DikeSoilScenarioXmlInputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlInput.DikeSoilScenarioType, WaternetCreator.Creator.DikeSoilScenario>(
                new Dictionary<Io.XmlInput.DikeSoilScenarioType, WaternetCreator.Creator.DikeSoilScenario>
                {
                    { Io.XmlInput.DikeSoilScenarioType.ClayDikeOnClay, WaternetCreator.Creator.DikeSoilScenario.ClayDikeOnClay },
                    { Io.XmlInput.DikeSoilScenarioType.ClayDikeOnSand, WaternetCreator.Creator.DikeSoilScenario.ClayDikeOnSand },
                    { Io.XmlInput.DikeSoilScenarioType.SandDikeOnClay, WaternetCreator.Creator.DikeSoilScenario.SandDikeOnClay },
                    { Io.XmlInput.DikeSoilScenarioType.SandDikeOnSand, WaternetCreator.Creator.DikeSoilScenario.SandDikeOnSand },
                });
        #endregion

        #region WaterDefinitionOptions

        /// <summary>
        /// Maps the domain water definition options (WaterNone, WaterNet, WaterMesh) to the input
        /// XML type. WaterNone is an explicit entry, so the absence of a water definition is
        /// translated like any other value.
        /// </summary>
        internal static readonly ConcurrentDictionary<Geo.Common.Geometry.WaterDefinitionOptions, Io.XmlInput.WaterDefinitionType> WaterDefinitionOptionsDomainToXmlInputTranslationTable =
             new ConcurrentDictionary<Geo.Common.Geometry.WaterDefinitionOptions, Io.XmlInput.WaterDefinitionType>(
                new Dictionary<Geo.Common.Geometry.WaterDefinitionOptions, Io.XmlInput.WaterDefinitionType>
                {
                    { Geo.Common.Geometry.WaterDefinitionOptions.WaterNone, Io.XmlInput.WaterDefinitionType.WaterNone },
                    { Geo.Common.Geometry.WaterDefinitionOptions.WaterNet, Io.XmlInput.WaterDefinitionType.WaterNet },
                    { Geo.Common.Geometry.WaterDefinitionOptions.WaterMesh, Io.XmlInput.WaterDefinitionType.WaterMesh },
                });

        /// <summary>
        /// Reverse of the water definition table at 357, with the same three pairs. With 357 it
        /// forms an exact round trip.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlInput.WaterDefinitionType, Geo.Common.Geometry.WaterDefinitionOptions> WaterDefinitionOptionsXmlInputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlInput.WaterDefinitionType, Geo.Common.Geometry.WaterDefinitionOptions>(
                new Dictionary<Io.XmlInput.WaterDefinitionType, Geo.Common.Geometry.WaterDefinitionOptions>
                {
                    { Io.XmlInput.WaterDefinitionType.WaterNone, Geo.Common.Geometry.WaterDefinitionOptions.WaterNone },
                    { Io.XmlInput.WaterDefinitionType.WaterNet, Geo.Common.Geometry.WaterDefinitionOptions.WaterNet },
                    { Io.XmlInput.WaterDefinitionType.WaterMesh, Geo.Common.Geometry.WaterDefinitionOptions.WaterMesh },
                });
        #endregion

        #region CalculationResult

        /// <summary>
        /// Maps each of the nine calculation results, from NoRun through UserAbort, to the
        /// Data.Result member of the same name. This file declares only this one direction for
        /// results. A Calculation.CalculationResult value not among the nine throws on an indexer
        /// lookup.
        /// </summary>
        internal static readonly ConcurrentDictionary<Calculation.CalculationResult, Data.Result> CalculationResultDomainToXmlInputTranslationTable =
            new ConcurrentDictionary<Calculation.CalculationResult, Data.Result>(
                new Dictionary<Calculation.CalculationResult, Data.Result>
                {
                    { Calculation.CalculationResult.NoRun, Data.Result.NoRun },
                    { Calculation.CalculationResult.InvalidInputData, Data.Result.InvalidInputData },
                    { Calculation.CalculationResult.InvalidInputStructure, Data.Result.InvalidInputStructure },
                    { Calculation.CalculationResult.NoInput, Data.Result.NoInput },
                    { Calculation.CalculationResult.NoLicense, Data.Result.NoLicense },
                    { Calculation.CalculationResult.RunFailed, Data.Result.RunFailed },
                    { Calculation.CalculationResult.Succeeded, Data.Result.Succeeded },
                    { Calculation.CalculationResult.UnexpectedError, Data.Result.UnexpectedError },
                    { Calculation.CalculationResult.UserAbort, Data.Result.UserAbort },
                });
        #endregion

        #region MessageType

        /// <summary>
        /// Translates five log message types into three output XML types. Error and Warning keep
        /// their names, while Debug, Info and Trace all become Info. The output therefore cannot
        /// tell Debug or Trace messages apart from Info messages.
        /// </summary>
        internal static readonly ConcurrentDictionary<Geo.Common.Standard.LogMessageType, Io.XmlOutput.MessageType> MessageTypeDomainToXmlOutputTranslationTable =
            new ConcurrentDictionary<Geo.Common.Standard.LogMessageType, Io.XmlOutput.MessageType>(
                new Dictionary<Geo.Common.Standard.LogMessageType, Io.XmlOutput.MessageType>
                {
                    { Geo.Common.Standard.LogMessageType.Error, Io.XmlOutput.MessageType.Error },
                    { Geo.Common.Standard.LogMessageType.Debug, Io.XmlOutput.MessageType.Info },
                    { Geo.Common.Standard.LogMessageType.Info, Io.XmlOutput.MessageType.Info },
                    { Geo.Common.Standard.LogMessageType.Trace, Io.XmlOutput.MessageType.Info },
                    { Geo.Common.Standard.LogMessageType.Warning, Io.XmlOutput.MessageType.Warning },
                });

        /// <summary>
        /// Reverse of the message table at 396, with three entries, so XML Info always returns as
        /// LogMessageType.Info. Worked trace: a Debug message goes to Info through 396 and comes
        /// back as Info, not Debug, so the two tables are not inverses for Debug and Trace.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlOutput.MessageType, Geo.Common.Standard.LogMessageType> MessageTypeXmlOutputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlOutput.MessageType, Geo.Common.Standard.LogMessageType>(
                new Dictionary<Io.XmlOutput.MessageType, Geo.Common.Standard.LogMessageType>
                {
                    { Io.XmlOutput.MessageType.Error, Geo.Common.Standard.LogMessageType.Error },
                    { Io.XmlOutput.MessageType.Info, Geo.Common.Standard.LogMessageType.Info },
                    { Io.XmlOutput.MessageType.Warning, Geo.Common.Standard.LogMessageType.Warning },
                });

        /// <summary>
        /// Applies the same five-to-three folding as the table at 396, but targets
        /// Io.XmlWaternetCreatorOutput.MessageType. That is a distinct generated type, so the
        /// output XML table cannot be reused here. Debug and Trace again become Info.
        /// </summary>
        internal static readonly ConcurrentDictionary<Geo.Common.Standard.LogMessageType, Io.XmlWaternetCreatorOutput.MessageType> MessageTypeWaternetCreatorDomainToXmlOutputTranslationTable =
            new ConcurrentDictionary<Geo.Common.Standard.LogMessageType, Io.XmlWaternetCreatorOutput.MessageType>(
                new Dictionary<Geo.Common.Standard.LogMessageType, Io.XmlWaternetCreatorOutput.MessageType>
                {
                    { Geo.Common.Standard.LogMessageType.Error, Io.XmlWaternetCreatorOutput.MessageType.Error },
                    { Geo.Common.Standard.LogMessageType.Debug, Io.XmlWaternetCreatorOutput.MessageType.Info },
                    { Geo.Common.Standard.LogMessageType.Info, Io.XmlWaternetCreatorOutput.MessageType.Info },
                    { Geo.Common.Standard.LogMessageType.Trace, Io.XmlWaternetCreatorOutput.MessageType.Info },
                    { Geo.Common.Standard.LogMessageType.Warning, Io.XmlWaternetCreatorOutput.MessageType.Warning },
                });

        /// <summary>
        /// Reverse of the waternet creator message table at 416: Error, Info and Warning map back
        /// to the domain members of the same name. As at 407, messages that started as Debug or
        /// Trace come back as Info.
        /// </summary>
        internal static readonly ConcurrentDictionary<Io.XmlWaternetCreatorOutput.MessageType, Geo.Common.Standard.LogMessageType> MessageTypeWaternetCreatorXmlOutputToDomainTranslationTable =
            new ConcurrentDictionary<Io.XmlWaternetCreatorOutput.MessageType, Geo.Common.Standard.LogMessageType>(
                new Dictionary<Io.XmlWaternetCreatorOutput.MessageType, Geo.Common.Standard.LogMessageType>
                {
                    { Io.XmlWaternetCreatorOutput.MessageType.Error, Geo.Common.Standard.LogMessageType.Error },
                    { Io.XmlWaternetCreatorOutput.MessageType.Info, Geo.Common.Standard.LogMessageType.Info },
                    { Io.XmlWaternetCreatorOutput.MessageType.Warning, Geo.Common.Standard.LogMessageType.Warning },
                });
        #endregion
    }
}
