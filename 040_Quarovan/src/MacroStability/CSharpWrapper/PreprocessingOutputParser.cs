/*
 * Works out which stability model a preprocessing output belongs to and hands the output to that
 * model's IPreprocessingOutputParser. The model is inferred from which model-specific section is
 * present, and the dictionary built in the constructor supplies the Bishop, UpliftVan or Spencer
 * parser.
 */
using System;
using System.Collections.Generic;
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.CSharpWrapper.Properties;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal class PreprocessingOutputParser
    {
        private readonly Dictionary<StabilityModelOptionType, IPreprocessingOutputParser> mapper;

        public PreprocessingOutputParser()
        {
            // Every non-null value MapToStabilityModelOptionType can return has an entry here, so
            // the lookup in Parse always finds a parser.
            mapper = new Dictionary<StabilityModelOptionType, IPreprocessingOutputParser>
            {
                { StabilityModelOptionType.Bishop, new BishopPreprocessingOutputParser() },
                { StabilityModelOptionType.UpliftVan, new UpliftVanPreprocessingOutputParser() },
                { StabilityModelOptionType.Spencer, new SpencerPreprocessingOutputParser() }
            };
        }

        public PreprocessingOutputBase Parse(PreprocessingOutputType outputType)
        {
            StabilityModelOptionType? modelType = MapToStabilityModelOptionType(outputType);
            // A null model, which comes only from a null output, gives null without a lookup.
            return modelType == null ? null : mapper[modelType.Value].Parse(outputType);
        }

        private static StabilityModelOptionType? MapToStabilityModelOptionType(PreprocessingOutputType outputType)
        {
            if (outputType == null)
            {
                return null;
            }

            // The checks run in a fixed order and the first section present wins: an output with
            // both a Bishop circle and Spencer slip planes is treated as Bishop.
            if (outputType.BishopCalculationCircle != null)
            {
                return StabilityModelOptionType.Bishop;
            }

            if (outputType.UpliftVanCalculationGrid != null)
            {
                return StabilityModelOptionType.UpliftVan;
            }

            if (outputType.SpencerSlipPlanes != null)
            {
                return StabilityModelOptionType.Spencer;
            }

            // An output that has none of the three sections throws.
            throw new ArgumentOutOfRangeException(nameof(outputType), outputType, Resources.Can_not_parse_argument);
        }
    }
}
