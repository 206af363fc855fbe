using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Dam.Data.UISupport
{
    /// <summary>
    /// Which calculations the program offers: the project types, the probabilistic types per
    /// project type, and per stability kernel, project type and probabilistic type the failure
    /// mechanisms and their models. A mechanism is offered when it has a model.
    /// Deterministic: piping (Bligh, Sellmeijer VNK, WTI 2017) with the classic kernel only;
    /// stability inside Bishop, Uplift-Van and Bishop/Uplift-Van (classic and classic WTI 2012
    /// kernels), Bishop and Uplift-Van (.NET kernels), those and Spencer (advanced WTI 2012);
    /// stability outside Bishop. Calamity projects calculate with the classic kernel only, and
    /// stability inside with Bishop or Uplift-Van. Probabilistic (also fragility): piping WTI 2017
    /// with the classic kernel.
    /// </summary>
    public class ConfigurationManager
    {
        private static readonly DamProjectType[] ProjectTypes = { DamProjectType.Design, DamProjectType.Calamity, DamProjectType.Assessment };

        public static ConfigurationManager Instance { get; } = new ConfigurationManager();

        public ICollection GetAvailableDamProjectTypes()
        {
            return ProjectTypes.ToList();
        }

        public ICollection GetAvailableProbabilisticTypes(DamProjectType damProjectType)
        {
            return new List<ProbabilisticType> { ProbabilisticType.Deterministic };
        }

        public ICollection GetAvailableFailureMechanisms(StabilityKernelType kernel, DamProjectType damProjectType, ProbabilisticType probabilisticType)
        {
            return Enum.GetValues(typeof(FailureMechanismSystemType)).Cast<FailureMechanismSystemType>()
                       .Where(m => GetModels(kernel, damProjectType, probabilisticType, m).Any())
                       .ToList();
        }

        public ICollection GetAvailableMechanismModels(StabilityKernelType kernel, DamProjectType damProjectType,
                                                       ProbabilisticType probabilisticType, FailureMechanismSystemType mechanism)
        {
            return GetModels(kernel, damProjectType, probabilisticType, mechanism).ToList();
        }

        private static IEnumerable<object> GetModels(StabilityKernelType kernel, DamProjectType damProjectType,
                                                     ProbabilisticType probabilisticType, FailureMechanismSystemType mechanism)
        {
            var isClassic = kernel == StabilityKernelType.DamClassic;
            if (probabilisticType == ProbabilisticType.Probabilistic || probabilisticType == ProbabilisticType.ProbabilisticFragility)
            {
                return isClassic && mechanism == FailureMechanismSystemType.PipingWti2017
                    ? new object[] { PipingModelType.Wti2017 }
                    : new object[0];
            }
            if (damProjectType == DamProjectType.Calamity && !isClassic)
            {
                return new object[0];
            }
            switch (mechanism)
            {
                case FailureMechanismSystemType.PipingWti2017:
                    return isClassic ? new object[] { PipingModelType.Bligh, PipingModelType.SellmeijerVnk, PipingModelType.Wti2017 } : new object[0];
                case FailureMechanismSystemType.StabilityOutside:
                    return new object[] { MStabModelType.Bishop };
                case FailureMechanismSystemType.StabilityInside:
                    return GetStabilityInsideModels(kernel, damProjectType).Cast<object>();
                default:
                    return new object[0];
            }
        }

        private static IEnumerable<MStabModelType> GetStabilityInsideModels(StabilityKernelType kernel, DamProjectType damProjectType)
        {
            yield return MStabModelType.Bishop;
            yield return MStabModelType.UpliftVan;
            if (damProjectType == DamProjectType.Calamity)
            {
                yield break;
            }
            switch (kernel)
            {
                case StabilityKernelType.DamClassic:
                case StabilityKernelType.DamClassicWti2012:
                    yield return MStabModelType.BishopUpliftVan;
                    break;
                case StabilityKernelType.AdvancedWti2012:
                    yield return MStabModelType.BishopUpliftVan;
                    yield return MStabModelType.Spencer;
                    break;
            }
        }
    }
}
