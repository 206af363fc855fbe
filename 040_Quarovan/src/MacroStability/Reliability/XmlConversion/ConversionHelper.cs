/*
 * Converts enumeration values between the domain types of the reliability data model and the types
 * used for XML input and output, one method per direction for each pair. Every method builds a
 * small dictionary on each call and returns the entry for the given value. A value without an
 * entry makes the dictionary indexer throw KeyNotFoundException, so adding a member to either
 * enumeration needs a matching entry here. Most pairs map member to member by the same name. The
 * log message conversion is the exception: it rejects some values and merges others.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Calculation;
using Quarovan.MacroStability.Reliability.Io.XmlInput;
using Quarovan.MacroStability.Reliability.Io.XmlOutput;
using Result = Quarovan.MacroStability.Reliability.Data.Result;

namespace Quarovan.MacroStability.Reliability.XmlConversion
{
    public static class ConversionHelper
    {
        public static ProbabilisticRunType ConvertToInputType(Data.ProbabilisticRunType probabilisticRunType)
        {
            // The table is rebuilt on every call and holds exactly the three run types; any other
            // value of the domain enumeration falls through to the indexer and throws
            // KeyNotFoundException.
            var typeMapping = new Dictionary<Data.ProbabilisticRunType, ProbabilisticRunType>
            {
                {Data.ProbabilisticRunType.Deterministic, ProbabilisticRunType.Deterministic},
                {Data.ProbabilisticRunType.Design, ProbabilisticRunType.Design},
                {Data.ProbabilisticRunType.Probabilistic, ProbabilisticRunType.Probabilistic}
            };

            return typeMapping[probabilisticRunType];
        }

        /// <summary>
        /// Mirror of the conversion above, so a run type survives a round trip unchanged.
        /// </summary>
        public static Data.ProbabilisticRunType ConvertToDomainType(ProbabilisticRunType inputProbabilisticRunType)
        {
            var typeMapping = new Dictionary<ProbabilisticRunType, Data.ProbabilisticRunType>
            {
                {ProbabilisticRunType.Deterministic, Data.ProbabilisticRunType.Deterministic},
                {ProbabilisticRunType.Design, Data.ProbabilisticRunType.Design},
                {ProbabilisticRunType.Probabilistic, Data.ProbabilisticRunType.Probabilistic}
            };

            return typeMapping[inputProbabilisticRunType];
        }

        public static ProbabilisticMethodType ConvertToInputType(Data.ProbabilisticMethodType probabilisticMethodType)
        {
            // Only Form and Mcis are covered, and they map to the upper-case FORM and MCIS members
            // of the input type.
            var typeMapping = new Dictionary<Data.ProbabilisticMethodType, ProbabilisticMethodType>
            {
                {Data.ProbabilisticMethodType.Form, ProbabilisticMethodType.FORM},
                {Data.ProbabilisticMethodType.Mcis, ProbabilisticMethodType.MCIS}
            };

            return typeMapping[probabilisticMethodType];
        }

        /// <summary>
        /// Reverse of the method above: FORM gives Form and MCIS gives Mcis; any other input value
        /// throws KeyNotFoundException.
        /// </summary>
        public static Data.ProbabilisticMethodType ConvertToDomainType(ProbabilisticMethodType probabilisticMethodType)
        {
            var typeMapping = new Dictionary<ProbabilisticMethodType, Data.ProbabilisticMethodType>
            {
                {ProbabilisticMethodType.FORM, Data.ProbabilisticMethodType.Form},
                {ProbabilisticMethodType.MCIS, Data.ProbabilisticMethodType.Mcis}
            };

            return typeMapping[probabilisticMethodType];
        }

        public static DistributionType ConvertToInputType(Data.DistributionType domainDistributionType)
        {
            // Deterministic, LogNormal and Normal are the only distributions mapped; any other
            // domain distribution fails at the lookup.
            var typeMapping = new Dictionary<Data.DistributionType, DistributionType>
            {
                {Data.DistributionType.Deterministic, DistributionType.Deterministic},
                {Data.DistributionType.LogNormal, DistributionType.LogNormal},
                {Data.DistributionType.Normal, DistributionType.Normal}
            };

            return typeMapping[domainDistributionType];
        }

        /// <summary>
        /// Used when stochasts are read from XML input, so an unmapped distribution in a file
        /// surfaces here as KeyNotFoundException.
        /// </summary>
        public static Data.DistributionType ConvertToDomainType(DistributionType inputDistributionType)
        {
            var typeMapping = new Dictionary<DistributionType, Data.DistributionType>
            {
                {DistributionType.Deterministic, Data.DistributionType.Deterministic},
                {DistributionType.LogNormal, Data.DistributionType.LogNormal},
                {DistributionType.Normal, Data.DistributionType.Normal}
            };

            return typeMapping[inputDistributionType];
        }

        /// <summary>
        /// All four shear strength models map to the input member of the same name.
        /// </summary>
        public static ShearStrengthModelType ConvertToInputType(ShearStrengthModel shearStrengthModel)
        {
            var typeMapping = new Dictionary<ShearStrengthModel, ShearStrengthModelType>
            {
                {ShearStrengthModel.MohrCoulomb, ShearStrengthModelType.MohrCoulomb},
                {ShearStrengthModel.Shansep, ShearStrengthModelType.Shansep},
                {ShearStrengthModel.SuTable, ShearStrengthModelType.SuTable},
                {ShearStrengthModel.SigmaTauTable, ShearStrengthModelType.SigmaTauTable}
            };

            return typeMapping[shearStrengthModel];
        }

        /// <summary>
        /// Declared as an extension method, so it can also be written as
        /// value.ConvertToDomainType() on a ShearStrengthModelType.
        /// </summary>
        public static ShearStrengthModel ConvertToDomainType(this ShearStrengthModelType shearStrengthModel)
        {
            var typeMapping = new Dictionary<ShearStrengthModelType, ShearStrengthModel>
            {
                {ShearStrengthModelType.MohrCoulomb, ShearStrengthModel.MohrCoulomb},
                {ShearStrengthModelType.Shansep, ShearStrengthModel.Shansep},
                {ShearStrengthModelType.SuTable, ShearStrengthModel.SuTable},
                {ShearStrengthModelType.SigmaTauTable, ShearStrengthModel.SigmaTauTable}
            };

            return typeMapping[shearStrengthModel];
        }

        /// <summary>
        /// Through the alias at the top of the file, the target is the Result type of the
        /// reliability data model; each of the nine listed outcomes maps to the member of the same
        /// name.
        /// </summary>
        public static Result ConvertToOutputType(CalculationResult calculationResult)
        {
            var typeMapping = new Dictionary<CalculationResult, Result>
            {
                {CalculationResult.NoRun, Result.NoRun},
                {CalculationResult.InvalidInputData, Result.InvalidInputData},
                {CalculationResult.InvalidInputStructure, Result.InvalidInputStructure},
                {CalculationResult.NoInput, Result.NoInput},
                {CalculationResult.NoLicense, Result.NoLicense},
                {CalculationResult.RunFailed, Result.RunFailed},
                {CalculationResult.Succeeded, Result.Succeeded},
                {CalculationResult.UnexpectedError, Result.UnexpectedError},
                {CalculationResult.UserAbort, Result.UserAbort}
            };

            return typeMapping[calculationResult];
        }

        /// <summary>
        /// Inverse of the method above over the same nine members, so a result survives conversion
        /// in both directions unchanged.
        /// </summary>
        public static CalculationResult ConvertToDomainType(Result result)
        {
            var typeMapping = new Dictionary<Result, CalculationResult>
            {
                {Result.NoRun, CalculationResult.NoRun},
                {Result.InvalidInputData, CalculationResult.InvalidInputData},
                {Result.InvalidInputStructure, CalculationResult.InvalidInputStructure},
                {Result.NoInput, CalculationResult.NoInput},
                {Result.NoLicense, CalculationResult.NoLicense},
                {Result.RunFailed, CalculationResult.RunFailed},
                {Result.Succeeded, CalculationResult.Succeeded},
                {Result.UnexpectedError, CalculationResult.UnexpectedError},
                {Result.UserAbort, CalculationResult.UserAbort}
            };

            return typeMapping[result];
        }

        public static MessageType ConvertToOutputType(LogMessageType logMessageType)
        {
            // Debug and the default value are rejected with ArgumentException before the table is
            // consulted, so the caller gets a message naming the value instead of a bare
            // KeyNotFoundException.
            if (logMessageType == LogMessageType.Debug || logMessageType == default(LogMessageType))
                throw new ArgumentException(
                    $"'{logMessageType.ToString()}' is not a supported log message type.");
            // FatalError and Error both become MessageType.Error, so severity is lost. For
            // example, FatalError converted here and then back through ConvertToDomainType yields
            // Error.
            var typeMapping = new Dictionary<LogMessageType, MessageType>
            {
                {LogMessageType.Error, MessageType.Error},
                {LogMessageType.FatalError, MessageType.Error},
                {LogMessageType.Info, MessageType.Info},
                {LogMessageType.Warning, MessageType.Warning}
            };

            return typeMapping[logMessageType];
        }

        /// <summary>
        /// Extension method on the output message type; it has no entry that produces FatalError,
        /// and a MessageType member outside these three throws KeyNotFoundException.
        /// </summary>
        public static LogMessageType ConvertToDomainType(this MessageType messageType)
        {
            var typeMapping = new Dictionary<MessageType, LogMessageType>
            {
                {MessageType.Error, LogMessageType.Error},
                {MessageType.Info, LogMessageType.Info},
                {MessageType.Warning, LogMessageType.Warning}
            };

            return typeMapping[messageType];
        }
    }
}
