/*
 * Converts a reliability domain model into the input object for the console application. The
 * public entry first passes the kernel model and a shared key dictionary to the stability
 * converter. It then writes the model properties, stochasts and correlations, which all read or
 * assign integer keys in that dictionary. TransferStochasts requires each stochast owner to have a
 * key already, and correlations look up keys for their parameters, so the order of these calls
 * matters. Probabilistic settings are copied only for the method the model selects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Quarovan.MacroStability.Reliability.Data;
using Quarovan.MacroStability.Reliability.Io.XmlInput;
using Quarovan.MacroStability.XmlConversion;

using StochastType = Quarovan.MacroStability.Reliability.Io.XmlInput.StochastType;

namespace Quarovan.MacroStability.Reliability.XmlConversion
{
    /// <summary>
    /// This class converts the data from the reliability model to the xml input
    /// so it can be used by the console application.
    /// </summary>
    public class FillXmlInputFromDomain
    {
        /// <summary>
        /// Creates a reliability input from the reliability model
        /// </summary>
        /// <param name="reliabilityModel">The <see cref="ReliabilityModel"/> that represents the reliability data on domain level.</param>
        /// <returns>
        /// The <see cref="ReliabilityInputType"/> representing <paramref name="reliabilityModel"/> in the data model for the console application.
        /// </returns>
        public static ReliabilityInputType CreateReliabilityInput(ReliabilityModel reliabilityModel)
        {
            // An empty map means the only keys in the output are those assigned during this
            // conversion; callers that must share keys with other converted data use the overload
            // taking a dictionary.
            var keyDictionary = new Dictionary<object, int>();

            return CreateReliabilityInput(reliabilityModel, keyDictionary);
        }

        /// <summary>
        /// Creates a reliability input from the reliability model
        /// </summary>
        /// <param name="reliabilityModel">The <see cref="ReliabilityModel"/> that represents the reliability data on domain level.</param>
        /// <param name="keyDictionary">A <see cref="Dictionary{TKey,TValue}"/> with the keys for the xml input.</param>
        /// <returns>
        /// The <see cref="ReliabilityInputType"/> representing <paramref name="reliabilityModel"/> in the data model for the console application.
        /// </returns>
        public static ReliabilityInputType CreateReliabilityInput(ReliabilityModel reliabilityModel, Dictionary<object, int> keyDictionary)
        {
            // The result is not used here. The call receives the same keyDictionary and runs
            // before the transfers below, because TransferStochasts throws unless every stochast
            // owner is already in that dictionary.
            Quarovan.MacroStability.XmlConversion.FillXmlInputFromDomain.CreateStabilityInput(reliabilityModel.KernelModel, keyDictionary);

            var reliabilityInput = new ReliabilityInputType();
            // For one core or fewer, MaxNumberOfCoresSpecified stays false, which under the usual
            // XmlSerializer Specified pattern leaves the element out of the written XML.
            if (reliabilityModel.MaximumNumberOfCores > 1)
            {
                reliabilityInput.MaxNumberOfCoresSpecified = true;
                reliabilityInput.MaxNumberOfCores = reliabilityModel.MaximumNumberOfCores;
            }

            TransferVersionInfo(reliabilityInput);
            // The model is keyed before its stochasts. With N keys already present, the model gets
            // N+1 and new stochasts get N+2 onward. Correlations come last because they look up
            // keys for their parameters.
            TransferReliabilityModelProperties(reliabilityModel, reliabilityInput, keyDictionary);
            TransferStochasts(reliabilityModel, reliabilityInput, keyDictionary);
            TransferCorrelations(reliabilityModel, reliabilityInput, keyDictionary);

            // Only FORM and MCIS set a method and a settings object. Any other domain value leaves
            // ProbabilisticMethod at its default and attaches no settings.
            switch (reliabilityModel.ProbabilisticMethod)
            {
                case Data.ProbabilisticMethodType.Form:
                    reliabilityInput.ProbabilisticMethod = Io.XmlInput.ProbabilisticMethodType.FORM;
                    reliabilityInput.ProbabilisticSettingsForm = new ProbabilisticSettingsFormType();
                    TransferProbabilisticSettingsForm(reliabilityModel.SettingsForm, reliabilityInput.ProbabilisticSettingsForm);
                    break;
                case Data.ProbabilisticMethodType.Mcis:
                    reliabilityInput.ProbabilisticMethod = Io.XmlInput.ProbabilisticMethodType.MCIS;
                    reliabilityInput.ProbabilisticSettingsMcis = new Io.XmlInput.ProbabilisticSettingsMcisType();
                    TransferProbabilisticSettingsMcis(reliabilityModel.SettingsMcis, reliabilityInput.ProbabilisticSettingsMcis);
                    break;
            }

            return reliabilityInput;
        }

        private static void TransferCorrelations(ReliabilityModel reliabilityModel, ReliabilityInputType reliabilityInput, Dictionary<object, int> keyDictionary)
        {
            // The array is sized from the collection count and filled by a running index, so the
            // output keeps the domain order of the correlations.
            int nCorrelation = reliabilityModel.CorrelationValues.Count;
            reliabilityInput.Correlations = new CorrelationType[nCorrelation];
            int i = 0;
            foreach (CorrelationValue correlationValue in reliabilityModel.CorrelationValues)
            {
                // The dictionary indexer throws KeyNotFoundException when a parameter has no key,
                // for example a stochast that is neither in reliabilityModel.Stochasts nor keyed
                // earlier by the caller.
                reliabilityInput.Correlations[i] = new CorrelationType
                {
                    Stochast1 = keyDictionary[correlationValue.Parameter1],
                    Stochast2 = keyDictionary[correlationValue.Parameter2],
                    Value = correlationValue.Value
                };

                i++;
            }
        }

        private static void TransferStochasts(ReliabilityModel reliabilityModel, ReliabilityInputType reliabilityInput, Dictionary<object, int> keyDictionary)
        {
            reliabilityInput.Stochasts = new StochastType[reliabilityModel.Stochasts.Count];
            var i = 0;
            foreach (Stochast stochast in reliabilityModel.Stochasts)
            {
                // The owner is looked up rather than added, so it must have been keyed beforehand.
                // The message names both the owner and the property to identify the stochast.
                if (!keyDictionary.ContainsKey(stochast.Owner))
                {
                    throw new KeyNotFoundException(string.Format("Cannot find key for Stochast '{0}' (property '{1}')",
                                                                 stochast.Owner, stochast.Property));
                }

                // With 10 keys present, the first new stochast gets 11 and the next gets 12. A
                // stochast that already has a key keeps it.
                AddKey(keyDictionary, stochast);

                // The two Specified flags are opposites, so exactly one spread measure is marked
                // as present. AssociatedObject links the stochast to its owner's key.
                reliabilityInput.Stochasts[i] = new StochastType
                {
                    Key = keyDictionary[stochast],
                    Distribution = ConversionHelper.ConvertToInputType(stochast.DistributionType),
                    Mean = stochast.Mean,
                    StandardDeviation = stochast.StandardDeviation,
                    Shift = stochast.Shift,
                    PartialFactor = stochast.PartialFactor,
                    Percentile = stochast.Percentile,
                    AssociatedObject = keyDictionary[stochast.Owner],
                    IsVariationCoefficientUsed = stochast.IsVariationCoefficientUsed,
                    VariationCoefficientSpecified = stochast.IsVariationCoefficientUsed,
                    StandardDeviationSpecified = !stochast.IsVariationCoefficientUsed,
                    PropertyName = stochast.Property
                };

                // VariationCoefficient is written only when it is the measure in use. Otherwise
                // StandardDeviation is assigned the same value the initializer already set.
                if (stochast.IsVariationCoefficientUsed)
                {
                    reliabilityInput.Stochasts[i].VariationCoefficient = stochast.VariationCoefficient;
                }
                else
                {
                    reliabilityInput.Stochasts[i].StandardDeviation = stochast.StandardDeviation;
                }

                i++;
            }
        }

        /// <summary>
        /// Values are copied field by field with no range checks. Any validation is left to the
        /// consumer of the input.
        /// </summary>
        private static void TransferProbabilisticSettingsForm(ProbabilisticSettingsForm domainProbabilisticSettingsForm, ProbabilisticSettingsFormType inputProbabilisticSettingsForm)
        {
            inputProbabilisticSettingsForm.MaxIterations = domainProbabilisticSettingsForm.MaxIterations;
            inputProbabilisticSettingsForm.StepSize = domainProbabilisticSettingsForm.StepSize;
            inputProbabilisticSettingsForm.EpsilonBeta = domainProbabilisticSettingsForm.EpsilonBeta;
            inputProbabilisticSettingsForm.RelaxationFactor = domainProbabilisticSettingsForm.RelaxationFactor;
            inputProbabilisticSettingsForm.RelaxationLoops = domainProbabilisticSettingsForm.RelaxationLoops;
        }

        /// <summary>
        /// All names match except MaxBeta, which becomes MaximumBeta. SeedPrng is passed through
        /// unchanged, so the same seed gives the console run the same sampling settings.
        /// </summary>
        private static void TransferProbabilisticSettingsMcis(ProbabilisticSettingsMcis domainProbabilisticSettingsMcis, Io.XmlInput.ProbabilisticSettingsMcisType inputProbabilisticSettingsMcis)
        {
            inputProbabilisticSettingsMcis.SeedPrng = domainProbabilisticSettingsMcis.SeedPrng;
            inputProbabilisticSettingsMcis.MinimumSamples = domainProbabilisticSettingsMcis.MinimumSamples;
            inputProbabilisticSettingsMcis.MaximumSamples = domainProbabilisticSettingsMcis.MaximumSamples;
            inputProbabilisticSettingsMcis.MinimumVarianceLoops = domainProbabilisticSettingsMcis.MinimumVarianceLoops;
            inputProbabilisticSettingsMcis.MaximumVarianceLoops = domainProbabilisticSettingsMcis.MaximumVarianceLoops;
            inputProbabilisticSettingsMcis.VariationCoefficientFailure = domainProbabilisticSettingsMcis.VariationCoefficientFailure;
            inputProbabilisticSettingsMcis.VarianceFactor = domainProbabilisticSettingsMcis.VarianceFactor;
            inputProbabilisticSettingsMcis.MaximumBeta = domainProbabilisticSettingsMcis.MaxBeta;
        }

        private static void TransferReliabilityModelProperties(ReliabilityModel reliabilityModel, ReliabilityInputType reliabilityInput, Dictionary<object, int> keyDictionary)
        {
            // AddKey leaves an existing entry untouched, so a model already present in a
            // caller-supplied dictionary keeps its number.
            AddKey(keyDictionary, reliabilityModel);
            reliabilityInput.Key = keyDictionary[reliabilityModel];
            reliabilityInput.ModelFactor = reliabilityModel.ModelFactor;
            reliabilityInput.WaterLevelDecimationHeight = reliabilityModel.WaterLevelDecimationHeight;
            reliabilityInput.WaterLevelMeanHeight = reliabilityModel.WaterLevelMeanHeight;
            // The run type goes through ConversionHelper, like the stochast distribution type,
            // rather than a local switch.
            reliabilityInput.ProbabilisticRun = ConversionHelper.ConvertToInputType(reliabilityModel.ProbabilisticRunType);
        }

        private static void TransferVersionInfo(ReliabilityInputType reliabilityInput)
        {
            // FileVersion is fixed at 100. The assembly name and version are read at run time from
            // the assembly containing this converter, not from the calling application.
            reliabilityInput.VersionInfo = new VersionInfoType
            {
                FileVersion = 100,
                AssemblyName = Assembly.GetExecutingAssembly().GetName().Name,
                AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString()
            };
        }

        /// <summary>
        /// New keys are the current count plus one, so keys added only through this method are
        /// consecutive from 1. Adding an object that is already present does nothing, so each
        /// object keeps one key.
        /// </summary>
        private static void AddKey(Dictionary<object, int> keyDictionary, object obj)
        {
            if (!keyDictionary.ContainsKey(obj))
            {
                keyDictionary[obj] = keyDictionary.Count + 1;
            }
        }
    }
}
