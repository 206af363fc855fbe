using Quarovan.DamEngine.Data.Design;

namespace Quarovan.DamEngine.Data.General
{
    /// <summary>
    /// Parameters of the external stability program: its model and grid side.
    /// </summary>
    public class MStabParameters
    {
        public MStabModelType Model { get; set; }

        public MStabGridPosition GridPosition { get; set; }

        public SlipCircleDefinition SlipCircleDefinition { get; set; } = new SlipCircleDefinition();
    }

    /// <summary>
    /// Settings of a calculation by the external stability program (DGeoStability.exe): where it is,
    /// where its files go, and the design's embankment.
    /// </summary>
    public class FailureMechanismParametersMStab
    {
        public MStabParameters MStabParameters { get; set; } = new MStabParameters();

        public string DGeoStabilityExePath { get; set; }

        public string ProjectWorkingPath { get; set; }

        public EmbankmentDesignParameters EmbankmentDesignParameters { get; set; }
    }
}
