/*
 * Translates enumeration values between the XML schema types and the engine's data types, in both
 * directions, using switches and ternaries. Every method names a few cases and sends all other
 * values to a fixed fallback member. An unlisted or newly added value is therefore silently mapped
 * to that fallback rather than rejected. The methods are static and share no state, so they can be
 * called in any order. FillDamFromXmlInput uses the input-side ones while building the project,
 * and EngineInterface.Validate uses ConvertToInputMessageType.
 */
using System;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.DamEngine.Data.Standard.Logging;
using Quarovan.DamEngine.Io.XmlInput;
using Quarovan.DamEngine.Io.XmlOutput;

namespace Quarovan.DamEngine.Interface
{
    /// <summary>
    /// Converts the enumerations of the XML input and output to those of the engine and back.
    /// </summary>
    public static class ConversionHelper
    {
        /// <summary>
        /// Operational is the only value tested; Design and any other number cast to
        /// InputDamProjectType give Design.
        /// </summary>
        public static DamProjectType ConvertToDamProjectType(InputDamProjectType damProjectType)
        {
            return damProjectType == InputDamProjectType.Operational ? DamProjectType.Operational : DamProjectType.Design;
        }

        public static AnalysisType ConvertToAnalysisType(InputAnalysisType analysisType)
        {
            // Only AdaptGeometry adapts; every other input value gives NoAdaption.
            // CreateDamProjectData calls this only when AnalysisTypeSpecified is set, and
            // otherwise uses NoAdaption itself.
            return analysisType == InputAnalysisType.AdaptGeometry ? AnalysisType.AdaptGeometry : AnalysisType.NoAdaption;
        }

        public static FailureMechanismSystemType ConvertToFailureMechanismSystemType(InputFailureMechanismSystemType type)
        {
            // Piping is the fallback, so any input value other than the two stability ones is
            // calculated as piping.
            switch (type)
            {
                case InputFailureMechanismSystemType.StabilityInside:
                    return FailureMechanismSystemType.StabilityInside;
                case InputFailureMechanismSystemType.StabilityOutside:
                    return FailureMechanismSystemType.StabilityOutside;
                default:
                    return FailureMechanismSystemType.Piping;
            }
        }

        /// <summary>
        /// The mechanism a segment's soil profile is for.
        /// </summary>
        public static SegmentFailureMechanismType ConvertToSegmentFailureMechanismType(InputFailureMechanismSystemType type)
        {
            // The member names differ between the enums: StabilityInside maps to StabilityInner
            // and StabilityOutside to StabilityOuter. CreateDamProjectData calls this only when
            // the probability's type is specified, and otherwise stores null.
            switch (type)
            {
                case InputFailureMechanismSystemType.StabilityInside:
                    return SegmentFailureMechanismType.StabilityInner;
                case InputFailureMechanismSystemType.StabilityOutside:
                    return SegmentFailureMechanismType.StabilityOuter;
                default:
                    return SegmentFailureMechanismType.Piping;
            }
        }

        public static PipingModelType ConvertToPipingModelType(InputPipingModelType type)
        {
            // Wti2017 is the fallback for every value other than Bligh and SellmeijerVnk.
            switch (type)
            {
                case InputPipingModelType.Bligh:
                    return PipingModelType.Bligh;
                case InputPipingModelType.SellmeijerVnk:
                    return PipingModelType.SellmeijerVnk;
                default:
                    return PipingModelType.Wti2017;
            }
        }

        public static StabilityModelType ConvertToStabilityModelType(InputStabilityModelType type)
        {
            // The combined BishopUpliftVan model is the fallback for any value that is neither
            // Bishop nor UpliftVan.
            switch (type)
            {
                case InputStabilityModelType.Bishop:
                    return StabilityModelType.Bishop;
                case InputStabilityModelType.UpliftVan:
                    return StabilityModelType.UpliftVan;
                default:
                    return StabilityModelType.BishopUpliftVan;
            }
        }

        /// <summary>
        /// The input's point codes are those of CharacteristicPointType; an unknown code is a plain
        /// point (None).
        /// </summary>
        public static CharacteristicPointType ConvertToPointType(int pointType)
        {
            // Enum.IsDefined checks the boxed int against the enum's declared values. A matching
            // number is cast directly, and any other int becomes None. If every point of a surface
            // line ends up None, ValidateInput reports that the line has no characteristic points.
            return Enum.IsDefined(typeof(CharacteristicPointType), pointType) ? (CharacteristicPointType) pointType : CharacteristicPointType.None;
        }

        public static int ConvertToInputPointType(CharacteristicPointType pointType)
        {
            // For defined codes this is the inverse of ConvertToPointType. An unknown code read as
            // None comes back as None's own number, not the code that was read.
            return (int) pointType;
        }

        public static MessageMessageType ConvertToInputMessageType(LogMessageType messageType)
        {
            // ErrorMessage and any other LogMessageType fall to Error, so only information and
            // warning keep a milder level.
            switch (messageType)
            {
                case LogMessageType.InformationMessage:
                    return MessageMessageType.Info;
                case LogMessageType.WarningMessage:
                    return MessageMessageType.Warning;
                default:
                    return MessageMessageType.Error;
            }
        }

        /// <summary>
        /// To the program's result codes: -1 no run, 0 succeeded, 5 invalid input, 6 run failed
        /// (also for an exception and for a design that did not reach the required factor).
        /// </summary>
        public static int ConvertToOutputCalculationResult(CalculationResult calculationResult)
        {
            // Worked example: MaximumIterationsReached is sent out as the number of RunFailed,
            // while Succeeded or any other value keeps its own underlying number. The output code
            // therefore depends on the CalculationResult numbering.
            switch (calculationResult)
            {
                case CalculationResult.ExceptionDuringCalculation:
                case CalculationResult.MaximumIterationsReached:
                    return (int) CalculationResult.RunFailed;
                default:
                    return (int) calculationResult;
            }
        }

        public static DesignResultStabilityDesignResultsStabilityModelType ConvertToOutputStabilityModelType(StabilityModelType type)
        {
            // Same mapping as ConvertToStabilityModelType in reverse, with BishopUpliftVan as the
            // fallback.
            switch (type)
            {
                case StabilityModelType.Bishop:
                    return DesignResultStabilityDesignResultsStabilityModelType.Bishop;
                case StabilityModelType.UpliftVan:
                    return DesignResultStabilityDesignResultsStabilityModelType.UpliftVan;
                default:
                    return DesignResultStabilityDesignResultsStabilityModelType.BishopUpliftVan;
            }
        }

        public static OperationalStaticDataFailureMechanismSystemType ConvertToOutputOperationalFailureMechanismSystemType(FailureMechanismSystemType type)
        {
            // Only StabilityOutside stays outside. Piping, as well as StabilityInside, is written
            // as StabilityInside.
            return type == FailureMechanismSystemType.StabilityOutside
                ? OperationalStaticDataFailureMechanismSystemType.StabilityOutside
                : OperationalStaticDataFailureMechanismSystemType.StabilityInside;
        }

        public static OperationalStaticDataStabilityModel ConvertToOutputOperationalStabilityModel(StabilityModelType type)
        {
            // BishopUpliftVan is the fallback for every value other than Bishop and UpliftVan.
            switch (type)
            {
                case StabilityModelType.Bishop:
                    return OperationalStaticDataStabilityModel.Bishop;
                case StabilityModelType.UpliftVan:
                    return OperationalStaticDataStabilityModel.UpliftVan;
                default:
                    return OperationalStaticDataStabilityModel.BishopUpliftVan;
            }
        }
    }
}
