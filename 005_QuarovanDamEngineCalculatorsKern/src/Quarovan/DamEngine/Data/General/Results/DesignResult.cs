/*
 * Holds the outcome of one design calculation: the constructor fixes the failure mechanism
 * specification and the soil profile, which have no setters, while location, file names, result
 * code and the piping or stability result set are filled in afterwards through their setters.
 */
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Calculation;

namespace Quarovan.DamEngine.Data.General.Results
{
    /// <summary>
    /// The result of one location, scenario and soil profile for one failure mechanism.
    /// </summary>
    public class DesignResult
    {
        public DesignResult(DamFailureMechanismeCalculationSpecification damFailureMechanismeCalculationSpecification,
                            DesignScenario designScenario, SoilProfile1D soilProfile, string profileName)
        {
            DamFailureMechanismeCalculationSpecification = damFailureMechanismeCalculationSpecification;
            // A null scenario gives a null ScenarioName instead of an exception; the property can
            // still be set later.
            ScenarioName = designScenario?.LocationScenarioID;
            SoilProfile = soilProfile;
            ProfileName = profileName;
        }

        public DamFailureMechanismeCalculationSpecification DamFailureMechanismeCalculationSpecification { get; }

        public SoilProfile1D SoilProfile { get; }

        public string BaseFileName { get; set; }

        public string CalculationSubDir { get; set; }

        public string LocationName { get; set; }

        public string ScenarioName { get; set; }

        public string ProfileName { get; set; }

        public CalculationResult CalculationResult { get; set; }

        public PipingDesignResults PipingDesignResults { get; set; }

        public StabilityDesignResults StabilityDesignResults { get; set; }
    }
}
