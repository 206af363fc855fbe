using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The job of a location. Its results are those of the location's scenarios.
    /// </summary>
    public partial class LocationJob : DamJob, Quarovan.Geographic.IHasGeographic
    {
        /// <summary>
        /// The project type the jobs are shown for (one for the whole program).
        /// </summary>
        public static DamProjectType DamProjectType { get; set; } = DamProjectType.Design;

        /// <summary>
        /// What the calculation running now is busy with, for the progress display.
        /// </summary>
        public static string CurrentCalculation { get; set; } = "";
        public static string CurrentProfileName { get; set; } = "";
        public static string CurrentScenarioName { get; set; } = "";

        public LocationJob()
        {
        }

        public LocationJob(Location location) : base(location)
        {
        }

        [XmlIgnore]
        public Location Location => Subject as Location;

        /// <summary>
        /// The place of the location on the map (its RD coordinates).
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public Quarovan.Geographic.IGeographic Geographic => Location == null ? null : new Quarovan.Geographic.GeographicPoint(Location.XRd, Location.YRd);

        /// <summary>
        /// The output time series of this job's location (operational calculations).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.List<TimeSerie> OutputTimeSeries { get; set; } = new System.Collections.Generic.List<TimeSerie>();

        [XmlIgnore]
        public bool HasScenarioResults =>
            Location != null && Location.Scenarios.Any(s => s.CalculationResult != CalculationResult.NoRun || s.CalculationResults.Count > 0);

        [XmlIgnore]
        public bool HasLocationResults => false;

        [XmlIgnore]
        public bool HasRWScenarioResults => false;

        /// <summary>
        /// Not calculated without results; failed when a scenario's calculation did not succeed;
        /// bad when a result's safety factor is below the required one of its scenario; else good.
        /// </summary>
        [XmlIgnore]
        [Quarovan.Standard.Attributes.Data]
        public JobResult Result
        {
            get
            {
                if (!HasScenarioResults)
                {
                    return JobResult.NotCalculated;
                }
                var scenarios = Location.Scenarios.Where(s => s.CalculationResult != CalculationResult.NoRun).ToList();
                if (scenarios.Any(s => s.CalculationResult != CalculationResult.Succeeded))
                {
                    return JobResult.Failed;
                }
                var results = Location.Scenarios.SelectMany(s => s.CalculationResults).ToList();
                return results.Any(r => r.IsBelowRequiredSafetyFactor()) ? JobResult.Bad : JobResult.Good;
            }
        }

        /// <summary>
        /// The first design result of the location's scenarios; null when there is none.
        /// </summary>
        public CsvExportData GetFirstDesignResult()
        {
            return Location?.Scenarios.SelectMany(s => s.CalculationResults).FirstOrDefault();
        }

        public void ClearResults()
        {
            if (Location == null)
            {
                return;
            }
            foreach (var scenario in Location.Scenarios)
            {
                scenario.ClearResults();
                scenario.ClearErrors();
                scenario.ClearstabilityUpliftSituations();
            }
        }
    }
}
