using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Mathematics;
using Quarovan.Probabilistic.Calculation.Proxies;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Scenarios;
using Quarovan.Standard.Validation;
using ValidationResult = Quarovan.Standard.Validation.ValidationResult;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// The probabilistic project with the probabilistic settings.
    /// </summary>
    /// <seealso cref="Quarovan.Standard.IDomain" />
    public class ProbabilisticProject : IDomain
    {
        #region Fields

        #region Backingfields

        private readonly DelegatedList<ZEvaluation> evaluations = new DelegatedList<ZEvaluation>();
        private readonly List<Stochast> parameters = new List<Stochast>();
        private readonly List<ProbabilisticScenario> scenarios = new List<ProbabilisticScenario>();
        private readonly DelegatedList<ModelTask> tasks = new DelegatedList<ModelTask>();
        private readonly DelegatedList<ModelTask> runModelTasks = new DelegatedList<ModelTask>();
        
        #endregion

        #region Selection backingfields

        private BandWidth selectedBandWidth;

        #endregion

        #region Updating Slow Properties

        private readonly Dictionary<Stochast, int> varyingCorrelationValue = new Dictionary<Stochast, int>();
        private readonly List<Stochast> varyingParameters = new List<Stochast>();
        private readonly List<Stochast> varyingAndFullyCorrelatedParameters = new List<Stochast>();
        private readonly Dictionary<Stochast, Stochast> varyingParents = new Dictionary<Stochast, Stochast>();
        private ProbabilisticSettings probabilisticInfo = new ProbabilisticSettings();
        private ProbabilisticOutputType probabilisticOutputType = ProbabilisticOutputType.All;
        private bool varyingParametersDirty = true;
        private bool varyingAndFullyCorrelatedParametersDirty = true;
        private bool correlationMatrixValid;
        private bool validationCorrelationDirty = true;

        #endregion

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="ProbabilisticProject" />.
        /// </summary>
        public ProbabilisticProject()
        {
            probabilisticInfo.StartMethod = StartMethodType.StartZero;
            // The add handlers set Project on each added evaluation and task to this project.
            evaluations.AddMethod = AddEvaluation;
            tasks.AddMethod = AddTask;
            runModelTasks.AddMethod = AddTask;
            // These static event subscriptions are the only place where the cached varying lists
            // and the correlation check are marked dirty.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
        }

        #region Properties

        #region Validate

        /// <summary>
        /// Validates the correlation matrix
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateCorrelation()
        {
            if (validationCorrelationDirty)
            {
                validationCorrelationDirty = false;

                // The matrix covers only the independent varying parameters. Fully correlated
                // children are left out, so their ±1 rows cannot make the matrix fail this test.
                // The result is cached until a correlation change or a parameter list change sets
                // the dirty flag again.
                correlationMatrixValid = Matrix.IsPositiveDefinite(VaryingCorrelation);
            }

            // The cached result is reported on every call, so the error repeats until the flag is
            // reset and the check passes.
            if (!correlationMatrixValid)
            {
                return new[] { new ValidationResult(
                    ValidationResultType.Error, 
                    LocalizationManager.GetTranslatedText(GetType(), "CorrelationMatrixNotPositiveDefinite")) };
            }

            return new ValidationResult[0];
        }

        #endregion

        #region Direct Properties

        /// <summary>
        /// Gets or sets the request.
        /// The central part of the probabilistic project.
        /// </summary>
        /// <value>
        /// The request.
        /// </value>
        [XmlOrder(1)]
        public RequestInfo Request { get; set; } = new RequestInfo();

        /// <summary>
        /// Gets or sets the options.
        /// The options contain the viewers to start after calculation.
        /// </summary>
        /// <value>
        /// The options.
        /// </value>
        [XmlOrder(2)]
        public OptionInfo Options { get; set; } = new OptionInfo();

        /// <summary>
        /// Gets or sets the probabilistic information.
        /// The main algorithm settings are stored in this object.
        /// </summary>
        /// <value>
        /// The probabilistic information.
        /// </value>
        [XmlOrder(3)]
        public virtual ProbabilisticSettings ProbabilisticInfo
        {
            get
            {
                return probabilisticInfo;
            }
            set
            {
                probabilisticInfo = value;
                // Assigning Method to itself runs the Method setter on the newly assigned settings
                // object. Removing this line skips whatever that setter does.
                probabilisticInfo.Method = probabilisticInfo.Method;
            }
        }

        /// <summary>
        /// Gets or sets the type of the probabilistic output.
        /// </summary>
        /// <value>
        /// The type of the probabilistic output.
        /// </value>
        [XmlOrder(4)]
        public ProbabilisticOutputType ProbabilisticOutputType
        {
            get
            {
                return probabilisticOutputType;
            }
            set
            {
                probabilisticOutputType = value;
                // Only this setter copies the output type into the settings. Assigning a new
                // ProbabilisticInfo later does not copy it over.
                probabilisticInfo.OutputType = value;
            }
        }

        /// <summary>
        /// Gets the parameters.
        /// Each parameter is the input for the model.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        [ReadOnly(true)]
        [Validate]
        [XmlOrder(10)]
        public virtual List<Stochast> Parameters
        {
            get
            {
                return parameters;
            }
        }

        /// <summary>
        /// Gets the varying parameters .
        /// </summary>
        /// <value>
        /// The varying parameters.
        /// </value>
        /// <returns></returns>
        [XmlIgnore]
        [ReadOnly(true)]
        public List<Stochast> VaryingParameters
        {
            get
            {
                if (varyingParametersDirty)
                {
                    // The flag is cleared before the rebuild. A listener of the list-modified
                    // event raised inside the rebuild that reads this property gets the rebuilt
                    // list and does not start another rebuild.
                    varyingParametersDirty = false;
                    UpdateVaryingParameters();
                }

                return varyingParameters;
            }
        }

        /// <summary>
        /// Gets the <see cref="Stochast"/>'s that are varying.
        /// </summary>
        [XmlIgnore]
        [ReadOnly(true)]
        public List<Stochast> VaryingAndFullyCorrelatedParameters
        {
            get
            {
                if (varyingAndFullyCorrelatedParametersDirty)
                {
                    varyingAndFullyCorrelatedParametersDirty = false;
                    UpdateVaryingAndFullyCorrelatedParameters();
                }

                return varyingAndFullyCorrelatedParameters;
            }
        }

        /// <summary>
        /// Gets the correlation matrix between all stochasts.
        /// </summary>
        [XmlIgnore]
        public double[,] Correlation
        {
            get
            {
                double[,] correlationMatrix = new double[Parameters.Count, Parameters.Count];

                for (int i = 0; i < Parameters.Count; i++)
                {
                    correlationMatrix[i, i] = 1;
                    // Only entries before the diagonal are read from each parameter. The upper
                    // triangle is mirrored, so the matrix is always symmetric.
                    for (int j = 0; j < i; j++)
                    {
                        // A parameter's Correlation array may be shorter than its index. Missing
                        // entries stay 0. For example, a third parameter with {0.5} gives [2,0] =
                        // 0.5 and [2,1] = 0.
                        if (Parameters[i].Correlation.Length > j)
                        {
                            correlationMatrix[i, j] = Parameters[i].Correlation[j];
                        }
                        correlationMatrix[j, i] = correlationMatrix[i, j];
                    }
                }

                return correlationMatrix;
            }
        }

        /// <summary>
        /// Gets the correlation matrix between all varying stochasts.
        /// </summary>
        [XmlIgnore]
        public double[,] VaryingCorrelation
        {
            get
            {
                double[,] correlationMatrix = new double[VaryingParameters.Count, VaryingParameters.Count];

                for (int i = 0; i < VaryingParameters.Count; i++)
                {
                    correlationMatrix[i, i] = 1;
                    for (int j = 0; j < i; j++)
                    {
                        if (VaryingParameters[i].Correlation.Length > j)
                        {
                            // i and j are positions in VaryingParameters, not in Parameters, so
                            // the value is looked up through GetCorrelation, which works by
                            // position in Parameters.
                            correlationMatrix[i, j] = GetCorrelation(VaryingParameters[j], VaryingParameters[i]);
                        }
                        correlationMatrix[j, i] = correlationMatrix[i, j];
                    }
                }

                return correlationMatrix;
            }
        }

        /// <summary>
        /// Determines whether a run was completed for the current project settings.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance succeeded; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        public bool Succeeded { get; set; }

        /// <summary>
        /// Gets or sets the first limit state function.
        /// </summary>
        /// <value>
        /// The limit state function.
        /// </value>
        [XmlIgnore]
        public LimitStateFunction LimitStateFunction
        {
            get
            {
                // The single limit state property maps to element 0. The setter appends when the
                // list is empty.
                return LimitStateFunctions.Count > 0 ? LimitStateFunctions[0] : null;
            }
            set
            {
                if (LimitStateFunctions.Count > 0)
                {
                    LimitStateFunctions[0] = value;
                }
                else
                {
                    LimitStateFunctions.Add(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the design point.
        /// This is the most probable combination of variables for which the failure criterion is reached,
        /// see <see cref="ProbabilisticProject.LimitStateFunction" />.
        /// </summary>
        /// <value>
        /// The design point.
        /// </value>
        [XmlOrder(200)]
        public virtual Realization DesignPoint { get; set; }

        /// <summary>
        /// Gets the list of limit state functions.
        /// </summary>
        /// <value>
        /// The limit state functions.
        /// </value>
        [XmlOrder(50)]
        public List<LimitStateFunction> LimitStateFunctions { get; } = new List<LimitStateFunction>();

        /// <summary>
        /// Gets the evaluations.
        /// This is a list of all model evaluations in order to solve the probabilistic problem.
        /// </summary>
        /// <value>
        /// The evaluations.
        /// </value>
        [ReadOnly(true)]
        [XmlOmit]
        [XmlOrder(300)]
        [XmlIgnore]
        public virtual IList<ZEvaluation> Evaluations
        {
            get
            {
                return evaluations;
            }
        }

        /// <summary>
        /// Gets the scenarios.
        /// This is a list of all scenario steps for non-linear models.
        /// </summary>
        /// <value>
        /// The scenarios.
        /// </value>
        [XmlIgnore]
        public virtual List<ProbabilisticScenario> Scenarios
        {
            get
            {
                return scenarios;
            }
        }

        /// <summary>
        /// Gets the tasks.
        /// This is a list of model tasks for an external model.
        /// </summary>
        /// <value>
        /// The tasks.
        /// </value>
        [ReadOnly(true)]
        [XmlOmit]
        [XmlOrder(100)]
        public virtual IList<ModelTask> Tasks
        {
            get
            {
                return tasks;
            }
        }

        /// <summary>
        /// Gets the run model tasks.
        /// This is a list of model tasks that are run in the 'Run engine' process.
        /// </summary>
        /// <value>
        /// The run model tasks.
        /// </value>
        [ReadOnly(true)]
        [XmlOmit]
        [XmlOrder(101)]
        public virtual IList<ModelTask> RunModelTasks
        {
            get
            {
                return runModelTasks;
            }
        }

        /// <summary>
        /// Gets the selected evaluation.
        /// When the user selects an evaluation, this part is set to that evaluation.
        /// </summary>
        /// <value>
        /// The selected evaluation.
        /// </value>
        public ZEvaluation SelectedEvaluation { get; private set; }

        /// <summary>
        /// Gets the selected band width.
        /// This is the first column or the column that the user selected.
        /// If an user interface is not used, the first bandwidth column is always used.
        /// </summary>
        /// <value>
        /// The selected band width.
        /// </value>
        public BandWidth SelectedBandWidth
        {
            get
            {
                // The first band width becomes the default lazily and stays cached until
                // UpdateSelectedBandWidth or a selection event replaces it.
                if (selectedBandWidth == null && BandWidths.Count > 0)
                {
                    selectedBandWidth = BandWidths[0];
                }

                return selectedBandWidth;
            }
        }

        /// <summary>
        /// Gets the band widths.
        /// </summary>
        /// <value>
        /// The band widths.
        /// </value>
        [XmlOrder(201)]
        public List<BandWidth> BandWidths { get; } = new List<BandWidth>();

        /// <summary>
        /// Indicates whether a model run was performed
        /// </summary>
        [Browsable(false)]
        [XmlOmit(false)]
        public bool Calculated { get; set; }

        /// <summary>
        /// Gets the sub model scenario definitions.
        /// Each model uses this object to converge to user-specified values.
        /// </summary>
        /// <value>
        /// The sub model scenario definitions.
        /// </value>
        [Validate]
        public virtual ScenarioDefinition ScenarioDefinition { get; set; } = new ScenarioDefinition();

        #region These properties are used by external model clients

        /// <summary>
        /// Gets the model arguments.
        /// These arguments are used when the user wants to transfer variables between the first external model and the second external model.
        /// This is the same as the 'Result fixing' functionality for internal models.
        /// </summary>
        /// <value>
        /// The model arguments.
        /// </value>
        [XmlOrder(20)]
        [XmlOmit()]
        public List<Argument> ModelArguments { get; } = new List<Argument>();

        /// <summary>
        /// Gets the scenario values.
        /// This part is used for convergence for external models.
        /// </summary>
        /// <value>
        /// The scenario values.
        /// </value>
        [XmlOrder(60)]
        [XmlOmit()]
        public List<ScenarioValues> ScenarioValues { get; } = new List<ScenarioValues>();

        /// <summary>
        /// Gets the messages.
        /// This object is used to store logging for external models.
        /// </summary>
        /// <value>
        /// The messages.
        /// </value>
        [XmlOrder(302)]
        [XmlIgnore()]
        [XmlOmit()]
        public List<LogMessage> Messages { get; } = new List<LogMessage>();

        /// <summary>
        /// Gets or sets the display index.
        /// This property is used for external models to display a specific limit state line chart.
        /// </summary>
        /// <value>
        /// The display index.
        /// </value>
        [Browsable(false)]
        [XmlIgnore]
        public int DisplayIndex { get; set; }

        #endregion

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Updates the selected band width.
        /// </summary>
        public void UpdateSelectedBandWidth()
        {
            // Clearing the field makes the next read fall back to the first band width.
            selectedBandWidth = null;
            DataEventPublisher.AfterChange(this, nameof(SelectedBandWidth));
        }

        /// <summary>
        /// Updates the dependend parameters.
        /// </summary>
        /// <param name="x">X</param>
        /// <returns>X array</returns>
        public double[] UpdateDependendParameters(double[] x)
        {
            // For Varying output, x is returned unchanged and has VaryingParameters.Count entries.
            // Otherwise x must follow the VaryingParameters order, and the result has one entry
            // per Parameters entry.
            if (ProbabilisticOutputType == ProbabilisticOutputType.Varying)
            {
                return x;
            }

            double[] result = new double[Parameters.Count];
            for (int i = 0; i < result.Length; ++i)
            {
                if (varyingParents.ContainsKey(Parameters[i]))
                {
                    Stochast varyingParent = varyingParents[Parameters[i]];
                    int parentIndex = VaryingParameters.IndexOf(varyingParent);

                    // A parent and its fully correlated child share one standard normal value,
                    // with the sign taken from the stored correlation. For example, if the
                    // parent's x maps to u = 1.2 and the correlation is -1, the child's x is taken
                    // from u = -1.2.
                    double uValue = varyingParent.GetUFromX(x[parentIndex]) * varyingCorrelationValue[Parameters[i]];

                    result[i] = Parameters[i].GetXFromU(uValue);
                }
                else if (!Parameters[i].IsVarying())
                {
                    result[i] = Parameters[i].Mean;
                }
                else
                {
                    int index = VaryingParameters.IndexOf(Parameters[i]);
                    result[i] = x[index];
                }
            }

            return result;
        }

        /// <summary>
        /// Estimates the amount of function evaluations.
        /// </summary>
        public int EstimateFunctionEvaluations()
        {
            int variableCount = VaryingParameters.Count;
            int limitStateCount = LimitStateFunctions.Count;
            switch (Request.RequestType)
            {
                case RequestType.BuildProxy:
                    return 1;
                case RequestType.RunEngine:
                case RequestType.RunProxy:
                    switch (ProbabilisticInfo.Method)
                    {
                        case ProbabilisticMethod.FOSM:
                            // FOSM estimate: for example, 3 varying parameters and 2 limit states
                            // give 7 * 4 * 2 = 56 runs. With no limit states, this and the
                            // sampling estimate are 0.
                            return 7 * (1 + variableCount) * limitStateCount;
                        case ProbabilisticMethod.MonteCarlo:
                        case ProbabilisticMethod.ImportanceSampling:
                            int samples = ProbabilisticInfo.MaximumSamples;
                            if (samples < 1)
                            {
                                // A MaximumSamples below 1 falls back to 100000 per limit state.
                                // For example, 2 limit states give 200000.
                                samples = 100000;
                            }
                            return samples * limitStateCount;
                        default:
                            // Any other method gets a fixed estimate of 100.
                            return 100;
                    }
            }

            // Request types not listed above are estimated at one run.
            return 1;
        }

        /// <summary>
        /// Gets the simple system design point.
        /// </summary>
        /// <param name="limitStateFunctions">The limit state functions.</param>
        public static Realization GetSimpleSystemDesignPoint(List<Realization> limitStateFunctions)
        {
            // Only Identifier and Beta are set on the returned realization.
            Realization result = new Realization();
            result.Identifier = "System";

            double maxProb = 0;
            foreach (Realization realization in limitStateFunctions)
            {
                maxProb = Math.Max(maxProb, realization.ProbabilityFailure);
            }

            double prob;
            // When every failure probability is tiny, the sum of the failure probabilities is
            // used. Forming 1 minus a product of values close to 1 would lose most digits in
            // double precision. For example, 1e-8 and 2e-8 give 3e-8. An empty list also takes
            // this branch, with a probability of 0.
            if (maxProb < 1e-7)
            {
                prob = 0.0;
                foreach (Realization realization in limitStateFunctions)
                {
                    prob += realization.ProbabilityFailure;
                }
                result.Beta = Reliability.GetUFromQ(prob);
            }
            else
            {
                prob = 1;
                foreach (Realization realization in limitStateFunctions)
                {
                    prob *= realization.ProbabilityNonFailure;
                }
                // This branch works with the non-failure probability, so the sign is flipped to
                // keep Beta on the same side as the first branch.
                result.Beta = -Reliability.GetUFromQ(prob);
            }
            return result;
        }

        /// <summary>
        /// Validates all parameters
        /// </summary>
        public void Validate()
        {
            // All parameters are checked before throwing, so every failing parameter has a logged
            // message.
            int count = 0;
            foreach (Stochast stochast in Parameters)
            {
                string message = stochast.Validate();
                // A non-empty message counts as a failed parameter.
                if (!message.Equals(string.Empty))
                {
                    Messages.Add(new LogMessage(LogMessageType.Error, this, message));
                    Succeeded = false;

                    count++;
                }
            }
            if (count > 0)
            {
                throw new Exception("Validation of probabilistic project failed for " + count + " parameter(s).");
            }
        }

        /// <summary>
        /// Adds an evaluation.
        /// Used by Proxy clients to add proxy results.
        /// </summary>
        /// <param name="limitStateFunction">Which limit state should be used.</param>
        /// <param name="zValue">Limit state value.</param>
        /// <param name="x">Variables for which X was calculated.</param>
        /// <param name="solicitation">The solicitation (this used when using multiple LSF's)</param>
        /// <param name="remark">The remark.</param>
        public void AddEvaluation(string limitStateFunction, double zValue, double[] x, Solicitation solicitation, string remark)
        {
            ZEvaluation eval = new ZEvaluation(x, solicitation);
            eval.LimitStateFunction = limitStateFunction;
            eval.Z = zValue;
            eval.Remark = remark;
            evaluations.Add(eval);
        }

        /// <summary>
        /// No property of the project itself has a restricted choice list; derived projects add theirs.
        /// </summary>
        public virtual System.Collections.ICollection GetDomain(string property)
        {
            return null;
        }

        /// <summary>
        /// Initializes the scenario steps.
        /// </summary>
        public void InitializeSteps(IModel aModel)
        {
            // create scenarios
            scenarios.Clear();
            // This default scenario is kept only for request types other than RunEngine and
            // RunProxy. For those two, FillScenarios clears the list and rebuilds it.
            scenarios.Add(new ProbabilisticScenario());

            if (Request.RequestType == RequestType.RunEngine ||
                Request.RequestType == RequestType.RunProxy)
            {
                // The scenarios list itself is passed as the steps, so the model adds to the list
                // just built from ScenarioValues.
                FillScenarios(aModel, scenarios);
            }

            // set target objects
            foreach (ProbabilisticScenario step in scenarios)
            {
                foreach (ScenarioItem<double> item in step.ScenarioItems)
                {
                    // Items that already have a target keep it.
                    if (item.Target != null)
                    {
                        continue;
                    }
                    item.Target = LimitStateFunctions.FirstOrDefault(p => p.ResponseParameter == item.Name);
                    // For a name such as "LSF1.mean", the part after the last dot is dropped and
                    // "LSF1" is matched against the response parameters.
                    if (item.Target == null && item.Name != null && item.Name.IndexOf('.') >= 0)
                    {
                        // to support column names stored like LSFname.mean
                        item.Target = LimitStateFunctions.FirstOrDefault(p => p.ResponseParameter == item.Name.Substring(0, item.Name.LastIndexOf('.')));
                    }
                }
            }
        }

        /// <summary>
        /// Fills the scenarios.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="steps">The scenario steps.</param>
        public virtual void FillScenarios(IModel model, List<ProbabilisticScenario> steps)
        {
            scenarios.Clear();
            // This list is also the steps argument when called from InitializeSteps, so clearing
            // it here empties the list that the model fills below.
            scenarios.AddRange(ScenarioBuilder.GetScenarios(ScenarioValues));

            IScenarioProviderModel scenarioModel = model as IScenarioProviderModel;
            if (scenarioModel != null)
            {
                scenarioModel.FillScenarios(steps, LimitStateFunctions);
            }
        }

        /// <summary>
        /// Clears the output.
        /// </summary>
        public virtual void ClearOutput()
        {
        }

        /// <summary>
        /// Write output.
        /// </summary>
        public virtual void WriteOutput()
        {
        }

        /// <summary>
        /// Writes the scenarios.
        /// </summary>
        /// <param name="proxyModel">The proxy model.</param>
        public virtual void WriteScenarios(ProxyModel proxyModel)
        {
            // model tasks
            DataEventPublisher.BeforeChange(Tasks);
            // The clear and refill sit between BeforeChange and DataListModified, so listeners see
            // a single change to Tasks.
            Tasks.Clear();
            Tasks.AddRange(proxyModel.Tasks);
            DataEventPublisher.DataListModified(Tasks);
        }

        /// <summary>
        /// Writes the proxies.
        /// </summary>
        /// <param name="proxyModel">The proxy model.</param>
        public virtual void WriteProxies(ProxyModel proxyModel)
        {
            // model tasks
            DataEventPublisher.BeforeChange(Tasks);
            // The same bracketing as in WriteScenarios keeps listeners seeing one change.
            Tasks.Clear();
            Tasks.AddRange(proxyModel.Tasks);
            DataEventPublisher.DataListModified(Tasks);
        }

        /// <summary>
        /// Gets the limit state function for the provided index.
        /// </summary>
        /// <param name="solicitationIndex">Index of the solicitation.</param>
        public LimitStateFunction GetLimitStateFunction(int solicitationIndex)
        {
            // An index past the end falls back to the first limit state. When there are none, the
            // result is null.
            if (solicitationIndex < LimitStateFunctions.Count)
            {
                return LimitStateFunctions[solicitationIndex];
            }
            return LimitStateFunctions.Count > 0 ? LimitStateFunctions[0] : null;
        }

        /// <summary>
        /// Gets a number of x values based on the using the random number generator.
        /// </summary>
        /// <param name="count">The count.</param>
        public List<double[]> GetRandomRealizations(int count)
        {
            List<double[]> realizations = new List<double[]>();

            ModelRunner modelRunner = new ModelRunner(ProbabilisticInfo.Seed, Parameters, null, null);

            // When the runner is not valid, an empty list is returned instead of an exception.
            if (modelRunner.Valid)
            {
                for (int i = 0; i < count; i++)
                {
                    double[] u = new double[VaryingParameters.Count];
                    for (int j = 0; j < VaryingParameters.Count; j++)
                    {
                        // Each random value is turned into a standard normal value for the varying
                        // parameter at that position before the mapping to x.
                        u[j] = Reliability.GetUFromQ(modelRunner.GetRandomValue(j));
                    }

                    double[] x = modelRunner.GetXFromU(false, u);

                    realizations.Add(x);
                }
            }
            return realizations;
        }

        /// <summary>
        /// Gets the limit state functions to use in the probabilistic algorithm.
        /// </summary>
        public List<LimitStateFunction> GetEffectiveLimitStateFunctions()
        {
            List<LimitStateFunction> effectiveLimitStateFunctions = new List<LimitStateFunction>();
            if (ProbabilisticInfo.DesignPointCombineMethod == DesignPointCombineMethod.SeparateDesignPoints)
            {
                effectiveLimitStateFunctions.AddRange(LimitStateFunctions);
            }
            else
            {
                // Here the result always holds exactly one combined function wrapping all limit
                // states, even when there are none.
                effectiveLimitStateFunctions.Add(new CombinedLimitStateFunction(
                    ProbabilisticInfo.LimitStateCombineMethod,
                    LimitStateFunctions.ToArray()));
            }

            return effectiveLimitStateFunctions;
        }

        #endregion

        #region Events

        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            // Any ZEvaluation selected anywhere becomes the selected evaluation of this project.
            if (sender is ZEvaluation)
            {
                SelectedEvaluation = (ZEvaluation)sender;
                DataEventPublisher.AfterChange(this, nameof(SelectedEvaluation));
            }
            else if (sender is BandWidth)
            {
                selectedBandWidth = (BandWidth)sender;
                DataEventPublisher.AfterChange(this, nameof(SelectedBandWidth));
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (sender is Stochast)
            {
                // The varying list is only marked dirty, because a change to one stochast can
                // alter which parameters are parents. The other list is updated for just this
                // stochast.
                varyingParametersDirty = true;
                validationCorrelationDirty = true;
                UpdateVaryingAndFullyCorrelatedParameters((Stochast)sender);
            }
            else if (sender is StochastCorrelation)
            {
                varyingParametersDirty = true;
                validationCorrelationDirty = true;
            }
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // The check compares by reference, so only this project's own parameters list resets
            // the caches.
            if (sender == parameters)
            {
                varyingParametersDirty = true;
                varyingAndFullyCorrelatedParametersDirty = true;
                validationCorrelationDirty = true;
            }
        }

        private void AddEvaluation(ZEvaluation evaluation)
        {
            evaluation.Project = this;
        }

        private void AddTask(ModelTask task)
        {
            task.Project = this;
        }

        #endregion

        #region Updating Slow Properties

        private void UpdateVaryingParameters()
        {
            varyingParents.Clear();
            varyingParameters.Clear();
            for (int i = 0; i < Parameters.Count; i++)
            {
                Stochast current = Parameters[i];
                bool isVarying = current.IsVarying();

                if (isVarying)
                {
                    // A varying parameter becomes dependent when its stored correlation to an
                    // earlier parameter is exactly -1 or 1 and that earlier parameter is already
                    // in the varying list. The first match wins. For example, with A and then B
                    // where B.Correlation is {1}, the list is [A] and B's parent is A.
                    for (int j = 0; j < i; j++)
                    {
                        if (current.Correlation.Length > j)
                        {
                            // The test uses exact equality, so a correlation of 0.9999 leaves the
                            // parameter independent.
                            if (current.Correlation[j] == -1 || current.Correlation[j] == 1)
                            {
                                if (varyingParameters.Contains(Parameters[j]))
                                {
                                    varyingParents[current] = Parameters[j];
                                    // The stored value is exactly -1 or 1 here, so the conversion
                                    // gives the sign used in UpdateDependendParameters.
                                    varyingCorrelationValue[current] = Convert.ToInt32(current.Correlation[j]);
                                    isVarying = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (isVarying)
                {
                    varyingParameters.Add(current);
                }
            }
            // The list-modified event is raised with the varying list as sender. The handler below
            // reacts only to the parameters list, so it does not mark this list dirty again.
            DataEventPublisher.DataListModified(varyingParameters);
            // The settings are refreshed with the new varying list on every rebuild.
            ProbabilisticInfo.UpdateVaryingSettings(varyingParameters);
        }

        private void UpdateVaryingAndFullyCorrelatedParameters()
        {
            varyingAndFullyCorrelatedParameters.Clear();
            // Unlike VaryingParameters, this list keeps every varying parameter, including the
            // ones fully correlated to a parent.
            foreach (var current in Parameters.Where(current => current.IsVarying()))
            {
                varyingAndFullyCorrelatedParameters.Add(current);
            }

            DataEventPublisher.DataListModified(varyingAndFullyCorrelatedParameters);
        }

        private void UpdateVaryingAndFullyCorrelatedParameters(Stochast stochast)
        {
            if (stochast.IsVarying() && parameters.Contains(stochast) && !varyingAndFullyCorrelatedParameters.Contains(stochast))
            {
                varyingAndFullyCorrelatedParameters.Add(stochast);
                DataEventPublisher.DataListModified(varyingAndFullyCorrelatedParameters);
            }
            else if (!stochast.IsVarying() && varyingAndFullyCorrelatedParameters.Contains(stochast))
            {
                varyingAndFullyCorrelatedParameters.Remove(stochast);
                DataEventPublisher.DataListModified(varyingAndFullyCorrelatedParameters);
            }

        }

        private double GetCorrelation(Stochast parameter1, Stochast parameter2)
        {
            if (parameter1 == parameter2)
            {
                return 1;
            }

            int index1 = Parameters.IndexOf(parameter1);
            int index2 = Parameters.IndexOf(parameter2);

            // Correlations are stored as a lower triangle on the later parameter, so the row of
            // whichever comes later in Parameters is read. For indices 0 and 2, the value is
            // Parameters[2].Correlation[0]. A missing entry counts as 0.
            if (index1 < index2)
            {
                if (parameter2.Correlation.Length > index1)
                {
                    return parameter2.Correlation[index1];
                }
            }
            else
            {
                if (parameter1.Correlation.Length > index2)
                {
                    return parameter1.Correlation[index2];
                }
            }

            return 0;
        }

        #endregion
    }
}
