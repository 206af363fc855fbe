/*
 * Holds a dam project as plain settable data: the kind of project and analysis, where its files
 * go, the locations and soils to calculate, the failure mechanism and model to use, and the
 * messages, design results and time series a calculation produces. Nothing here validates or
 * computes; callers fill and read the properties directly.
 */
using System.Collections.Generic;
using Quarovan.DamEngine.Data.General.Results;
using Quarovan.DamEngine.Data.General.TimeSeries;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Logging;

namespace Quarovan.DamEngine.Data.General
{
    /// <summary>
    /// What is to be calculated: the failure mechanism and its model.
    /// </summary>
    public class DamFailureMechanismeCalculationSpecification
    {
        public FailureMechanismSystemType FailureMechanismSystemType { get; set; }

        public PipingModelType PipingModelType { get; set; }

        public StabilityModelType StabilityModelType { get; set; }

        /// <summary>
        /// Settings of the external stability program (DGeoStability).
        /// </summary>
        public FailureMechanismParametersMStab FailureMechanismParametersMStab { get; set; } = new FailureMechanismParametersMStab();
    }

    /// <summary>
    /// CurrentSpecification has no initializer, so it stays null until a caller sets it, even
    /// though DamProjectData creates this wrapper itself.
    /// </summary>
    public class DamProjectCalculationSpecification
    {
        public DamFailureMechanismeCalculationSpecification CurrentSpecification { get; set; }
    }

    /// <summary>
    /// The engine's project: input (locations, soils, specification) and results.
    /// </summary>
    public class DamProjectData
    {
        public DamProjectType DamProjectType { get; set; }

        public AnalysisType AnalysisType { get; set; }

        public string ProjectPath { get; set; }

        public string CalculationMap { get; set; }

        public int MaxCalculationCores { get; set; } = 1;

        /// <summary>
        /// Locations, Soils and the specification wrapper are get-only and created with the object,
        /// so callers add to them rather than replace them.
        /// </summary>
        public List<Location> Locations { get; } = new List<Location>();

        public List<Soil> Soils { get; } = new List<Soil>();

        public DamProjectCalculationSpecification DamProjectCalculationSpecification { get; } = new DamProjectCalculationSpecification();

        public List<LogMessage> CalculationMessages { get; set; } = new List<LogMessage>();

        public List<DesignResult> DesignCalculations { get; set; } = new List<DesignResult>();

        /// <summary>
        /// Unlike the message and result lists, this has no initializer and is null until set.
        /// </summary>
        public TimeSerieCollection OutputTimeSerieCollection { get; set; }
    }
}
