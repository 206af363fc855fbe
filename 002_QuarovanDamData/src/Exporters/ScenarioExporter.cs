using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Dam.Data.IO;
using Quarovan.Maps;

namespace Quarovan.Dam.Data.Exporters
{
    /// <summary>
    /// Writes a shape file with a point per location job that has regional scenario results, at
    /// the location (XRd, YRd), with the lowest safety factor of its scenarios (SAFETYFACT).
    /// </summary>
    public class ScenarioExporter : IScenarioExporter
    {
        public const string SafetyFactorAttribute = "SAFETYFACT";

        private readonly IEnumerable<ILocationJob> jobs;
        private readonly FileInfo file;

        public ScenarioExporter(IEnumerable<ILocationJob> jobs, FileInfo file)
        {
            this.jobs = jobs;
            this.file = file;
        }

        public void Export()
        {
            var repository = new FeatureRepository();
            foreach (var job in jobs)
            {
                var location = job.Location;
                if (location == null || !job.HasRWScenarioResults)
                {
                    continue;
                }
                var results = job.RWScenarioResults?.ToList() ?? new List<RWScenarioResult>();
                if (results.Count > 0)
                {
                    repository.Add(Feature.Create(location.XRd, location.YRd,
                        new Dictionary<string, object> { { SafetyFactorAttribute, results.Min(r => r.SafetyFactor) } }));
                }
            }
            new ShapeFileExporter(Path.GetFileNameWithoutExtension(file.Name), file.DirectoryName, repository).Export();
        }
    }
}
