using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Validation;

namespace Quarovan.AssessmentMechanism
{
    /// <summary>
    /// Keeps the scenarios of one dike location: each scenario holds the values of the location's
    /// properties that differ between scenarios. The active scenario's values are applied to their
    /// owners; the probabilities of all scenarios must add up to 1.
    /// </summary>
    public abstract class AssessmentScenarioManager<T> : IDisposable where T : DikeLocationInfo
    {
        private AssessmentScenario activeScenario;

        protected AssessmentScenarioManager(T scenarioOwner)
        {
            ScenarioOwner = scenarioOwner;
        }

        public T ScenarioOwner { get; }

        public IList<AssessmentScenario> Scenarios { get; } = new List<AssessmentScenario>();

        /// <summary>
        /// Setting it takes back the values of the former scenario and applies those of the new one.
        /// </summary>
        public AssessmentScenario ActiveScenario
        {
            get { return activeScenario; }
            set
            {
                if (ReferenceEquals(activeScenario, value))
                {
                    return;
                }
                DataEventPublisher.BeforeChange(this, StaticReflection.GetMemberName(this, m => m.ActiveScenario));
                activeScenario?.Unapply();
                activeScenario = value;
                activeScenario?.Apply();
                DataEventPublisher.AfterChange(this, StaticReflection.GetMemberName(this, m => m.ActiveScenario));
            }
        }

        protected virtual bool SupportsSoilProfile1D
        {
            get { return false; }
        }

        protected virtual bool SupportsSoilProfile2D
        {
            get { return false; }
        }

        protected abstract void AddAssessmentMechanismSpecificScenarioItems(AssessmentScenario scenario);

        /// <summary>
        /// Makes one scenario, with probability 1, of the owner's current values, and activates it.
        /// </summary>
        public void InitializeScenarios()
        {
            ActiveScenario = null;
            Scenarios.Clear();
            var scenario = new AssessmentScenario { Name = "Scenario 1", Probability = 1.0 };
            var owner = ScenarioOwner;
            if (SupportsSoilProfile1D)
            {
                scenario.AddScenarioItem(owner, StaticReflection.GetMemberName<T>(owner, o => o.SoilProfile), owner.SoilProfile,
                                         StaticReflection.GetMemberName<T>(owner, o => o.SoilProfile), true, 0);
            }
            if (SupportsSoilProfile2D)
            {
                scenario.AddScenarioItem(owner, StaticReflection.GetMemberName<T>(owner, o => o.SoilProfile2D), owner.SoilProfile2D,
                                         StaticReflection.GetMemberName<T>(owner, o => o.SoilProfile2D), true, 0);
            }
            scenario.AddScenarioItem(owner, StaticReflection.GetMemberName<T>(owner, o => o.DefaultDikeEmbankmentMaterial),
                                     owner.DefaultDikeEmbankmentMaterial,
                                     StaticReflection.GetMemberName<T>(owner, o => o.DefaultDikeEmbankmentMaterial), true, 0);
            AddAssessmentMechanismSpecificScenarioItems(scenario);
            Scenarios.Add(scenario);
            ActiveScenario = scenario;
        }

        /// <summary>
        /// The dike embankment material is the same in every scenario.
        /// </summary>
        public void UpdateDikeEmbankmentMaterial(Soil soil)
        {
            var property = StaticReflection.GetMemberName<T>(ScenarioOwner, o => o.DefaultDikeEmbankmentMaterial);
            foreach (var item in Scenarios.SelectMany(s => s.ScenarioItems).Where(i => i.Property == property))
            {
                item.Value = soil;
            }
        }

        /// <summary>
        /// An error when the probabilities of the scenarios do not add up to 1 (within 1e-6).
        /// </summary>
        public IValidationResult[] ValidateScenarioProbabilities()
        {
            double sum = Scenarios.Sum(s => s.Probability);
            if (Scenarios.Count > 0 && Math.Abs(sum - 1.0) > 1e-6)
            {
                return new IValidationResult[]
                {
                    new ValidationResult(ValidationResultType.Error,
                                         string.Format("The probabilities of the scenarios add up to {0}, not to 1.", sum), ScenarioOwner)
                };
            }
            return new IValidationResult[0];
        }

        /// <summary>
        /// An error for each scenario whose probability is not between 0 and 1.
        /// </summary>
        public IValidationResult[] Validate()
        {
            return Scenarios.Where(s => s.Probability < 0 || s.Probability > 1)
                            .Select(s => (IValidationResult) new ValidationResult(ValidationResultType.Error,
                                string.Format("The probability of scenario {0} is not between 0 and 1.", s.Name), s))
                            .ToArray();
        }

        public void Dispose()
        {
            activeScenario = null;
            Scenarios.Clear();
        }
    }
}
