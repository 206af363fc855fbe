using System;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Io.XmlInput;
using Quarovan.MacroStability.Preprocessing;
using MessageType = Quarovan.MacroStability.Io.XmlWaternetCreatorOutput.MessageType;
using LogMessageType = Quarovan.Geo.Common.Standard.LogMessageType;
using Quarovan.SearchAlgorithms;
using Quarovan.WaternetCreator.Creator;
using SoilType = Quarovan.Geo.Common.Geometry.SoilType;

namespace Quarovan.MacroStability.XmlConversion
{
    /// <summary>
    /// Utility class for the model conversion stage. This class contains methods
    /// to translate model structures and enumerations among each other.
    /// </summary>
    public static class ConversionHelper
    {
        /// <summary>
        /// Method that converts a shear strength model from the Domain to the Xml Input
        /// </summary>
        /// <param name="shearStrengthModel">Shear strength model of the Domain</param>
        /// <returns>Shear strength model of the Xml Input</returns>
        public static ShearStrengthModelType ConvertToInputType(ShearStrengthModel shearStrengthModel)
        {
            // Each conversion in this class is a plain dictionary lookup. An enum value with no
            // entry throws KeyNotFoundException, so a member added to either enum needs a matching
            // entry in both direction tables.
            return ConversionHelperDictionaries.ShearStrengthDomainToXmlInputTranslationTable[shearStrengthModel];
        }

        /// <summary>
        /// Method that converts a shear strength model from the Xml Input to the Domain
        /// </summary>
        /// <param name="shearStrengthModel">Shear strength model of the Xml Input</param>
        /// <returns>Shear strength model of the Domain</returns>
        public static ShearStrengthModel ConvertToDomainType(ShearStrengthModelType shearStrengthModel)
        {
            // XML input values absent from the table, including undefined numeric values that
            // deserialization may produce, throw KeyNotFoundException.
            return ConversionHelperDictionaries.ShearStrengthXmlInputToDomainTranslationTable[shearStrengthModel];
        }

        /// <summary>
        /// Method that converts a shear strength model from the Domain to the Xml Output
        /// </summary>
        /// <param name="shearStrengthModel">Shear strength model of the Domain</param>
        /// <returns>Shear strength model of the Xml Output</returns>
        public static Io.XmlOutput.ShearStrengthModelType ConvertToOutputType(ShearStrengthModel shearStrengthModel)
        {
            // The output enum is a separate type from the input enum, so it has its own table. The
            // two tables must be kept consistent by hand.
            return ConversionHelperDictionaries.ShearStrengthDomainToXmlOutputTranslationTable[shearStrengthModel];
        }

        /// <summary>
        /// Method that converts a shear strength model from the Xml Output to the Domain
        /// </summary>
        /// <param name="shearStrengthModel">Shear strength model of the Xml Output</param>
        /// <returns>Shear strength model of the Domain</returns>
        public static ShearStrengthModel ConvertOutputToDomainType(Io.XmlOutput.ShearStrengthModelType shearStrengthModel)
        {
            // This is the inverse of the domain-to-output table. A domain value that is reachable
            // one way but missing here breaks reading back written output.
            return ConversionHelperDictionaries.ShearStrengthXmlOutputToDomainTranslationTable[shearStrengthModel];
        }

        /// <summary>
        /// Method that converts a search algorithm type. To enable the partial use of the Levenberg-
        /// Marquardt algorithm method, an additional flag is required.
        /// </summary>
        /// <param name="searchAlgorithm">Search algorithm of the Domain</param>
        /// <param name="finalizeWithLevenbergMarquardt">Flag indicating the finalization with the Levenberg-Marquardt algorithm</param>
        /// <returns>Search algorithm type of the input</returns>
        public static SearchAlgorithmType ConvertToInputType(SearchAlgorithm searchAlgorithm, bool finalizeWithLevenbergMarquardt)
        {
            // The table yields the plain algorithm type. Any Levenberg-Marquardt variant is added
            // below, so the table does not need combined entries for the domain side.
            var searchAlgorithmType = ConversionHelperDictionaries.SearchAlgorithmDomainToXmlInputTranslationTable[searchAlgorithm];

            // When the flag is false, the table result is returned unchanged.
            if (finalizeWithLevenbergMarquardt)
            {
                // Only Grid, Beeswarm and Genetic have a combined variant. Any other algorithm
                // type is returned as is even when the flag is true, so the flag is silently
                // dropped for it. For example, Grid with true gives GridAndLevenbergMarquardt,
                // while an algorithm without a combined form keeps its own type.
                switch (searchAlgorithmType)
                {
                    case SearchAlgorithmType.Grid:
                        searchAlgorithmType = SearchAlgorithmType.GridAndLevenbergMarquardt;
                        break;
                    case SearchAlgorithmType.Beeswarm:
                        searchAlgorithmType = SearchAlgorithmType.BeeswarmAndLevenbergMarquardt;
                        break;
                    case SearchAlgorithmType.Genetic:
                        searchAlgorithmType = SearchAlgorithmType.GeneticAndLevenbergMarquardt;
                        break;
                }
            }

            return searchAlgorithmType;
        }

        /// <summary>
        /// Method that converts a search algorithm type. To enable the partial use of the Levenberg-
        /// Marquardt algorithm method, an additional flag is returned.
        /// </summary>
        /// <param name="searchAlgorithmType">Search algorithm type of the Xml Input</param>
        /// <param name="finalizeWithLevenbergMarquardt">Flag indicating the finalization with the Levenberg-Marquardt algorithm</param>
        /// <returns>Search algorithm of the domain</returns>
        public static SearchAlgorithm ConvertToDomainType(SearchAlgorithmType searchAlgorithmType, out bool finalizeWithLevenbergMarquardt)
        {
            // The out flag is set before the lookup, covering every path, so the compiler's
            // definite-assignment rule holds even if the lookup below throws. The three combined
            // types set it to true and every other type sets it to false.
            switch (searchAlgorithmType)
            {
                case SearchAlgorithmType.GridAndLevenbergMarquardt:
                case SearchAlgorithmType.GeneticAndLevenbergMarquardt:
                case SearchAlgorithmType.BeeswarmAndLevenbergMarquardt:
                    finalizeWithLevenbergMarquardt = true;
                    break;
                default:
                    finalizeWithLevenbergMarquardt = false;
                    break;
            }

            // The combined types must appear as keys in this table, mapped to their base domain
            // algorithm. Otherwise, a file that asks for a Levenberg-Marquardt finish throws
            // KeyNotFoundException. Round trip: Genetic with true becomes
            // GeneticAndLevenbergMarquardt, which comes back as the Genetic entry of this table
            // with the flag set to true.
            return ConversionHelperDictionaries.SearchAlgorithmXmlInputToDomainTranslationTable[searchAlgorithmType];
        }

        /// <summary>
        /// Method that converts an initialize population method.
        /// </summary>
        /// <param name="initializePopulationMethod">Initialize population method of the Domain</param>
        /// <returns>Initialize population method type input</returns>
        public static InitializePopulationMethodType ConvertToInputType(InitializePopulationMethod initializePopulationMethod)
        {
            return ConversionHelperDictionaries.PopulationMethodDomainToXmlInputTranslationTable[initializePopulationMethod];
        }

        /// <summary>
        /// Method that converts an initialize population method type.
        /// </summary>
        /// <param name="initializePopulationMethodType">Initialize population method of the Xml Input</param>
        /// <returns>Initialize population method type</returns>
        public static InitializePopulationMethod ConvertToDomainType(InitializePopulationMethodType initializePopulationMethodType)
        {
            return ConversionHelperDictionaries.PopulationMethodXmlToDomainInputTranslationTable[initializePopulationMethodType];
        }

        /// <summary>
        /// Method that converts an stability model type.
        /// </summary>
        /// <param name="modelOption">Stability model option of the Domain</param>
        /// <returns>Stability model option of the Xml Input</returns>
        public static StabilityModelOption ConvertToInputType(ModelOptions modelOption)
        {
            // Input and output have distinct StabilityModelOption types, so the input and output
            // tables are maintained separately.
            return ConversionHelperDictionaries.StabilityModelDomainToXmlInputTranslationTable[modelOption];
        }

        /// <summary>
        /// Method that converts an stability model option type.
        /// </summary>
        /// <param name="stabilityModelOption">Stability model option of the Xml Input</param>
        /// <returns>Stability model option of the domain</returns>
        public static ModelOptions ConvertToDomainType(StabilityModelOption stabilityModelOption)
        {
            return ConversionHelperDictionaries.StabilityModelXmlToDomainInputTranslationTable[stabilityModelOption];
        }

        /// <summary>
        /// Method that converts a stability model type.
        /// </summary>
        /// <param name="modelOption">Stability model option of the Domain</param>
        /// <returns>Stability model option of the Xml Output</returns>
        public static Io.XmlOutput.StabilityModelOption ConvertToOutputType(ModelOptions modelOption)
        {
            // This uses the output StabilityModelOption type, not the input type of the same name,
            // and the table must cover every domain option that can be written.
            return ConversionHelperDictionaries.StabilityModelDomainToXmlOutputTranslationTable[modelOption];
        }
        
        /// <summary>
        /// Method that converts a stability model option type.
        /// </summary>
        /// <param name="stabilityModelOption">Stability model option of the Xml Output</param>
        /// <returns>Stability model option of the domain</returns>
        public static ModelOptions ConvertOutputToDomainType(Io.XmlOutput.StabilityModelOption stabilityModelOption)
        {
            return ConversionHelperDictionaries.StabilityModelXmlToDomainOutputTranslationTable[stabilityModelOption];
        }

        /// <summary>
        /// Method that converts a soil type.
        /// </summary>
        /// <param name="soilType">Soil classification type of the Domain</param>
        /// <returns>Soil classification type of the Xml Input</returns>
        public static SoilClassificationType ConvertToInputType(SoilType soilType)
        {
            return ConversionHelperDictionaries.SoilTypeDomainToXmlInputTranslationTable[soilType];
        }

        /// <summary>
        /// Method that converts a soil type.
        /// </summary>
        /// <param name="soilType">Soil classification type of the input</param>
        /// <returns>Soil classification type of the Domain</returns>
        public static SoilType ConvertToDomainType(SoilClassificationType soilType)
        {
            return ConversionHelperDictionaries.SoilTypeXmlInputToDomainTranslationTable[soilType];
        }

        /// <summary>
        /// Method that converts a stress value type that is part of the shear strength model Headlines from the Domain to the Xml Input
        /// </summary>
        /// <param name="domainStressValueType">Stress value type of the Domain</param>
        /// <returns>Stress value of the Xml Input</returns>
        public static Io.XmlInput.StressValueType ConvertToInputType(Quarovan.Geo.Common.Geometry.StressValueType domainStressValueType)
        {
            // Both enums are named StressValueType, so the parameter and return types are fully
            // qualified to keep the overloads apart.
            return ConversionHelperDictionaries.StressValueTypeDomainToXmlInputTranslationTable[domainStressValueType];
        }

        /// <summary>
        /// Method that converts a stress value type that is part of the shear strength model Headlines from the Xml Input to the Domain
        /// </summary>
        /// <param name="inputStressValueType">Stress value type of the Xml Input</param>
        /// <returns>Stress value type of the Domain</returns>
        public static Geo.Common.Geometry.StressValueType ConvertToDomainType(Io.XmlInput.StressValueType inputStressValueType)
        {
            return ConversionHelperDictionaries.StressValueTypeXmlInputToDomainTranslationTable[inputStressValueType];
        }

        /// <summary>
        /// Method that converts a yield stress line priority type from the Domain to the Xml Input
        /// </summary>
        /// <param name="domainYieldStressLinePriority">Yield stress line priority type of the Domain</param>
        /// <returns>Yield stress line priority type of the Xml Input</returns>
        public static Io.XmlInput.YieldStressLinePriority ConvertToInputType(Geo.Common.Geometry.YieldStressLinePriority domainYieldStressLinePriority)
        {
            // The YieldStressLinePriority name also exists in both namespaces, which is why both
            // types are qualified.
            return ConversionHelperDictionaries.YieldStressLinePriorityDomainToXmlInputTranslationTable[domainYieldStressLinePriority];
        }

        /// <summary>
        /// Method that converts a yield stress line priority type from the Xml Input to the Domain
        /// </summary>
        /// <param name="inputYieldStressLinePriority">Yield stress line priority type of the Xml Input</param>
        /// <returns>Yield stress line priority type of the Domain</returns>
        public static Geo.Common.Geometry.YieldStressLinePriority ConvertToDomainType(Io.XmlInput.YieldStressLinePriority inputYieldStressLinePriority)
        {
            return ConversionHelperDictionaries.YieldStressLinePriorityXmlInputToDomainTranslationTable[inputYieldStressLinePriority];
        }

        /// <summary>
        /// Method that converts a waterpressure interpolation model type from the Domain to the Xml Input
        /// </summary>
        /// <param name="waterPressureInterpolationModel">The WaterPressureInterpolationModel</param>
        /// <returns>The WaterPressureInterpolationModelType</returns>
        public static WaterPressureInterpolationModelType ConvertToInputType(WaterpressureInterpolationModel waterPressureInterpolationModel)
        {
            return ConversionHelperDictionaries.WaterPressureInterpolationModelDomainToXmlInputTranslationTable[waterPressureInterpolationModel];
        }

        /// <summary>
        /// Method that converts a waterpressure interpolation model type from the Xml Input to the Domain
        /// </summary>
        /// <param name="waterPressureInterpolationModelType">The WaterPressureInterpolationModelType</param>
        /// <returns>The Domain WaterPressureInterpolationModel</returns>
        public static Geo.Common.Geometry.WaterpressureInterpolationModel ConvertToDomainType(WaterPressureInterpolationModelType waterPressureInterpolationModelType)
        {
            return ConversionHelperDictionaries.WaterPressureInterpolationModelXmlInputToDomainTranslationTable[waterPressureInterpolationModelType];
        }

        /// <summary>
        /// Method that converts a grid orientaton type from the Domain to the Xml Input
        /// </summary>
        /// <param name="domainOrientation">GridOrientation</param>
        /// <returns>OrientationType</returns>
        public static OrientationType ConvertToInputType(GridOrientation domainOrientation)
        {
            return ConversionHelperDictionaries.GridOrientationDomainToXmlInputTranslationTable[domainOrientation];
        }

        /// <summary>
        /// Method that converts a grid orientation type from the Xml Input to the Domain
        /// </summary>
        /// <param name="inputOrientation">OrientationType</param>
        /// <returns>GridOrientation</returns>
        public static GridOrientation ConvertToDomainType(OrientationType inputOrientation)
        {
            return ConversionHelperDictionaries.GridOrientationXmlInputToDomainTranslationTable[inputOrientation];
        }

        /// <summary>
        /// Method that converts a slip plane position type from the Domain to the Xml Input
        /// </summary>
        /// <param name="domainSlipPlanePosition">SlipPlanePosition</param>
        /// <returns>XmlInputSlipPlanePosition</returns>
        public static SearchAreaConditionsTypeSlipPlanePosition ConvertToInputType(SlipPlanePosition domainSlipPlanePosition)
        {
            return ConversionHelperDictionaries.SlipPlanePositionDomainToXmlInputTranslationTable[domainSlipPlanePosition];
        }

        /// <summary>
        /// Method that converts a slip plane position type from the Xml Input to the Domain
        /// </summary>
        /// <param name="inputSlipPlanePosition">XmlInputSlipPlanePosition</param>
        /// <returns>SlipPlanePosition</returns>   
        public static SlipPlanePosition ConvertToDomainType(SearchAreaConditionsTypeSlipPlanePosition inputSlipPlanePosition)
        {
            return ConversionHelperDictionaries.SlipPlanePositionXmlInputToDomainTranslationTable[inputSlipPlanePosition];
        }

        /// <summary>
        /// Method that converts a characteristic point type from the Domain to the Xml Input.
        /// </summary>
        /// <param name="domainCharacteristicPoint">CharacteristicPointType of the Domain</param>
        /// <returns>CharacteristicPointType of the Xml Input</returns>
        public static Io.XmlInput.CharacteristicPointType ConvertToInputType(Geo.Common.Geometry.CharacteristicPointType domainCharacteristicPoint)
        {
            // CharacteristicPointType exists in the geometry and XML input namespaces, so
            // qualification keeps this overload distinct from the reverse one.
            return ConversionHelperDictionaries.CharacteristicPointDomainToXmlInputTranslationTable[domainCharacteristicPoint];
        }

        /// <summary>
        /// Method that converts a characteristic point type from the Xml Input to the Domain.
        /// </summary>
        /// <param name="inputCharacteristicPoint">CharacteristicPointType of the Xml Input</param>
        /// <returns>CharacteristicPointType of the domain</returns>
        public static Geo.Common.Geometry.CharacteristicPointType ConvertToDomainType(Io.XmlInput.CharacteristicPointType inputCharacteristicPoint)
        {
            return ConversionHelperDictionaries.CharacteristicPointXmlInputToDomainTranslationTable[inputCharacteristicPoint];
        }

        /// <summary>
        /// Method that converts a dike soil scenario type from the Domain to the Xml Input.
        /// </summary>
        /// <param name="domainDikeSoilScenario">DikeSoilScenario of the Domain</param>
        /// <returns>DikeSoilScenario of the Xml Input</returns>
        public static DikeSoilScenarioType ConvertToInputType(DikeSoilScenario domainDikeSoilScenario)
        {
            return ConversionHelperDictionaries.DikeSoilScenarioDomainToXmlInputTranslationTable[domainDikeSoilScenario];
        }

        /// <summary>
        /// Method that converts a dike soil scenario type from the Xml Input to the Domain.
        /// </summary>
        /// <param name="inputDikeSoilScenario">DikeSoilScenario of the Xml Input</param>
        /// <returns>DikeSoilScenario of the domain</returns>
        public static DikeSoilScenario ConvertToDomainType(DikeSoilScenarioType inputDikeSoilScenario)
        {
            return ConversionHelperDictionaries.DikeSoilScenarioXmlInputToDomainTranslationTable[inputDikeSoilScenario];
        }

        /// <summary>
        /// Method that converts a water defininition options type from the Domain to the Xml Input.
        /// </summary>
        /// <param name="waterDefinition">WaterDefinitionOptions of the Domain</param>
        /// <returns>WaterDefinitionOptions of the Xml Input</returns>
        public static WaterDefinitionType ConvertToInputType(WaterDefinitionOptions waterDefinition)
        {
            return ConversionHelperDictionaries.WaterDefinitionOptionsDomainToXmlInputTranslationTable[waterDefinition];
        }

        /// <summary>
        /// Method that converts a water definition options type from the Xml Input to the Domain.
        /// </summary>
        /// <param name="waterDefinitionType">WaterDefinitionOptions of the Xml Input</param>
        /// <returns>WaterDefinitionOptions of the domain</returns>
        public static WaterDefinitionOptions ConvertToDomainType(WaterDefinitionType waterDefinitionType)
        {
            return ConversionHelperDictionaries.WaterDefinitionOptionsXmlInputToDomainTranslationTable[waterDefinitionType];
        }

        /// <summary>
        /// Method that converts a calculation result type from the Domain to the Xml Output.
        /// </summary>
        /// <param name="calculationResult">The calculation result</param>
        /// <returns>The calculation result type of the Xml Output</returns>
        public static Result ConvertToOutputType(Calculation.CalculationResult calculationResult)
        {
            // This direction only goes toward the output. No reverse conversion for the
            // calculation result is provided in this class.
            return ConversionHelperDictionaries.CalculationResultDomainToXmlInputTranslationTable[calculationResult];
        }

        /// <summary>
        /// Method that converts the logmessage type from the Domain to the Xml Output
        /// </summary>
        /// <param name="logMessageType">Message type of the Domain</param>
        /// <returns>message type of the Xml Output</returns>
        public static Io.XmlOutput.MessageType ConvertToOutputType(LogMessageType logMessageType)
        {
            // This comparison depends on the numeric order of LogMessageType. Every member
            // declared at or below SearchAreaEntryError is rejected, so reordering or inserting
            // members in that enum changes which severities pass. FatalError is excluded on its
            // own because it sits above that range. Rejecting here gives callers an
            // ArgumentException that names the value, instead of a lookup failure.
            if (logMessageType <= LogMessageType.SearchAreaEntryError || logMessageType == LogMessageType.FatalError)
                throw new ArgumentException(@"'" + logMessageType + "' is not a supported log message type.");
            
            // Only values that pass the guard reach this lookup. A value that passes but has no
            // entry in the table still throws KeyNotFoundException from the dictionary indexer.
            return ConversionHelperDictionaries.MessageTypeDomainToXmlOutputTranslationTable[logMessageType];
        }

        /// <summary>
        /// Method that converts the message type from Xml Output to the Domain
        /// </summary>
        /// <param name="messageType">message type of the Xml Output</param>
        /// <returns>Message type of the Domain</returns>
        public static LogMessageType ConvertOutputToDomainType(Io.XmlOutput.MessageType messageType)
        {
            // The output-to-domain table may hold severities that the forward guard rejects.
            // Reading them back is not filtered here, so the two directions need not be symmetric.
            return ConversionHelperDictionaries.MessageTypeXmlOutputToDomainTranslationTable[messageType];
        }

        /// <summary>
        /// Method that converts the logmessage type from the Domain to the Xml Output
        /// </summary>
        /// <param name="domainMessageType">Message type of the Domain</param>
        /// <returns>message type of the Xml Output</returns>
        public static MessageType ConvertToWaternetCreatorOutputType(LogMessageType domainMessageType)
        {
            // This uses the same ordinal rule as the XML output conversion: anything at or below
            // SearchAreaEntryError, plus FatalError, is rejected before the lookup. Keep both
            // guards in step if the accepted severities change, or the two outputs will disagree
            // on which messages they can carry.
            if (domainMessageType <= LogMessageType.SearchAreaEntryError || domainMessageType == LogMessageType.FatalError)
                throw new ArgumentException(@"'" + domainMessageType + "' is not a supported log message type.");
            
            // Values that pass the guard but are missing from the waternet creator table still
            // throw KeyNotFoundException here.
            return ConversionHelperDictionaries.MessageTypeWaternetCreatorDomainToXmlOutputTranslationTable[domainMessageType];
        }

        /// <summary>
        /// Method that converts the message type from Xml Output to the Domain
        /// </summary>
        /// <param name="messageType">message type of the Xml Output</param>
        /// <returns>Message type of the Domain</returns>
        public static LogMessageType ConvertWaternetCreatorOutputToDomainType(MessageType messageType)
        {
            // There is no guard on this side. Every waternet creator message type must have an
            // entry, or the indexer throws.
            return ConversionHelperDictionaries.MessageTypeWaternetCreatorXmlOutputToDomainTranslationTable[messageType];
        }
    }
}
