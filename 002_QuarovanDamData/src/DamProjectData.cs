using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Dam.Data.Sensors;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// All data of a DAM project: the water board with its dikes, the jobs (what to calculate),
    /// the calculation specification and the results. The dike shown is the first of the water
    /// board; the location jobs are the jobs of its locations.
    /// </summary>
    public partial class DamProjectData : IDisposable
    {
        private WaterBoard waterBoard;
        private WaterBoardJob waterBoardJob;

        public DamProjectData()
        {
            waterBoard = new WaterBoard();
            DamProjectCalculationSpecification = new DamProjectCalculationSpecification();
        }

        public WaterBoard WaterBoard
        {
            get => waterBoard;
            set
            {
                waterBoard = value;
                waterBoardJob = null;
            }
        }

        /// <summary>
        /// The job tree: water board, a dike job per dike, a location job per location. Made from
        /// the water board when not set, and made again when it no longer matches it.
        /// </summary>
        public WaterBoardJob WaterBoardJob
        {
            get
            {
                if (waterBoardJob == null || !ReferenceEquals(waterBoardJob.Subject, waterBoard) || !JobsMatchWaterBoard())
                {
                    waterBoardJob = CreateWaterBoardJob(waterBoard, waterBoardJob);
                }
                return waterBoardJob;
            }
            set => waterBoardJob = value;
        }

        /// <summary>
        /// The dike shown: the first of the water board, made when it has none (a new project's
        /// map and tables show its dike). Setting it makes it the only dike.
        /// </summary>
        [XmlIgnore]
        public Dike Dike
        {
            get
            {
                if (waterBoard != null && waterBoard.Dikes.Count == 0)
                {
                    waterBoard.Dikes.Add(new Dike());
                }
                return waterBoard?.Dikes.FirstOrDefault();
            }
            set
            {
                if (waterBoard == null)
                {
                    waterBoard = new WaterBoard();
                }
                if (waterBoard.Dikes.FirstOrDefault() != value)
                {
                    waterBoard.Dikes.Clear();
                    if (value != null)
                    {
                        waterBoard.Dikes.Add(value);
                    }
                }
                if (value != null)
                {
                    foreach (var location in value.Locations)
                    {
                        value.UpdateLocation(location);
                    }
                }
            }
        }

        [XmlIgnore]
        public DikeJob DikeJob => WaterBoardJob.Jobs.OfType<DikeJob>().FirstOrDefault(j => j.Subject == Dike);

        [XmlIgnore]
        public List<LocationJob> LocationJobs => DikeJob?.Jobs.OfType<LocationJob>().ToList() ?? new List<LocationJob>();

        [XmlIgnore]
        public List<LocationJob> SelectedLocationJobs => LocationJobs.Where(j => j.Run == true).ToList();

        [XmlIgnore]
        public List<Location> Locations => Dike?.Locations ?? new List<Location>();

        public DamProjectType DamProjectType
        {
            get => LocationJob.DamProjectType;
            set => LocationJob.DamProjectType = value;
        }

        public ProgramType ProgramType { get; set; } = ProgramType.MStab;

        public DamProjectCalculationSpecification DamProjectCalculationSpecification { get; set; }

        /// <summary>
        /// The specification as a list, for the table that shows it.
        /// </summary>
        [XmlIgnore]
        public List<DamProjectCalculationSpecification> DamProjectCalculationSpecifications =>
            new List<DamProjectCalculationSpecification> { DamProjectCalculationSpecification };

        /// <summary>
        /// The design results of the last calculation.
        /// </summary>
        [XmlIgnore]
        public List<CsvExportData> DesignCalculations { get; set; } = new List<CsvExportData>();

        [XmlIgnore]
        public List<LogMessage> CalculationMessages { get; set; } = new List<LogMessage>();

        public int MaxCalculationCores { get; set; } = 1;

        public string DamDataSourceFileName { get; set; }

        public string DataSourceEsriProjection { get; set; }

        public List<DataSourceInfo> DataSources { get; set; } = new List<DataSourceInfo>();

        /// <summary>
        /// Whether the tables show the Run column (not for design projects with results).
        /// </summary>
        [XmlIgnore]
        public bool RunColumnVisible { get; set; } = true;

        /// <summary>
        /// The time series of the last operational calculation.
        /// </summary>
        [XmlIgnore]
        public TimeSerieCollection OutputTimeSerieCollection { get; set; }

        /// <summary>
        /// Gives each location job the output series of its location.
        /// </summary>
        public void TransferOutputTimeSerieToLocationJobs()
        {
            foreach (var job in LocationJobs)
            {
                job.OutputTimeSeries = OutputTimeSerieCollection?.Series.FindAll(s => s.LocationId == job.Location?.Name) ?? new List<TimeSerie>();
            }
        }

        /// <summary>
        /// The bounds and step of the schematization factor and the required probability (percent)
        /// of the profiles that the basic schematization covers, for RW scenarios projects.
        /// </summary>
        public SchematizationFactorData SchematizationFactorData { get; set; } = new SchematizationFactorData();

        /// <summary>
        /// Gathers the design results again from the scenarios of the dike's locations (location
        /// and scenario order), after a calculation that put its results on the scenarios.
        /// </summary>
        public void UpdateCalculations()
        {
            DesignCalculations = Locations.SelectMany(l => l.Scenarios).SelectMany(s => s.CalculationResults).ToList();
        }

        /// <summary>
        /// Drops the results and errors of the scenarios of the locations chosen to run (an aborted
        /// calculation leaves them incomplete) and their rows in the design results.
        /// </summary>
        public void ResetCalculatedScenarios()
        {
            foreach (var scenario in SelectedLocationJobs.SelectMany(j => j.Location?.Scenarios ?? new List<Scenario>()))
            {
                DesignCalculations.RemoveAll(r => scenario.CalculationResults.Contains(r) || r.Scenario == scenario);
                scenario.ClearResults();
                scenario.ClearErrors();
                scenario.ClearstabilityUpliftSituations();
            }
        }

        public bool HasResults()
        {
            return DesignCalculations.Count > 0 || LocationJobs.Any(j => j.HasScenarioResults);
        }

        public LocationJob GetFirstLocationJobWithDesignResults()
        {
            return LocationJobs.FirstOrDefault(j => j.GetFirstDesignResult() != null);
        }

        /// <summary>
        /// Drops all results: design results, calculation messages and the results of every
        /// scenario of every location.
        /// </summary>
        public void ClearResults()
        {
            DesignCalculations.Clear();
            CalculationMessages.Clear();
            foreach (var dike in waterBoard?.Dikes ?? new List<Dike>())
            {
                foreach (var scenario in dike.Locations.SelectMany(l => l.Scenarios))
                {
                    scenario.ClearResults();
                    scenario.ClearErrors();
                    scenario.ClearstabilityUpliftSituations();
                }
            }
        }

        public void Dispose()
        {
            waterBoard?.Dispose();
        }

        private bool JobsMatchWaterBoard()
        {
            if (waterBoardJob.Jobs.Count != waterBoard.Dikes.Count)
            {
                return false;
            }
            for (int i = 0; i < waterBoard.Dikes.Count; i++)
            {
                var dikeJob = waterBoardJob.Jobs[i] as CompositeJob;
                var dike = waterBoard.Dikes[i];
                if (dikeJob == null || dikeJob.Subject != dike || dikeJob.Jobs.Count != dike.Locations.Count ||
                    dikeJob.Jobs.Where((job, j) => job.Subject != dike.Locations[j]).Any())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A job tree for the water board; the run flags of the jobs of an earlier tree are kept
        /// for the locations they were for.
        /// </summary>
        private static WaterBoardJob CreateWaterBoardJob(WaterBoard board, WaterBoardJob previous)
        {
            var runs = new Dictionary<object, bool?>();
            if (previous != null)
            {
                foreach (var job in previous.Jobs.OfType<CompositeJob>().SelectMany(j => j.Jobs).Where(j => j.Subject != null))
                {
                    runs[job.Subject] = job.Run;
                }
            }
            var result = new WaterBoardJob(board);
            if (board == null)
            {
                return result;
            }
            foreach (var dike in board.Dikes)
            {
                var dikeJob = new DikeJob(dike);
                foreach (var location in dike.Locations)
                {
                    bool? run;
                    dikeJob.Jobs.Add(new LocationJob(location) { Run = runs.TryGetValue(location, out run) ? run : false });
                }
                result.Jobs.Add(dikeJob);
            }
            return result;
        }
    }
}
