using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Kernel;

namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// The reliability model.
    /// </summary>
    public class ReliabilityModel
    {
        /// <summary>
        /// Gets or sets the log messages.
        /// </summary>
        public List<LogMessage> LogMessages { get; set; } = new List<LogMessage>();

        /// <summary>
        /// Gets or sets the maximum number of cores that will be used.
        /// </summary>
        /// <remarks>1 indicates a single thread calculation.</remarks>
        public int MaximumNumberOfCores { get; set; } = 1;

        /// <summary>
        /// Gets the model version information.
        /// </summary>
        public VersionInfo ModelVersionInfo { get; } = new VersionInfo();

        /// <summary>
        /// Gets or sets the model factor, which is the ratio of the model and the field data (observation).
        /// </summary>
        /// <remarks>Default is 1.0. This parameter is required in calculation of discrete systems (ieg heave, piping).</remarks>
        public double ModelFactor { get; set; } = 1.0;

        /// <summary>
        /// Gets or sets the input data for kernel calculation (for macro stability that is <see cref="StabilityModel"/>).
        /// </summary>
        public KernelModel KernelModel { get; set; } = new KernelModel();

        /// <summary>
        /// Gets the stochastic parameters.
        /// </summary>
        public List<Stochast> Stochasts { get; } = new List<Stochast>();

        /// <summary>
        /// Gets the correlation values (between pair of stochastic parameters).
        /// </summary>
        public List<CorrelationValue> CorrelationValues { get; } = new List<CorrelationValue>();

        /// <summary>
        /// Gets or sets the probabilistic settings for probabilistic computation method.
        /// </summary>
        public ProbabilisticSettingsForm SettingsForm { get; set; } = new ProbabilisticSettingsForm();

        /// <summary>
        /// Gets or sets the probabilistic settings for Monte Carlo computation method.
        /// </summary>
        public ProbabilisticSettingsMcis SettingsMcis { get; set; } = new ProbabilisticSettingsMcis();

        /// <summary>
        /// Gets or sets the probabilistic run type.
        /// </summary>
        /// <value>
        /// The type of the probabilistic run.
        /// </value>
        public ProbabilisticRunType ProbabilisticRunType { get; set; }

        /// <summary>
        /// Gets or sets the method of the probabilistic run that is will be performed.
        /// </summary>
        /// <remarks>The available options are possible: Design point calculations methods: FOSM and FORM, and Monte Carlo: McSs.</remarks>
        public ProbabilisticMethodType ProbabilisticMethod { get; set; }

        /// <summary>
        /// Gets or sets the water level decimation height.
        /// </summary>
        /// <remarks>
        /// Specific for <see cref="ProbabilisticRunType.ReliabilityWaterLevel"/>.
        /// </remarks>
        public double WaterLevelDecimationHeight { get; set; }

        /// <summary>
        /// Gets or sets the water level mean height.
        /// </summary>
        /// <remarks>
        /// Specific for <see cref="ProbabilisticRunType.ReliabilityWaterLevel"/>.
        /// </remarks>
        public double WaterLevelMeanHeight { get; set; }

        /// <summary>
        /// Gets or sets the design point.
        /// </summary>
        /// <value>
        /// The design point.
        /// </value>
        public DesignPoint DesignPoint { get; set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Always returns the same text, whatever the model holds, so instances cannot be told
            // apart by their string form.
            return "model";
        }
    }
}
