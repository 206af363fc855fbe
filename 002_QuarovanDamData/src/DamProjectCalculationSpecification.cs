using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Dam.Data.UISupport;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The calculations of a project: a list of mechanism specifications, of which the current
    /// one (the first) is shown and edited through the pass-through properties. The analysis type
    /// is chosen for the whole program.
    /// </summary>
    public class DamProjectCalculationSpecification : IVisibleEnabled, IDomain
    {
        public static AnalysisType SelectedAnalysisType { get; set; } = AnalysisType.NoAdaption;
        public ProbabilisticType SelectedProbabilisticType { get; set; } = ProbabilisticType.Deterministic;

        /// <summary>
        /// Asked by the property panels whether a property is shown and enabled; null shows all.
        /// </summary>
        [XmlIgnore]
        public IVisibleEnabledProvider VisibleEnabledProvider { get; set; }

        public List<DamFailureMechanismeCalculationSpecification> DamCalculationSpecifications { get; } =
            new List<DamFailureMechanismeCalculationSpecification>();

        /// <summary>
        /// The first specification; one is added when there is none.
        /// </summary>
        [XmlIgnore]
        public DamFailureMechanismeCalculationSpecification CurrentSpecification
        {
            get
            {
                if (DamCalculationSpecifications.Count == 0)
                {
                    DamCalculationSpecifications.Add(new DamFailureMechanismeCalculationSpecification());
                }
                return DamCalculationSpecifications.First();
            }
        }

        [XmlIgnore]
        public FailureMechanismSystemType FailureMechanismSystemType
        {
            get => CurrentSpecification.FailureMechanismSystemType;
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(FailureMechanismSystemType));
                CurrentSpecification.FailureMechanismSystemType = value;
                DataEventPublisher.AfterChange(this, nameof(FailureMechanismSystemType));
            }
        }

        [XmlIgnore]
        public object CalculationModel
        {
            get => CurrentSpecification.CalculationModel;
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(CalculationModel));
                CurrentSpecification.CalculationModel = value;
                DataEventPublisher.AfterChange(this, nameof(CalculationModel));
            }
        }

        [XmlIgnore]
        public MStabModelType StabilityModelType
        {
            get => CurrentSpecification.StabilityModelType;
            set => CurrentSpecification.StabilityModelType = value;
        }

        [XmlIgnore]
        public PipingModelType PipingModelType
        {
            get => CurrentSpecification.PipingModelType;
            set => CurrentSpecification.PipingModelType = value;
        }

        [XmlIgnore]
        public StabilityKernelType StabilityKernelType
        {
            get => CurrentSpecification.StabilityKernelType;
            set => CurrentSpecification.StabilityKernelType = value;
        }

        [XmlIgnore]
        public StabilityParameters StabilityParameters
        {
            get => CurrentSpecification.StabilityParameters;
            set => CurrentSpecification.StabilityParameters = value;
        }

        /// <summary>
        /// The choices for the mechanism, its model and the kernel, as the configuration offers
        /// them for the project type and probabilistic type; null for other properties.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            var configuration = ConfigurationManager.Instance;
            switch (property)
            {
                case nameof(FailureMechanismSystemType):
                    return configuration.GetAvailableFailureMechanisms(StabilityKernelType, LocationJob.DamProjectType, SelectedProbabilisticType);
                case nameof(CalculationModel):
                    return configuration.GetAvailableMechanismModels(StabilityKernelType, LocationJob.DamProjectType, SelectedProbabilisticType, FailureMechanismSystemType);
                case nameof(StabilityKernelType):
                    return System.Enum.GetValues(typeof(StabilityKernelType)).Cast<StabilityKernelType>()
                                 .Where(k => configuration.GetAvailableFailureMechanisms(k, LocationJob.DamProjectType, SelectedProbabilisticType).Count > 0)
                                 .ToList();
                default:
                    return null;
            }
        }

        public bool IsVisible(string property)
        {
            return VisibleEnabledProvider == null || VisibleEnabledProvider.IsVisible(this, property);
        }

        public bool IsEnabled(string property)
        {
            return VisibleEnabledProvider == null || VisibleEnabledProvider.IsEnabled(this, property);
        }
    }
}
