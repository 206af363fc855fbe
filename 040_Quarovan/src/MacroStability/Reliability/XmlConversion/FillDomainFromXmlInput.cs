/*
 * Builds a reliability domain model from the reliability part of an XML input and the full kernel
 * input model. Objects are linked through one dictionary from integer keys to objects. The kernel
 * model is created first with that dictionary, then the reliability model registers itself,
 * stochasts find their owner objects by key and register themselves, and correlations find their
 * two stochasts by key. Because each step looks up keys that earlier steps added, the order of the
 * transfer calls in CreateReliabilityModel matters. Missing references and missing stochast values
 * throw exceptions instead of being skipped.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Schema;
using Quarovan.MacroStability.Io.XmlInput;
using Quarovan.MacroStability.Reliability.Data;
using Quarovan.MacroStability.Reliability.Io.XmlInput;
using Quarovan.MacroStability.XmlConversion;
using VersionInfoType = Quarovan.MacroStability.Reliability.Io.XmlInput.VersionInfoType;

namespace Quarovan.MacroStability.Reliability.XmlConversion
{
    public class FillDomainFromXmlInput
    {
        /// <summary>
        /// Convenience overload for callers that don't need the key dictionary; it discards it.
        /// </summary>
        public static ReliabilityModel CreateReliabilityModel(ReliabilityInputType reliabilityInput,
                                                                            FullInputModelType fullInputModel)
        {
            return CreateReliabilityModel(reliabilityInput, fullInputModel, out _);
        }

        public static ReliabilityModel CreateReliabilityModel(ReliabilityInputType reliabilityInput,
                                                                            FullInputModelType fullInputModel, out Dictionary<int, object> keyDictionary)
        {
            var reliabilityModel = new ReliabilityModel();
            // A fresh dictionary per call, so keys from one input never resolve to objects from
            // another.
            keyDictionary = new Dictionary<int, object>();

            // When the maximum is not given, the default of the new model is kept.
            if (reliabilityInput.MaxNumberOfCoresSpecified)
            {
                reliabilityModel.MaximumNumberOfCores = reliabilityInput.MaxNumberOfCores;
            }

            // The kernel model is built first and fills the same dictionary, so its objects can
            // later be named as owners of stochasts.
            reliabilityModel.KernelModel = Quarovan.MacroStability.XmlConversion.FillDomainFromXmlInput.CreateKernelModel(fullInputModel, keyDictionary);

            TransferVersionInfo(reliabilityInput.VersionInfo, reliabilityModel.ModelVersionInfo);
            // This must run before TransferStochasts, because it registers the reliability model
            // under its key and a stochast may name that key as its owner. Stochasts in turn must
            // come before correlations, which look them up.
            TransferReliabilityModelProperties(reliabilityInput, reliabilityModel, keyDictionary);
            TransferStochasts(reliabilityInput, reliabilityModel, keyDictionary);
            TransferCorrelations(reliabilityInput, reliabilityModel, keyDictionary);
            // The method is set directly here rather than through ConversionHelper. Only the
            // settings block of the chosen method is copied; a value other than FORM or MCIS
            // leaves the method and both settings untouched.
            switch (reliabilityInput.ProbabilisticMethod)
            {
                case Io.XmlInput.ProbabilisticMethodType.FORM:
                    reliabilityModel.ProbabilisticMethod = Data.ProbabilisticMethodType.Form;
                    TransferProbabilisticSettingsForm(reliabilityInput.ProbabilisticSettingsForm,
                        reliabilityModel.SettingsForm);
                    break;
                case Io.XmlInput.ProbabilisticMethodType.MCIS:
                    reliabilityModel.ProbabilisticMethod = Data.ProbabilisticMethodType.Mcis;
                    TransferProbabilisticSettingsMcis(reliabilityInput.ProbabilisticSettingsMcis,
                        reliabilityModel.SettingsMcis);
                    break;
            }

            return reliabilityModel;
        }

        private static void TransferCorrelations(ReliabilityInputType reliabilityInput,
            ReliabilityModel reliabilityModel, Dictionary<int, object> keyDictionary)
        {
            // Any existing correlations are dropped, so the model holds only those from this
            // input.
            reliabilityModel.CorrelationValues.Clear();
            for (int i = 0; i < reliabilityInput.Correlations.Length; i++)
            {
                CorrelationType correlationType = reliabilityInput.Correlations[i];
                var correlationValue = new CorrelationValue
                {
                    Parameter1 = (Stochast) keyDictionary[correlationType.Stochast1],
                    Parameter2 = (Stochast) keyDictionary[correlationType.Stochast2],
                    Value = correlationType.Value
                };
                reliabilityModel.CorrelationValues.Add(correlationValue);
            }
        }

        private static void TransferStochasts(ReliabilityInputType reliabilityInput,
            ReliabilityModel reliabilityModel, Dictionary<int, object> keyDictionary)
        {
            // Existing stochasts are dropped, so the list holds only those created from this
            // input.
            reliabilityModel.Stochasts.Clear();
            for (int i = 0; i < reliabilityInput.Stochasts.Length; i++)
            {
                StochastType stochastType = reliabilityInput.Stochasts[i];
                // The owner must already be registered, either by the kernel model or as the
                // reliability model itself; otherwise the message names the stochast key and its
                // property.
                if (!keyDictionary.ContainsKey(stochastType.AssociatedObject))
                {
                    throw new KeyNotFoundException(string.Format(
                        "Cannot find key for Stochast '{0}' (property '{1}')", stochastType.Key,
                        stochastType.PropertyName));
                }

                int key = stochastType.Key;
                // If the key is already taken, whether by an earlier stochast with the same key or
                // by another object, this stochast is skipped without error and the first
                // registration stays.
                if (!keyDictionary.ContainsKey(key))
                {
                    // Owner is the registered object itself, so a stochast refers to the same
                    // instance the kernel model holds, not to a copy.
                    var stochast = new Stochast
                    {
                        DistributionType = ConversionHelper.ConvertToDomainType(stochastType.Distribution),
                        Mean = stochastType.Mean,
                        StandardDeviation = stochastType.StandardDeviation,
                        Shift = stochastType.Shift,
                        PartialFactor = stochastType.PartialFactor,
                        Percentile = stochastType.Percentile,
                        Owner = keyDictionary[stochastType.AssociatedObject],
                        IsVariationCoefficientUsed = stochastType.IsVariationCoefficientUsed,
                        Property = stochastType.PropertyName
                    };

                    // Which spread value is required depends on the flag. When
                    // IsVariationCoefficientUsed is true, a variation coefficient must be present
                    // even if a standard deviation is also given. When it is false, a standard
                    // deviation must be marked as specified. Either failure throws
                    // XmlSchemaException.
                    if (stochastType.IsVariationCoefficientUsed)
                    {
                        if (stochastType.VariationCoefficientSpecified)
                        {
                            stochast.VariationCoefficient = stochastType.VariationCoefficient;
                        }
                        else
                        {
                            throw new XmlSchemaException("VariationCoefficient must be used but no value given.");
                        }
                    }
                    else if (stochastType.StandardDeviationSpecified)
                    {
                        stochast.StandardDeviation = stochastType.StandardDeviation;
                    }
                    else
                    {
                        throw new XmlSchemaException("StandardDeviation must be used but no value given.");
                    }

                    // Registration and adding to the model happen only after the checks pass, so a
                    // stochast that fails validation can't be found by later correlations.
                    keyDictionary[key] = stochast;
                    reliabilityModel.Stochasts.Add(stochast);
                }
            }
        }

        private static void TransferProbabilisticSettingsForm(ProbabilisticSettingsFormType inputProbabilisticSettingsForm,
            ProbabilisticSettingsForm domainProbabilisticSettingsForm)
        {
            if (inputProbabilisticSettingsForm != null)
            {
                domainProbabilisticSettingsForm.MaxIterations = inputProbabilisticSettingsForm.MaxIterations;
                domainProbabilisticSettingsForm.StepSize = inputProbabilisticSettingsForm.StepSize;
                domainProbabilisticSettingsForm.EpsilonBeta = inputProbabilisticSettingsForm.EpsilonBeta;
                domainProbabilisticSettingsForm.RelaxationFactor = inputProbabilisticSettingsForm.RelaxationFactor;
                domainProbabilisticSettingsForm.RelaxationLoops = inputProbabilisticSettingsForm.RelaxationLoops;
            }
        }

        private static void TransferProbabilisticSettingsMcis(ProbabilisticSettingsMcisType inputProbabilisticSettingsMcis,
            ProbabilisticSettingsMcis domainProbabilisticSettingsMcis)
        {
            if (inputProbabilisticSettingsMcis != null)
            {
                domainProbabilisticSettingsMcis.SeedPrng = inputProbabilisticSettingsMcis.SeedPrng;
                domainProbabilisticSettingsMcis.MinimumSamples = inputProbabilisticSettingsMcis.MinimumSamples;
                domainProbabilisticSettingsMcis.MaximumSamples = inputProbabilisticSettingsMcis.MaximumSamples;
                domainProbabilisticSettingsMcis.MinimumVarianceLoops =
                    inputProbabilisticSettingsMcis.MinimumVarianceLoops;
                domainProbabilisticSettingsMcis.MaximumVarianceLoops =
                    inputProbabilisticSettingsMcis.MaximumVarianceLoops;
                domainProbabilisticSettingsMcis.VariationCoefficientFailure =
                    inputProbabilisticSettingsMcis.VariationCoefficientFailure;
                domainProbabilisticSettingsMcis.VarianceFactor = inputProbabilisticSettingsMcis.VarianceFactor;
                domainProbabilisticSettingsMcis.MaxBeta = inputProbabilisticSettingsMcis.MaximumBeta;
            }
        }

        private static void TransferReliabilityModelProperties(ReliabilityInputType reliabilityInput,
            ReliabilityModel reliabilityModel, Dictionary<int, object> keyDictionary)
        {
            int key = reliabilityInput.Key;
            // The model is registered only if its key is free. If the key already belongs to a
            // kernel object, that object stays registered, and stochasts naming this key get it as
            // their owner.
            if (!keyDictionary.ContainsKey(key))
            {
                keyDictionary[key] = reliabilityModel;
            }

            reliabilityModel.ModelFactor = reliabilityInput.ModelFactor;
            reliabilityModel.WaterLevelDecimationHeight = reliabilityInput.WaterLevelDecimationHeight;
            reliabilityModel.WaterLevelMeanHeight = reliabilityInput.WaterLevelMeanHeight;
            // An unmapped run type throws KeyNotFoundException from ConversionHelper.
            reliabilityModel.ProbabilisticRunType =
                ConversionHelper.ConvertToDomainType(reliabilityInput.ProbabilisticRun);
        }

        /// <summary>
        /// Keeps both the version information read from the file and the name and version of the
        /// assembly running this code, so the two can be compared later.
        /// </summary>
        private static void TransferVersionInfo(VersionInfoType inputVersionInfo, VersionInfo domainVersionInfo)
        {
            domainVersionInfo.FileVersionAsRead = inputVersionInfo.FileVersion;
            domainVersionInfo.AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            domainVersionInfo.AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            domainVersionInfo.AssemblyNameAsRead = inputVersionInfo.AssemblyName;
            domainVersionInfo.AssemblyVersionAsRead = inputVersionInfo.AssemblyVersion;
        }
    }
}
