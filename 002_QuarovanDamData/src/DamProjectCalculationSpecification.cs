using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The calculations of a project: a list of mechanism specifications, of which the current
    /// one (the first) is shown and edited through the pass-through properties. The analysis type
    /// is chosen for the whole program.
    /// </summary>
    public class DamProjectCalculationSpecification : IVisibleEnabled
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
            set => CurrentSpecification.FailureMechanismSystemType = value;
        }

        [XmlIgnore]
        public object CalculationModel
        {
            get => CurrentSpecification.CalculationModel;
            set => CurrentSpecification.CalculationModel = value;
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
