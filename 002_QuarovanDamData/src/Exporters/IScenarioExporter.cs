namespace Quarovan.Dam.Data.Exporters
{
    /// <summary>
    /// Exports the scenario results of location jobs.
    /// </summary>
    public interface IScenarioExporter
    {
        void Export();
    }
}
