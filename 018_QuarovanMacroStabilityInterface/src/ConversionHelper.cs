/*
 * Translates enumeration values back and forth between the calculation's internal types and the
 * types of the XML input, XML output and Waternet creator output documents. Every method is static
 * and stateless: it builds a new Dictionary from source value to target value on each call and
 * returns the indexed entry. A value absent from a table therefore surfaces as a
 * KeyNotFoundException from the indexer rather than as a default. Methods come in pairs, one per
 * direction, and the overloads of ConvertToInputType, ConvertToDomainType and ConvertToOutputType
 * are told apart only by their parameter type. Two pairs carry extra logic: the search algorithm
 * pair folds a Levenberg Marquardt flag into the XML type and splits it out again, and the
 * outgoing log message conversions reject some internal values with an ArgumentException before
 * any lookup.
 */
using System;
using System.Collections.Generic;
using Quarovan.MacroStability.Io.XmlInput;
using Quarovan.MacroStability.Preprocessing;
using Quarovan.SearchAlgorithms;
using CharacteristicPointType = Quarovan.MacroStability.Io.XmlInput.CharacteristicPointType;
using DomainResult = Quarovan.MacroStability.Calculation.CalculationResult;
using GridOrientation = Quarovan.MacroStability.Data.GridOrientation;
using Interface_DikeSoilScenario = Quarovan.WaternetCreator.Creator.DikeSoilScenario;
using Interface_SearchAlgorithm = Quarovan.MacroStability.Data.SearchAlgorithm;
using Interface_ShearStrengthModel = Quarovan.Geo.Common.Geometry.ShearStrengthModel;
using Interface_SoilType = Quarovan.Geo.Common.Geometry.SoilType;
using Interface_StressValueType = Quarovan.Geo.Common.Geometry.StressValueType;
using Interface_YieldStressLinePriority = Quarovan.Geo.Common.Geometry.YieldStressLinePriority;
using LogMessageType = Quarovan.Geo.Common.Standard.LogMessageType;
using MessageType = Quarovan.MacroStability.Io.XmlOutput.MessageType;
using MessageTypeWaternetCreatorOutput = Quarovan.MacroStability.Io.XmlWaternetCreatorOutput.MessageType;
using ModelOptions = Quarovan.MacroStability.Data.ModelOptions;
using SoilType = Quarovan.Geo.Common.Geometry.SoilType;
using StressValueType = Quarovan.MacroStability.Io.XmlInput.StressValueType;
using YieldStressLinePriority = Quarovan.MacroStability.Io.XmlInput.YieldStressLinePriority;

namespace Quarovan.MacroStability.Interface
{
    /// <summary>
    /// Conversion helper class for the interface providing all static methods
    /// </summary>
    public static class ConversionHelper
    {
        #region Shear strength model

        /// <summary>
        /// Converts a shear strength model from the intern domain to the XML domain for input.
        /// </summary>
        /// <param name="shearStrengthModel"></param>
        /// <returns></returns>
        public static ShearStrengthModelType ConvertToInputType(Interface_ShearStrengthModel shearStrengthModel)
        {
            // The three internal models map one to one onto input values: PhiC is written as
            // Mohrcoulomb and Su as Sigmatau. The table is rebuilt on every call, so nothing is
            // cached or shared between calls or threads.
            var conversion = new Dictionary<Interface_ShearStrengthModel, ShearStrengthModelType>
                {
                    {Interface_ShearStrengthModel.None, ShearStrengthModelType.None},
                    {Interface_ShearStrengthModel.PhiC, ShearStrengthModelType.Mohrcoulomb},
                    {Interface_ShearStrengthModel.Su, ShearStrengthModelType.Sigmatau}
                };

            // The indexer throws KeyNotFoundException for any model that is not one of the three
            // keys above. A member added to the internal enum therefore needs a new entry here and
            // in the three sibling tables of this region.
            return conversion[shearStrengthModel];
        }

        /// <summary>
        /// Converts a shear strength model from the XML domain for input to the intern domain.
        /// </summary>
        /// <param name="shearStrengthModel"></param>
        /// <returns></returns>
        public static Interface_ShearStrengthModel ConvertToDomainType(ShearStrengthModelType shearStrengthModel)
        {
            // Inverse of the input-direction table: Mohrcoulomb reads back as PhiC and Sigmatau as
            // Su, so converting PhiC to input and back yields PhiC again.
            var conversion = new Dictionary<ShearStrengthModelType, Interface_ShearStrengthModel>
                {
                    {ShearStrengthModelType.None, Interface_ShearStrengthModel.None},
                    {ShearStrengthModelType.Mohrcoulomb, Interface_ShearStrengthModel.PhiC},
                    {ShearStrengthModelType.Sigmatau, Interface_ShearStrengthModel.Su}
                };

            // Any input value outside the three keys throws KeyNotFoundException here.
            return conversion[shearStrengthModel];
        }
        
        /// <summary>
        /// Converts a shear strength model from the intern domain to the XML domain for output.
        /// </summary>
        /// <param name="shearStrengthModel"></param>
        /// <returns></returns>
        public static Quarovan.MacroStability.Io.XmlOutput.ShearStrengthModelType ConvertToOutputType(Interface_ShearStrengthModel shearStrengthModel)
        {
            // Same pairing as the input-direction table, but it targets the output enum, which is
            // a distinct type even though its member names match. Keep both tables in step when
            // either changes.
            var conversion = new Dictionary<Interface_ShearStrengthModel, Quarovan.MacroStability.Io.XmlOutput.ShearStrengthModelType>
                {
                    { Interface_ShearStrengthModel.None, Quarovan.MacroStability.Io.XmlOutput.ShearStrengthModelType.None },
                    { Interface_ShearStrengthModel.PhiC, Quarovan.MacroStability.Io.XmlOutput.ShearStrengthModelType.Mohrcoulomb },
                    { Interface_ShearStrengthModel.Su, Quarovan.MacroStability.Io.XmlOutput.ShearStrengthModelType.Sigmatau }
                };

            return conversion[shearStrengthModel];
        }

        /// <summary>
        /// Converts a shear strength model from the XML domain for output to the intern domain.
        /// </summary>
        /// <param name="shearStrengthModel"></param>
        /// <returns></returns>
        public static Interface_ShearStrengthModel ConvertOutputToDomainType(Quarovan.MacroStability.Io.XmlOutput.ShearStrengthModelType shearStrengthModel)
        {
            // Reads output values back to the internal model with the same pairing, so None, PhiC
            // and Su each survive a round trip through ConvertToOutputType and this method.
            var conversion = new Dictionary<Quarovan.MacroStability.Io.XmlOutput.ShearStrengthModelType, Interface_ShearStrengthModel>
                {
                    {Quarovan.MacroStability.Io.XmlOutput.ShearStrengthModelType.None, Interface_ShearStrengthModel.None},
                    {Quarovan.MacroStability.Io.XmlOutput.ShearStrengthModelType.Mohrcoulomb, Interface_ShearStrengthModel.PhiC},
                    {Quarovan.MacroStability.Io.XmlOutput.ShearStrengthModelType.Sigmatau, Interface_ShearStrengthModel.Su}
                };

            return conversion[shearStrengthModel];
        }

        #endregion

        #region Search algorithm

        /// <summary>
        /// Converts a search algorithm from the intern domain to the XML domain for input.
        /// </summary>
        /// <param name="searchAlgorithm"></param>
        /// <returns></returns>
        public static SearchAlgorithmType ConvertToInputType(Interface_SearchAlgorithm searchAlgorithm,
                                                             bool finalizeWithLevenbergMarquardt)
        {
            // Plain one-to-one table for the five internal algorithms. The Levenberg Marquardt
            // variants are never produced by this table and are chosen only by the switch below.
            var conversion = new Dictionary<Interface_SearchAlgorithm, SearchAlgorithmType>
                {
                    {Interface_SearchAlgorithm.Bishop, SearchAlgorithmType.Bishop},
                    {Interface_SearchAlgorithm.Uplift, SearchAlgorithmType.Uplift},
                    {Interface_SearchAlgorithm.Fellenius, SearchAlgorithmType.Fellenius},
                    {Interface_SearchAlgorithm.Spencer, SearchAlgorithmType.Spencer},
                    {Interface_SearchAlgorithm.None, SearchAlgorithmType.None}
                };

            // The lookup comes first, so an unmapped algorithm throws KeyNotFoundException before
            // the flag is even looked at.
            SearchAlgorithmType searchAlgorithmType = conversion[searchAlgorithm];

            // Replace the search algorithm with a more specific algorithm when Levenberg Marquardt is
            // requested.
            if (finalizeWithLevenbergMarquardt)
            {
                // Only Fellenius, Bishop and Uplift have a Levenberg Marquardt variant. Spencer
                // and None fall through the switch unchanged; for example, Spencer with the flag
                // set still yields Spencer, and the flag is not recorded in the result.
                switch (searchAlgorithmType)
                {
                    case SearchAlgorithmType.Fellenius:
                        searchAlgorithmType = SearchAlgorithmType.FelleniusLevenbergMarquardt;
                        break;
                    case SearchAlgorithmType.Bishop:
                        searchAlgorithmType = SearchAlgorithmType.BishopLevenbergMarquardt;
                        break;
                    case SearchAlgorithmType.Uplift:
                        searchAlgorithmType = SearchAlgorithmType.UpliftLevenbergMarquardt;
                        break;
                }
            }

            // Example: Bishop with finalizeWithLevenbergMarquardt true returns
            // BishopLevenbergMarquardt, while Bishop with false returns plain Bishop.
            return searchAlgorithmType;
        }

        /// <summary>
        /// Converts a search algorithm from the XML domain for input to the intern domain.
        /// </summary>
        /// <param name="searchAlgorithmType"></param>
        /// <param name="finalizeWithLevenbergMarquardt">
        /// The finalizeWithLevenbergMarquardt algorithm is based on the intern domain search algorithms.
        /// </param>
        /// <returns></returns>
        public static Interface_SearchAlgorithm ConvertToDomainType(SearchAlgorithmType searchAlgorithmType,
                                                                    out bool finalizeWithLevenbergMarquardt)
        {
            // Each Levenberg Marquardt variant collapses onto its base internal algorithm, so
            // eight XML values map onto five internal ones. The variant survives only through the
            // out flag that is set below.
            var conversion = new Dictionary<SearchAlgorithmType, Interface_SearchAlgorithm>
                {
                    {SearchAlgorithmType.Bishop, Interface_SearchAlgorithm.Bishop},
                    {SearchAlgorithmType.BishopLevenbergMarquardt, Interface_SearchAlgorithm.Bishop},
                    {SearchAlgorithmType.Uplift, Interface_SearchAlgorithm.Uplift},
                    {SearchAlgorithmType.UpliftLevenbergMarquardt, Interface_SearchAlgorithm.Uplift},
                    {SearchAlgorithmType.Fellenius, Interface_SearchAlgorithm.Fellenius},
                    {SearchAlgorithmType.FelleniusLevenbergMarquardt, Interface_SearchAlgorithm.Fellenius},
                    {SearchAlgorithmType.Spencer, Interface_SearchAlgorithm.Spencer},
                    {SearchAlgorithmType.None, Interface_SearchAlgorithm.None}
                };

            // The flag is derived from the input value alone, independently of the table. It is
            // assigned on both branches because an out parameter must be set before the method
            // returns.
            if (searchAlgorithmType == SearchAlgorithmType.BishopLevenbergMarquardt ||
                searchAlgorithmType == SearchAlgorithmType.UpliftLevenbergMarquardt ||
                searchAlgorithmType == SearchAlgorithmType.FelleniusLevenbergMarquardt)
            {
                finalizeWithLevenbergMarquardt = true;
            }
            else
            {
                // Reached for Bishop, Uplift, Fellenius, Spencer and None. It is also reached for
                // any unlisted value, which then throws at the lookup below after the flag has
                // already been set to false.
                finalizeWithLevenbergMarquardt = false;
            }
            
            // Example round trip: Uplift with the flag true becomes UpliftLevenbergMarquardt, and
            // that value comes back here as Uplift with the flag true. Spencer with the flag true
            // comes back as Spencer with the flag false, because the input direction drops the
            // flag for Spencer.
            return conversion[searchAlgorithmType];
        }

        #endregion

        #region Initialize population method

        /// <summary>
        /// Converts a initialize population method from the intern domain to the XML domain for input.
        /// </summary>
        /// <param name="initializePopulationMethod"></param>
        /// <returns></returns>
        public static InitializePopulationMethodType
            ConvertToInputType(InitializePopulationMethod initializePopulationMethod)
        {
            // The two internal methods map to two input values: RetainPreviousDefinitionsAtLevel0
            // is written as Auto and ApplyDefinitionsAtLevel0 as Insideverticals.
            var conversion = new Dictionary<InitializePopulationMethod, InitializePopulationMethodType>
                {
                    {InitializePopulationMethod.RetainPreviousDefinitionsAtLevel0, InitializePopulationMethodType.Auto},
                    {InitializePopulationMethod.ApplyDefinitionsAtLevel0, InitializePopulationMethodType.Insideverticals}
                };
            
            // Any method other than the two keys above throws KeyNotFoundException.
            return conversion[initializePopulationMethod];
        }

        /// <summary>
        /// Converts a initialize population method from the XML domain for input to the intern domain.
        /// </summary>
        /// <param name="initializePopulationMethodType"></param>
        /// <returns></returns>
        public static InitializePopulationMethod
            ConvertToDomainType(InitializePopulationMethodType initializePopulationMethodType)
        {
            // Inverse of the input-direction table: Auto reads back as
            // RetainPreviousDefinitionsAtLevel0 and Insideverticals as ApplyDefinitionsAtLevel0,
            // so each value survives a round trip.
            var conversion = new Dictionary<InitializePopulationMethodType, InitializePopulationMethod>
                {
                    {InitializePopulationMethodType.Auto, InitializePopulationMethod.RetainPreviousDefinitionsAtLevel0},
                    {InitializePopulationMethodType.Insideverticals, InitializePopulationMethod.ApplyDefinitionsAtLevel0}
                };

            return conversion[initializePopulationMethodType];
        }

        #endregion

        #region Stability model option

        /// <summary>
        /// Converts a stability model option from the intern domain to the XML domain for input.
        /// </summary>
        /// <param name="modelOption"></param>
        /// <returns></returns>
        public static StabilityModelOption ConvertToInputType(ModelOptions modelOption)
        {
            // Four options map one to one. SpencerGeneticAlgorithm is written as
            // Geneticallgorithms, BishopProbabilistic as Bishopprobabilistic and
            // UpliftVanProbabilistic as Uplifvanprobabilistic. Any other option throws
            // KeyNotFoundException at the return.
            var conversion = new Dictionary<ModelOptions, StabilityModelOption>
                {
                    {ModelOptions.BishopProbabilistic, StabilityModelOption.Bishopprobabilistic},
                    {ModelOptions.UpliftVanProbabilistic, StabilityModelOption.Uplifvanprobabilistic},
                    {ModelOptions.SpencerGeneticAlgorithm, StabilityModelOption.Geneticallgorithms},
                    {ModelOptions.None, StabilityModelOption.None}
                };

            return conversion[modelOption];
        }

        /// <summary>
        /// Converts a stability model option from the XML domain for input to the intern domain.
        /// </summary>
        /// <param name="stabilityModelOption"></param>
        /// <returns></returns>
        public static ModelOptions ConvertToDomainType(StabilityModelOption stabilityModelOption)
        {
            // Inverse of the input-direction table, so each of the four options round-trips
            // unchanged through ConvertToInputType and this method.
            var conversion = new Dictionary<StabilityModelOption, ModelOptions>
                {
                    {StabilityModelOption.Bishopprobabilistic, ModelOptions.BishopProbabilistic},
                    {StabilityModelOption.Uplifvanprobabilistic, ModelOptions.UpliftVanProbabilistic},
                    {StabilityModelOption.Geneticallgorithms, ModelOptions.SpencerGeneticAlgorithm},
                    {StabilityModelOption.None, ModelOptions.None}
                };

            return conversion[stabilityModelOption];
        }

        /// <summary>
        /// Converts a stability model option from the intern domain to the XML domain for output.
        /// </summary>
        /// <param name="modelOption"></param>
        /// <returns></returns>
        public static Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption ConvertToOutputType(ModelOptions modelOption)
        {
            // Same four pairs as the input direction, but against the output enum, which is a
            // separate type with the same member names. Both tables must list the same options to
            // keep input and output in step.
            var conversion = new Dictionary<ModelOptions, Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption>
                {
                    {ModelOptions.BishopProbabilistic, Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption.Bishopprobabilistic},
                    {ModelOptions.UpliftVanProbabilistic, Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption.Uplifvanprobabilistic},
                    {ModelOptions.SpencerGeneticAlgorithm, Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption.Geneticallgorithms},
                    {ModelOptions.None, Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption.None}
                };

            return conversion[modelOption];
        }

        /// <summary>
        /// Converts a stability model option from the XML domain for output to the intern domain.
        /// </summary>
        /// <param name="stabilityModelOption"></param>
        /// <returns></returns>
        public static ModelOptions ConvertOutputToDomainType(Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption stabilityModelOption)
        {
            // Reads the four output values back to internal options with the pairing used by
            // ConvertToOutputType, so an option written to output returns as itself.
            var conversion = new Dictionary<Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption, ModelOptions>
                {
                    {Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption.Bishopprobabilistic, ModelOptions.BishopProbabilistic},
                    {Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption.Uplifvanprobabilistic, ModelOptions.UpliftVanProbabilistic},
                    {Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption.Geneticallgorithms, ModelOptions.SpencerGeneticAlgorithm},
                    {Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption.None, ModelOptions.None}
                };

            return conversion[stabilityModelOption];
        }

        #endregion

        #region Soil type

        /// <summary>
        /// Converts a soil type from the intern domain to the XML domain for input.
        /// </summary>
        /// <param name="soilType"></param>
        /// <returns></returns>
        public static SoilClassificationType ConvertToInputType(Interface_SoilType soilType)
        {
            // Keys are typed with the Interface_SoilType alias while the entries use the SoilType
            // alias. Both aliases name the same enum, so the two mix freely. Eight soil types map
            // one to one onto classification values; only the casing differs, for example
            // SoilTypeA becomes Soiltypea.
            var conversion = new Dictionary<Interface_SoilType, SoilClassificationType>
                {
                    {SoilType.Clay, SoilClassificationType.Clay},
                    {SoilType.Pop, SoilClassificationType.Pop},
                    {SoilType.Peat, SoilClassificationType.Peat},
                    {SoilType.Sand, SoilClassificationType.Sand},
                    {SoilType.SoilTypeA, SoilClassificationType.Soiltypea},
                    {SoilType.SoilTypeB, SoilClassificationType.Soiltypeb},
                    {SoilType.SoilTypeC, SoilClassificationType.Soiltypec},
                    {SoilType.Silt, SoilClassificationType.Silt},
                };

            // Throws KeyNotFoundException for any soil type outside the eight keys above.
            return conversion[soilType];
        }

        /// <summary>
        /// Converts a soil type from the XML domain for input to the intern domain.
        /// </summary>
        /// <param name="soilType"></param>
        /// <returns></returns>
        public static SoilType ConvertToDomainType(SoilClassificationType soilType)
        {
            // Inverse of the input-direction table with the same eight pairs, so each soil type
            // survives a round trip through ConvertToInputType and this method.
            var conversion = new Dictionary<SoilClassificationType, SoilType>
                {
                    {SoilClassificationType.Clay, SoilType.Clay},
                    {SoilClassificationType.Pop, SoilType.Pop},
                    {SoilClassificationType.Peat, SoilType.Peat},
                    {SoilClassificationType.Sand, SoilType.Sand},
                    {SoilClassificationType.Soiltypea, SoilType.SoilTypeA},
                    {SoilClassificationType.Soiltypeb, SoilType.SoilTypeB},
                    {SoilClassificationType.Soiltypec, SoilType.SoilTypeC},
                    {SoilClassificationType.Silt, SoilType.Silt}
                };

            return conversion[soilType];
        }

        #endregion

        #region Stress value type

        /// <summary>
        /// Converts a stress value type from the intern domain to the XML domain for input.
        /// </summary>
        /// <param name="domainStressValueType"></param>
        /// <returns></returns>
        public static StressValueType ConvertToInputType(Interface_StressValueType domainStressValueType)
        {
            // Five stress value types map one to one; only the casing of the member names differs
            // between the two enums, for example HeadLineOffset is written as Headlineoffset.
            var conversion = new Dictionary<Interface_StressValueType, StressValueType>
                {
                    {Interface_StressValueType.PhreaticLevel, StressValueType.Phreaticlevel},
                    {Interface_StressValueType.TensionCrackLevel, StressValueType.Tensioncracklevel},
                    {Interface_StressValueType.HeadLine, StressValueType.Headline},
                    {Interface_StressValueType.HeadLineOffset, StressValueType.Headlineoffset},
                    {Interface_StressValueType.None, StressValueType.None}
                };

            // Inside this file, StressValueType is the XML input enum by the alias at the top,
            // while the internal enum is reached through Interface_StressValueType. A value
            // missing from the table throws KeyNotFoundException.
            return conversion[domainStressValueType];
        }

        /// <summary>
        /// Converts a stress value type from the XML domain for input to the intern domain.
        /// </summary>
        /// <param name="inputStressValueType"></param>
        /// <returns></returns>
        public static Interface_StressValueType ConvertToDomainType(StressValueType inputStressValueType)
        {
            // Inverse of the input-direction table, so each of the five values round-trips. A
            // value outside it throws KeyNotFoundException.
            var conversion = new Dictionary<StressValueType, Interface_StressValueType>
                {
                    {StressValueType.Phreaticlevel, Interface_StressValueType.PhreaticLevel},
                    {StressValueType.Tensioncracklevel, Interface_StressValueType.TensionCrackLevel},
                    {StressValueType.Headline, Interface_StressValueType.HeadLine},
                    {StressValueType.Headlineoffset, Interface_StressValueType.HeadLineOffset},
                    {StressValueType.None, Interface_StressValueType.None}
                };

            return conversion[inputStressValueType];
        }

        #endregion

        #region Yield stress line priority

        /// <summary>
        /// Converts a yield stress line priority from the intern domain to the XML domain for input.
        /// </summary>
        /// <param name="domainYieldStressLinePriority"></param>
        /// <returns></returns>
        public static YieldStressLinePriority ConvertToInputType(Interface_YieldStressLinePriority domainYieldStressLinePriority)
        {
            // Three priorities map across: NewCalculation is written as New, and None and Reuse
            // keep their names. YieldStressLinePriority is the XML input enum here by the alias at
            // the top, and Interface_YieldStressLinePriority is the internal one.
            var conversion = new Dictionary<Interface_YieldStressLinePriority, YieldStressLinePriority>
                {
                    {Interface_YieldStressLinePriority.None, YieldStressLinePriority.None},
                    {Interface_YieldStressLinePriority.Reuse, YieldStressLinePriority.Reuse},
                    {Interface_YieldStressLinePriority.NewCalculation, YieldStressLinePriority.New}
                };

            return conversion[domainYieldStressLinePriority];
        }

        /// <summary>
        /// Converts a yield stress line priority from the XML domain for input to the intern domain.
        /// </summary>
        /// <param name="inputYieldStressLinePriority"></param>
        /// <returns></returns>
        public static Interface_YieldStressLinePriority ConvertToDomainType(YieldStressLinePriority inputYieldStressLinePriority)
        {
            // Inverse of the input-direction table: New reads back as NewCalculation, so all three
            // priorities survive a round trip.
            var conversion = new Dictionary<YieldStressLinePriority, Interface_YieldStressLinePriority>
                {
                    {YieldStressLinePriority.None, Interface_YieldStressLinePriority.None},
                    {YieldStressLinePriority.Reuse, Interface_YieldStressLinePriority.Reuse},
                    {YieldStressLinePriority.New, Interface_YieldStressLinePriority.NewCalculation}
                };

            return conversion[inputYieldStressLinePriority];
        }

        #endregion

        #region Water pressure interpolation model

        /// <summary>
        /// Converts a waterpressure interpolation model from the intern domain to the XML domain for input.
        /// </summary>
        /// <param name="waterPressureInterpolationModel"></param>
        /// <returns></returns>
        public static WaterPressureInterpolationModelType ConvertToInputType(
            Quarovan.Geo.Common.Geometry.WaterpressureInterpolationModel waterPressureInterpolationModel)
        {
            // Only Bishop and Spencer are mapped, so any other interpolation model throws
            // KeyNotFoundException at the return rather than being written.
            var conversion = new Dictionary<Quarovan.Geo.Common.Geometry.WaterpressureInterpolationModel, WaterPressureInterpolationModelType>
                {
                    {Quarovan.Geo.Common.Geometry.WaterpressureInterpolationModel.Bishop, WaterPressureInterpolationModelType.Bishop},
                    {Quarovan.Geo.Common.Geometry.WaterpressureInterpolationModel.Spencer, WaterPressureInterpolationModelType.Spencer},
                };

            return conversion[waterPressureInterpolationModel];
        }

        /// <summary>
        /// Converts a waterpressure interpolation model from the XML domain for input to the intern domain.
        /// </summary>
        /// <param name="waterPressureInterpolationModelType"></param>
        /// <returns></returns>
        public static Quarovan.Geo.Common.Geometry.WaterpressureInterpolationModel ConvertToDomainType(
            WaterPressureInterpolationModelType waterPressureInterpolationModelType)
        {
            // Inverse of the input-direction table; Bishop and Spencer round-trip unchanged, and
            // any other value throws KeyNotFoundException.
            var conversion = new Dictionary<WaterPressureInterpolationModelType, Quarovan.Geo.Common.Geometry.WaterpressureInterpolationModel>
                {
                    {WaterPressureInterpolationModelType.Bishop, Quarovan.Geo.Common.Geometry.WaterpressureInterpolationModel.Bishop},
                    {WaterPressureInterpolationModelType.Spencer, Quarovan.Geo.Common.Geometry.WaterpressureInterpolationModel.Spencer}
                };

            return conversion[waterPressureInterpolationModelType];
        }

        #endregion

        #region Orientation Type

        /// <summary>
        /// Converts a orientation type from the intern domain to the XML domain for input.
        /// </summary>
        /// <param name="domainOrientation"></param>
        /// <returns></returns>
        public static OrientationType ConvertToInputType(GridOrientation domainOrientation)
        {
            // Both orientations map to input values of the same name; any other value throws
            // KeyNotFoundException at the return.
            var conversion = new Dictionary<GridOrientation, OrientationType>
                {
                    {GridOrientation.Parallel, OrientationType.Parallel},
                    {GridOrientation.Perpandicular, OrientationType.Perpandicular}
                };

            return conversion[domainOrientation];
        }

        /// <summary>
        /// Converts a orientation type from the XML domain for input to the intern domain.
        /// </summary>
        /// <param name="inputOrientation"></param>
        /// <returns></returns>
        public static GridOrientation ConvertToDomainType(OrientationType inputOrientation)
        {
            // Inverse of the input-direction table, so Parallel and Perpandicular each round-trip
            // unchanged.
            var conversion = new Dictionary<OrientationType, GridOrientation>
                {
                    {OrientationType.Parallel, GridOrientation.Parallel},
                    {OrientationType.Perpandicular, GridOrientation.Perpandicular}
                };

            return conversion[inputOrientation];
        }
        #endregion

        #region Slip Plane Position

        /// <summary>
        /// Converts a slip plane position from the intern domain to the XML domain for input.
        /// </summary>
        /// <param name="domainSlipPlanePosition"></param>
        /// <returns></returns>
        public static SearchAreaConditionsTypeSlipPlanePosition ConvertToInputType(
            SlipPlanePosition domainSlipPlanePosition)
        {
            // Only the two traffic-load positions are mapped. The TrafficLoad prefix is dropped on
            // the input side, so TrafficLoadOutsideInside is written as OutsideInside. Any other
            // position throws KeyNotFoundException at the return.
            var conversion =
                new Dictionary<SlipPlanePosition, SearchAreaConditionsTypeSlipPlanePosition>
                    {
                        {
                            SlipPlanePosition.TrafficLoadMarginalMidOutside,
                            SearchAreaConditionsTypeSlipPlanePosition.MarginalMidOutside
                        },
                        {
                            SlipPlanePosition.TrafficLoadOutsideInside,
                            SearchAreaConditionsTypeSlipPlanePosition.OutsideInside
                        }
                    };

            return conversion[domainSlipPlanePosition];
        }

        /// <summary>
        /// Converts a slip plane position from the XML domain for input to the intern domain.
        /// </summary>
        /// <param name="inputSlipPlanePosition"></param>
        /// <returns></returns>
        public static SlipPlanePosition ConvertToDomainType(
            SearchAreaConditionsTypeSlipPlanePosition inputSlipPlanePosition)
        {
            // Inverse of the input-direction table: the input values regain the TrafficLoad
            // prefix, so both positions round-trip.
            var conversion =
                new Dictionary<SearchAreaConditionsTypeSlipPlanePosition, SlipPlanePosition>
                    {
                        {
                            SearchAreaConditionsTypeSlipPlanePosition.MarginalMidOutside,
                            SlipPlanePosition.TrafficLoadMarginalMidOutside
                        },
                        {
                            SearchAreaConditionsTypeSlipPlanePosition.OutsideInside,
                            SlipPlanePosition.TrafficLoadOutsideInside
                        }
                    };

            return conversion[inputSlipPlanePosition];
        }
        #endregion

        #region CharacteristicPoint Type

        /// <summary>
        /// Converts a characteristic point from the intern domain to the XML domain for input.
        /// </summary>
        /// <param name="domainCharacteristicPoint"></param>
        /// <returns></returns>
        public static CharacteristicPointType ConvertToInputType(Geo.Common.Geometry.CharacteristicPointType domainCharacteristicPoint)
        {
            // Seventeen characteristic points map one to one, and the two enums differ only in
            // casing: PlLine2Left becomes Plline2left and HeadPL2 becomes HeadPl2.
            // CharacteristicPointType without a prefix is the XML input enum by the alias at the
            // top, while the internal enum is written out with its namespace.
            var conversion = new Dictionary<Geo.Common.Geometry.CharacteristicPointType,CharacteristicPointType>
                {
                    {Geo.Common.Geometry.CharacteristicPointType.SurfaceLine1, CharacteristicPointType.Surfaceline1},
                    {Geo.Common.Geometry.CharacteristicPointType.SurfaceLine2, CharacteristicPointType.Surfaceline2},
                    {Geo.Common.Geometry.CharacteristicPointType.SurfaceLine3, CharacteristicPointType.Surfaceline3},
                    {Geo.Common.Geometry.CharacteristicPointType.SurfaceLine4, CharacteristicPointType.Surfaceline4},
                    {Geo.Common.Geometry.CharacteristicPointType.PlLine1Outside, CharacteristicPointType.Plline1Outside},
                    {Geo.Common.Geometry.CharacteristicPointType.PlLine1Inside, CharacteristicPointType.Plline1Inside},
                    {Geo.Common.Geometry.CharacteristicPointType.PlLine2Left, CharacteristicPointType.Plline2left},
                    {Geo.Common.Geometry.CharacteristicPointType.PlLine2Right, CharacteristicPointType.Plline2right},
                    {Geo.Common.Geometry.CharacteristicPointType.PlLine3, CharacteristicPointType.Plline3},
                    {Geo.Common.Geometry.CharacteristicPointType.PlLine4, CharacteristicPointType.Plline4},
                    {Geo.Common.Geometry.CharacteristicPointType.HeadLine1, CharacteristicPointType.Headline1},
                    {Geo.Common.Geometry.CharacteristicPointType.HeadLine2, CharacteristicPointType.Headline2},
                    {Geo.Common.Geometry.CharacteristicPointType.HeadPL2, CharacteristicPointType.HeadPl2},
                    {Geo.Common.Geometry.CharacteristicPointType.HeadPL3, CharacteristicPointType.HeadPl3},
                    {Geo.Common.Geometry.CharacteristicPointType.HeadPL4, CharacteristicPointType.HeadPl4},
                    {Geo.Common.Geometry.CharacteristicPointType.SoilStressPoint, CharacteristicPointType.SoilStressPoint},
                    {Geo.Common.Geometry.CharacteristicPointType.TrafficLoad, CharacteristicPointType.Trafficload}
                };

            // A point type missing from the table throws KeyNotFoundException, so a new internal
            // point type needs entries both here and in the reverse table below.
            return conversion[domainCharacteristicPoint];
            
        }

        /// <summary>
        /// Converts a characteristic point from the XML domain for input to the intern domain.
        /// </summary>
        /// <param name="inputCharacteristicPoint"></param>
        /// <returns></returns>
        public static  Geo.Common.Geometry.CharacteristicPointType
            ConvertToDomainType(CharacteristicPointType inputCharacteristicPoint)
        {
            // Mirror of the input-direction table with the same seventeen pairs, so every listed
            // point type survives a round trip.
            var conversion = new Dictionary<CharacteristicPointType, Geo.Common.Geometry.CharacteristicPointType>
                {
                    {CharacteristicPointType.Surfaceline1, Geo.Common.Geometry.CharacteristicPointType.SurfaceLine1},
                    {CharacteristicPointType.Surfaceline2, Geo.Common.Geometry.CharacteristicPointType.SurfaceLine2},
                    {CharacteristicPointType.Surfaceline3, Geo.Common.Geometry.CharacteristicPointType.SurfaceLine3},
                    {CharacteristicPointType.Surfaceline4, Geo.Common.Geometry.CharacteristicPointType.SurfaceLine4},
                    {CharacteristicPointType.Plline1Outside, Geo.Common.Geometry.CharacteristicPointType.PlLine1Outside},
                    {CharacteristicPointType.Plline1Inside, Geo.Common.Geometry.CharacteristicPointType.PlLine1Inside},
                    {CharacteristicPointType.Plline2left, Geo.Common.Geometry.CharacteristicPointType.PlLine2Left},
                    {CharacteristicPointType.Plline2right, Geo.Common.Geometry.CharacteristicPointType.PlLine2Right},
                    {CharacteristicPointType.Plline3, Geo.Common.Geometry.CharacteristicPointType.PlLine3},
                    {CharacteristicPointType.Plline4, Geo.Common.Geometry.CharacteristicPointType.PlLine4},
                    {CharacteristicPointType.Headline1, Geo.Common.Geometry.CharacteristicPointType.HeadLine1},
                    {CharacteristicPointType.Headline2, Geo.Common.Geometry.CharacteristicPointType.HeadLine2},
                    {CharacteristicPointType.HeadPl2, Geo.Common.Geometry.CharacteristicPointType.HeadPL2},
                    {CharacteristicPointType.HeadPl3, Geo.Common.Geometry.CharacteristicPointType.HeadPL3},
                    {CharacteristicPointType.HeadPl4, Geo.Common.Geometry.CharacteristicPointType.HeadPL4},
                    {CharacteristicPointType.SoilStressPoint, Geo.Common.Geometry.CharacteristicPointType.SoilStressPoint},
                    {CharacteristicPointType.Trafficload, Geo.Common.Geometry.CharacteristicPointType.TrafficLoad}
                };

            return conversion[inputCharacteristicPoint];
        }
        #endregion

        #region Dike Soil Scenario
        /// <summary>
        /// Converts a HRDike soil scenario from the intern domain to the XML domain for input.
        /// </summary>
        /// <param name="domainDikeSoilScenario"></param>
        /// <returns></returns>
        public static DikeSoilScenarioType ConvertToInputType(Interface_DikeSoilScenario domainDikeSoilScenario)
        {
            // Four scenarios map one to one with only casing changing, for example AutomaticCat1
            // to Automaticcat1 and AddedLayer to Addedlayer. Any other scenario throws
            // KeyNotFoundException at the return.
            var conversion = new Dictionary<Interface_DikeSoilScenario, DikeSoilScenarioType>
                {
                    {Interface_DikeSoilScenario.AutomaticCat1, DikeSoilScenarioType.Automaticcat1},
                    {Interface_DikeSoilScenario.AutomaticCat2, DikeSoilScenarioType.Automaticcat2},
                    {Interface_DikeSoilScenario.AutomaticCat3, DikeSoilScenarioType.Automaticcat3},
                    {Interface_DikeSoilScenario.AddedLayer, DikeSoilScenarioType.Addedlayer}
                };

            return conversion[domainDikeSoilScenario];
        }

        /// <summary>
        /// Converts a HRDike soil scenario from the XML domain for input to the intern domain.
        /// </summary>
        /// <param name="inputDikeSoilScenario"></param>
        /// <returns></returns>
        public static Interface_DikeSoilScenario ConvertToDomainType(DikeSoilScenarioType inputDikeSoilScenario)
        {
            // Inverse of the input-direction table, so each of the four scenarios round-trips
            // unchanged.
            var conversion = new Dictionary<DikeSoilScenarioType, Interface_DikeSoilScenario>
            {
                {DikeSoilScenarioType.Automaticcat1, Interface_DikeSoilScenario.AutomaticCat1},
                {DikeSoilScenarioType.Automaticcat2, Interface_DikeSoilScenario.AutomaticCat2},
                {DikeSoilScenarioType.Automaticcat3, Interface_DikeSoilScenario.AutomaticCat3},
                {DikeSoilScenarioType.Addedlayer, Interface_DikeSoilScenario.AddedLayer}
            };

            return conversion[inputDikeSoilScenario];
        }

        #endregion

        #region Calculation Result

        /// <summary>
        /// Converts a calculation result from the intern domain to the XML domain for output.
        /// </summary>
        /// <param name="calculationResult"></param>
        /// <returns></returns>
        public static Result ConvertToOutputType(DomainResult calculationResult)
        {
            // Nine results map to output values of identical name. DomainResult is the alias for
            // the calculation's result enum. A result not listed throws KeyNotFoundException at
            // the return, so a new result needs an entry here and in the reverse table.
            var conversion = new Dictionary<DomainResult, Result>
                {
                    {DomainResult.NoRun, Result.NoRun},
                    {DomainResult.InvalidInputData, Result.InvalidInputData},
                    {DomainResult.InvalidInputStructure, Result.InvalidInputStructure},
                    {DomainResult.NoInput, Result.NoInput},
                    {DomainResult.NoLicense, Result.NoLicense},
                    {DomainResult.RunFailed, Result.RunFailed},
                    {DomainResult.Succeeded, Result.Succeeded},
                    {DomainResult.UnexpectedError, Result.UnexpectedError},
                    {DomainResult.UserAbort, Result.UserAbort}
                };

            return conversion[calculationResult];
        }

        /// <summary>
        /// Converts a calculation result from the XML domain for output to the intern domain.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static DomainResult ConvertToDomainType(Result result)
        {
            // Inverse of the output-direction table with the same nine pairs, so every listed
            // result round-trips unchanged.
            var conversion = new Dictionary<Result, DomainResult>
                {
                    {Result.NoRun, DomainResult.NoRun},
                    {Result.InvalidInputData, DomainResult.InvalidInputData},
                    {Result.InvalidInputStructure, DomainResult.InvalidInputStructure},
                    {Result.NoInput, DomainResult.NoInput},
                    {Result.NoLicense, DomainResult.NoLicense},
                    {Result.RunFailed, DomainResult.RunFailed},
                    {Result.Succeeded, DomainResult.Succeeded},
                    {Result.UnexpectedError, DomainResult.UnexpectedError},
                    {Result.UserAbort, DomainResult.UserAbort}
                };
            return conversion[result];
        }

        #endregion

        #region Log Message Type

        /// <summary>
        /// Converts a message type from the intern domain to the xml domain for export.
        /// </summary>
        /// <param name="logMessageType"></param>
        /// <returns></returns>
        public static MessageType ConvertToOutputType(LogMessageType logMessageType)
        {
            // Verification is reported as Warning and Error as Error, and the Information, File
            // and None entries all target Information. MessageType is the XML output enum here by
            // the alias at the top.
            var conversion = new Dictionary<LogMessageType, MessageType>
                {
                    {LogMessageType.Error, MessageType.Error},
                    {LogMessageType.File, MessageType.Information},
                    {LogMessageType.Information, MessageType.Information},
                    {LogMessageType.None, MessageType.Information},
                    {LogMessageType.Verification, MessageType.Warning}
                };

            // The guard runs before the lookup, so None, File and StartZeroProgress end in an
            // ArgumentException naming the value. The only values that convert without an
            // exception are Error, Information and Verification.
            if (logMessageType == LogMessageType.None ||
                logMessageType == LogMessageType.File ||
                logMessageType == LogMessageType.StartZeroProgress)
            {
                // The message is built by concatenation, so the enum member name appears in
                // quotes, for example 'File' is not a supported log message type.
                throw new ArgumentException("'" + logMessageType + "' is not a supported log message type.");
            }

            // Example: Verification returns Warning, and ConvertOutputToDomainType maps Warning
            // back to Verification.
            return conversion[logMessageType];
        }

        /// <summary>
        /// Converts a message type from the xml domain to the domain type.
        /// </summary>
        /// <param name="messageType"></param>
        /// <returns></returns>
        public static LogMessageType ConvertOutputToDomainType(MessageType messageType)
        {
            // Three output types map back, with Warning becoming Verification, so the three values
            // accepted by ConvertToOutputType round-trip. No output value maps to None, File or
            // StartZeroProgress.
            var conversion = new Dictionary<MessageType, LogMessageType>
                {
                    {MessageType.Error, LogMessageType.Error},
                    {MessageType.Information, LogMessageType.Information},
                    {MessageType.Warning, LogMessageType.Verification}
                };

            return conversion[messageType];
        }

        /// <summary>
        /// Converts a message type from the intern domain to the Waternetcreator xml domain for export.
        /// </summary>
        /// <param name="domainMessageType"></param>
        /// <returns></returns>
        public static MessageTypeWaternetCreatorOutput ConvertToWaternetCreatorOutputType(LogMessageType domainMessageType)
        {
            // Same pairing as the XML output conversion, but it targets the Waternet creator
            // output enum, a separate type reached through the MessageTypeWaternetCreatorOutput
            // alias. Keep the two tables in step so that both outputs report messages alike.
            var conversion = new Dictionary<LogMessageType, MessageTypeWaternetCreatorOutput>
                {
                    {LogMessageType.Error, MessageTypeWaternetCreatorOutput.Error},
                    {LogMessageType.File, MessageTypeWaternetCreatorOutput.Information},
                    {LogMessageType.Information, MessageTypeWaternetCreatorOutput.Information},
                    {LogMessageType.None, MessageTypeWaternetCreatorOutput.Information},
                    {LogMessageType.Verification, MessageTypeWaternetCreatorOutput.Warning}
                };

            // Same guard as in ConvertToOutputType, applied before the lookup: None, File and
            // StartZeroProgress raise an ArgumentException, which leaves Error, Information and
            // Verification as the values that convert.
            if (domainMessageType == LogMessageType.None ||
                domainMessageType == LogMessageType.File ||
                domainMessageType == LogMessageType.StartZeroProgress)
            {
                throw new ArgumentException("'" + domainMessageType + "' is not a supported log message type.");
            }

            // Example: Error returns the creator enum's Error, and Verification returns its
            // Warning.
            return conversion[domainMessageType];
        }

        /// <summary>
        /// Converts a message type from the Waternetcreator xml domain to the domain type.
        /// </summary>
        /// <param name="messageType"></param>
        /// <returns></returns>
        public static LogMessageType ConvertWaternetCreatorOutputToDomainType(MessageTypeWaternetCreatorOutput messageType)
        {
            // Inverse for the Waternet creator enum: Warning reads back as Verification, while
            // Error and Information keep their names.
            var conversion = new Dictionary<MessageTypeWaternetCreatorOutput, LogMessageType>
                {
                    {MessageTypeWaternetCreatorOutput.Error, LogMessageType.Error},
                    {MessageTypeWaternetCreatorOutput.Information, LogMessageType.Information},
                    {MessageTypeWaternetCreatorOutput.Warning, LogMessageType.Verification}
                    
                };

            // Any creator message type outside the three keys throws KeyNotFoundException.
            return conversion[messageType];
        }

        #endregion

    }
}
