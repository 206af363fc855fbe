/*
 * Static mappings between the program's enums and those of the engine's XML input and output. The
 * ConvertToInput methods are used when the input is built. The ConvertTo methods that take output
 * types turn result values back into the program's types. Values with no counterpart are handled
 * in one of three ways, depending on the method: several are merged into one value, an
 * ArgumentException is thrown, or a fallback value is returned. A caller must know which of these
 * applies.
 */
using System;
using Quarovan.DamEngine.Io.XmlInput;
using Quarovan.DamEngine.Io.XmlOutput;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data.DamEngineIo
{
    /// <summary>
    /// Conversions between the program's types and those of the calculation engine's XML input
    /// and output.
    /// </summary>
    public static class ConversionHelper
    {
        /// <summary>
        /// Design projects are calculated as Design, sensor and operational projects as
        /// Operational.
        /// </summary>
        public static InputDamProjectType ConvertToInputDamProjectType(DamProjectType damProjectType)
        {
            // Every value that is not listed, Design included, falls to Design rather than
            // failing.
            switch (damProjectType)
            {
                case DamProjectType.Operational:
                case DamProjectType.ModelChain:
                case DamProjectType.StabilityWithSensors:
                    return InputDamProjectType.Operational;
                default:
                    return InputDamProjectType.Design;
            }
        }

        public static InputFailureMechanismSystemType ConvertToInputFailureMechanismSystemType(FailureMechanismSystemType type)
        {
            // Stability and StabilityInside both become StabilityInside; PipingWti2017 becomes
            // plain Piping, because the piping model is sent separately as PipingModelType.
            switch (type)
            {
                case FailureMechanismSystemType.StabilityInside:
                case FailureMechanismSystemType.Stability:
                    return InputFailureMechanismSystemType.StabilityInside;
                case FailureMechanismSystemType.StabilityOutside:
                    return InputFailureMechanismSystemType.StabilityOutside;
                case FailureMechanismSystemType.Piping:
                case FailureMechanismSystemType.PipingWti2017:
                    return InputFailureMechanismSystemType.Piping;
                default:
                    // CreateInput calls this for the specification, and CreateSegment calls it for
                    // every profile that has a mechanism, so an unsupported mechanism stops the
                    // input from being built.
                    throw new ArgumentException($"The calculation engine does not calculate {type}.");
            }
        }

        /// <summary>
        /// The engine knows Bligh, Sellmeijer VNK and WTI 2017; the other Sellmeijer variants are
        /// calculated with Sellmeijer VNK.
        /// </summary>
        public static InputPipingModelType ConvertToInputPipingModelType(PipingModelType type)
        {
            switch (type)
            {
                case PipingModelType.Bligh:
                    return InputPipingModelType.Bligh;
                case PipingModelType.Wti2017:
                    return InputPipingModelType.Wti2017;
                default:
                    // Every other piping model, and any value that is not listed, is sent as
                    // Sellmeijer VNK.
                    return InputPipingModelType.SellmeijerVnk;
            }
        }

        public static InputStabilityModelType ConvertToInputStabilityModelType(MStabModelType type)
        {
            switch (type)
            {
                case MStabModelType.Bishop:
                    return InputStabilityModelType.Bishop;
                case MStabModelType.UpliftVan:
                    return InputStabilityModelType.UpliftVan;
                case MStabModelType.BishopUpliftVan:
                    return InputStabilityModelType.BishopUpliftVan;
                default:
                    // CreateInput calls this only for a mechanism other than piping, so a piping
                    // run never reaches this throw.
                    throw new ArgumentException($"The calculation engine does not calculate the stability model {type}.");
            }
        }

        public static InputAnalysisType ConvertToInputAnalysisType(AnalysisType type)
        {
            // Every analysis type other than AdaptGeometry becomes NoAdaption.
            return type == AnalysisType.AdaptGeometry ? InputAnalysisType.AdaptGeometry : InputAnalysisType.NoAdaption;
        }

        /// <summary>
        /// Both sides number the characteristic points alike.
        /// </summary>
        public static int ConvertToInputPointType(CharacteristicPointType pointType)
        {
            // A plain cast, so both enums must keep the same numeric values; a renumbering on
            // either side shifts point types without any error.
            return (int) pointType;
        }

        public static CharacteristicPointType ConvertToDamPointType(int pointType)
        {
            // A number that is not defined becomes None instead of throwing, so an unknown type
            // from the engine turns into an ordinary point.
            return Enum.IsDefined(typeof(CharacteristicPointType), pointType) ? (CharacteristicPointType) pointType : CharacteristicPointType.None;
        }

        public static LogMessageType ConvertToMessageType(MessageMessageType messageType)
        {
            switch (messageType)
            {
                case MessageMessageType.Info:
                    return LogMessageType.Info;
                case MessageMessageType.Warning:
                    return LogMessageType.Warning;
                default:
                    // Any message type other than Info or Warning is reported as an Error.
                    return LogMessageType.Error;
            }
        }

        /// <summary>
        /// The output's result codes are those of CalculationResult (-1 no run, 0 succeeded, ...).
        /// </summary>
        public static CalculationResult ConvertToCalculationResult(int calculationResult)
        {
            // A code that is not defined, for example one outside the enum's values, becomes
            // UnexpectedError.
            return Enum.IsDefined(typeof(CalculationResult), calculationResult) ? (CalculationResult) calculationResult : CalculationResult.UnexpectedError;
        }

        public static MStabModelType ConvertToStabilityModelType(DesignResultStabilityDesignResultsStabilityModelType type)
        {
            switch (type)
            {
                case DesignResultStabilityDesignResultsStabilityModelType.Bishop:
                    return MStabModelType.Bishop;
                case DesignResultStabilityDesignResultsStabilityModelType.UpliftVan:
                    return MStabModelType.UpliftVan;
                default:
                    // Any other result model type is read as BishopUpliftVan.
                    return MStabModelType.BishopUpliftVan;
            }
        }
    }
}
