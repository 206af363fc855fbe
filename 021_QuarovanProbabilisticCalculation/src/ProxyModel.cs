namespace Quarovan.Probabilistic.Calculation
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;
    using Quarovan.Mathematics;
    using Quarovan.Probabilistic;
    using Quarovan.Standard;
    using Quarovan.Standard.Attributes;
    using Quarovan.Standard.Data;
    using Quarovan.Standard.Extensions;
    using Quarovan.Standard.Logging;

    #endregion

    /// <summary>
    /// <see cref="ProxyModel"/> defines a proxy for a <see cref="IModel"/> to reduce the
    /// computational effort.
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.ProxyModel")]
    [XmlObjectType(XmlName = "ProxyModel")]
    public class ProxyModel : IProxyModel, IProbabilisticModel, IModel, IScenarioProviderModel, IModelInfo, IProgressibleModel
    {
        public ProxyModel()
        {
            // Every task added to Tasks passes through AddTask, so each task carries this proxy's
            // project, including tasks added during the ComputeLSF refit.
            this.tasks.AddMethod = AddTask;
        }

        private IModel model;
        private bool alwaysAllowApproximation;

        /// <summary>
        /// A lookup table that stores the method arguments by their key.
        /// </summary>
        private Dictionary<string, Argument> argumentTable = new Dictionary<string, Argument>();

        private double[,] correlation = new double[0, 0];

        private ProxyCoefficients coefficients;

        /// <summary>
        /// Link to project
        /// </summary>
        private ProbabilisticProject project;

        /// <summary>
        /// Look up table that stores the index of a limit state function in the list
        /// of limit state functions.
        /// </summary>
        private Dictionary<LimitStateFunction, int> limitStateIndex = new Dictionary<LimitStateFunction, int>();

        IList<ProxyResponseParameter> responseParameters = new List<ProxyResponseParameter>();

        /// <summary>
        /// A collection off all the realized tasks of the <see cref="ProxyModel"/>.
        /// </summary>
        private DelegatedList<ModelTask> tasks = new DelegatedList<ModelTask>();

        /// <summary>
        /// One threshold per limit state function. A single entry serves as the default for all of
        /// them once Connect widens the array.
        /// </summary>
        private double[] threshold = new double[1];

        /// <summary>
        /// After a forced model run, the limit state's threshold becomes |lsf| times this factor.
        /// Example: lsf 0.3 with 2/3 gives 0.2, so the threshold shrinks toward the limit.
        /// </summary>
        private double thresholdRelaxationFactor = 2 / 3D;

        /// <summary>
        /// Weight for fitting
        /// </summary>
        private WeightType weightType;

        /// <summary>
        /// Returns true if proxy is built
        /// </summary>
        public bool IsProxyBuilt
        {
            get
            {
                return (this.Coefficients != null);
            }
        }

        /// <summary>
        /// Gets whether the xml model only needs the varying parameters of the <see cref="Argument"/> that is specified.
        /// This defaults to true.
        /// </summary>
        public bool OnlyVaryingParameters
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the tasks (scenarios) that are performed
        /// </summary>
        public IList<ModelTask> Tasks
        {
            get
            {
                return this.tasks;
            }
        }

        [XmlIgnore]
        public double[] Threshold
        {
            get { return this.threshold; }
            set { this.threshold = value; }
        }

        /// <summary>
        /// Gets or sets the coefficients
        /// </summary>
        public ProxyCoefficients Coefficients
        {
            get { return this.coefficients; }
            set { coefficients = value; }
        }

        /// <summary>
        /// Gets or sets the threshold relaxation factor
        /// </summary>
        public double ThresholdRelaxationFactor
        {
            get
            {
                return this.thresholdRelaxationFactor;
            }

            set
            {
                this.thresholdRelaxationFactor = value;
            }
        }

        /// <summary>
        /// Gets or sets the weight type
        /// </summary>
        /// <value>
        /// The weight type.
        /// </value>
        public WeightType WeightType
        {
            get
            {
                return this.weightType;
            }

            set
            {
                this.weightType = value;
            }
        }

        public IList<ProxyResponseParameter> ResponseParameters
        {
            get
            {
                return responseParameters;
            }
        }

        #region IModel Members

        /// <summary>
        /// Gets or sets "Always allow approximation". If true the response on the limit state
        /// is never calculated by the model.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public bool AlwaysAllowApproximation
        {
            get
            {
                return this.alwaysAllowApproximation;
            }

            set
            {
                this.alwaysAllowApproximation = value;
            }
        }

        /// <summary>
        /// Gets the name <see cref="IModel"/>.
        /// </summary>
        public virtual string Name
        {
            get { return "ProxyModel"; }
        }

        /// <summary>
        /// Gets or sets the <see cref="IModel"/> to proxy.
        /// </summary>
        public IModel Model
        {
            get
            {
                return this.model;
            }
            set
            {
                // The reference check stops the propagation loop from running when the same model
                // is assigned again.
                if (!ReferenceEquals(this.model, value))
                {
                    this.model = value;

                    // handle compare models
                    ProxyModel[] compareProxyModels = GetCompareProxyModels();
                    foreach (ProxyModel compareProxyModel in compareProxyModels)
                    {
                        // Compare proxies always follow this proxy's model, so every proxy in the
                        // comparison fits the same underlying model.
                        compareProxyModel.Model = this.model;
                    }
                }
            }
        }

        /// <summary>
        /// Connects the associated limit state functions and gives them indices
        /// that are the same as the index of the output. For example, output
        /// value at index 0 corresponds to limit state function at index 0.
        /// </summary>
        /// <param name="project">The project.</param>
        public void Connect(ProbabilisticProject project)
        {
            // Pads the threshold array to one entry per limit state by repeating the last value.
            // Example: {0.5} with three functions becomes {0.5, 0.5, 0.5}. This requires at least
            // one entry.
            if (this.Threshold.Length < project.LimitStateFunctions.Count)
            {
                double[] newThreshold = new double[project.LimitStateFunctions.Count];
                for (int j = 0; j < this.Threshold.Length; j++)
                {
                    newThreshold[j] = this.Threshold[j];
                }

                for (int j = this.Threshold.Length; j < newThreshold.Length; j++)
                {
                    newThreshold[j] = this.Threshold[this.Threshold.Length - 1];
                }

                this.threshold = newThreshold;
            }

            // Apply threshold to limit state functions
            for (int i = 0; i < project.LimitStateFunctions.Count; i++)
            {
                // A nonzero threshold already set on a limit state function is kept. Only zero is
                // treated as unset.
                if (project.LimitStateFunctions[i].Threshold == 0)
                {
                    project.LimitStateFunctions[i].Threshold = this.threshold[i];
                }

                // The index is the position of the limit state function in the project. ComputeLSF
                // uses it to decide whether a limit state belongs to this proxy.
                this.limitStateIndex[project.LimitStateFunctions[i]] = i;
            }

            // Coefficients must already exist here, either read in Initialize or created by
            // BuildProxy.
            Coefficients.Connect(project);
        }


        /// <summary>
        /// Gets the number of tasks
        /// </summary>
        /// <returns>
        /// The number of tasks
        /// </returns>
        public virtual int GetNumberOfTasks()
        {
            return this.Tasks.Count;
        }

        /// <summary>
        /// Gets the required coefficients of the proxymodel
        /// </summary>
        /// <param name="stochasts">The stochastic row values.</param>
        /// <param name="solicitationIndex">Index of the solicitation</param>
        /// <param name="headers">The headers.</param>
        /// <returns>The required coefficients</returns>
        public virtual double[] GetCoefficients(Stochast[] stochasts, int solicitationIndex, ref string[] headers)
        {
            headers = new string[0];
            return new double[0];
        }

        /// <summary>
        /// Gets the proxy models to compare with.
        /// </summary>
        /// <returns>
        /// The compare proxy models.
        /// </returns>
        public virtual ProxyModel[] GetCompareProxyModels()
        {
            return new ProxyModel[0];
        }

        /// <summary>
        /// Determine if approximation with a proxy model is allowed. Only approximate when
        /// absolute of limit state value is larger than absolute of response threshold value.
        /// </summary>
        /// <param name="limitStateValue">The limit state value.</param>
        /// <param name="resonseThresholdValue">The respons threshold value.</param>
        /// <returns>True if the approximation is allowed, false otherwise.</returns>
        public bool IsApproximationAllowed(double limitStateValue, double resonseThresholdValue)
        {
            if (this.alwaysAllowApproximation)
            {
                return true;
            }

            // Approximation is allowed when the value is at least the threshold away from the
            // limit, or when the coefficients report MaximumReached. In that second case no
            // further model runs are triggered.
            return Math.Abs(limitStateValue) >= resonseThresholdValue || this.Coefficients.MaximumReached;
        }

        /// <summary>
        /// Sets the probabilistic project.
        /// </summary>
        /// <param name="probabilisticProject">The probabilistic project.</param>
        public void SetProbabilisticProject(ProbabilisticProject probabilisticProject)
        {
            this.project = probabilisticProject;
        }

        /// <summary>
        /// Gets the response parameter by the given name
        /// </summary>
        /// <param name="responseParameterName">Name of the response parameter.</param>
        /// <returns></returns>
        public ProxyResponseParameter GetResponseParameter(string responseParameterName)
        {
            foreach (var proxyResponseParameter in this.ResponseParameters)
            {
                // Names are matched case-insensitively. An unknown name creates and stores a new
                // entry, so repeated lookups never produce duplicates.
                if (responseParameterName.ToLower().Equals(proxyResponseParameter.Name.ToLower()))
                {
                    return proxyResponseParameter;
                }
            }

            // create a new proxy response parameter

            ProxyResponseParameter prp = new ProxyResponseParameter() { Name = responseParameterName };
            this.responseParameters.Add(prp);
            return prp;
        }

        /// <summary>
        /// Gets the model info
        /// </summary>
        /// <returns></returns>
        public virtual ModelInfo GetModelInfo()
        {
            return new ModelInfo();
        }

        /// <summary>
        /// Registers the progress.
        /// </summary>
        /// <param name="progressDelegate">The progress delegate.</param>
        public void RegisterProgress(ProgressDelegate progressDelegate)
        {
            // The self-reference check keeps progress registration from recursing when the proxy
            // wraps itself.
            if (this.model is IProgressibleModel && !ReferenceEquals(this.model, this))
            {
                ((IProgressibleModel)this.model).RegisterProgress(progressDelegate);
            }

            ProxyModel[] compareModels = GetCompareProxyModels();
            foreach (ProxyModel compareModel in compareModels)
            {
                compareModel.RegisterProgress(progressDelegate);
            }
        }

        /// <summary>
        /// Initializes the <see cref="IModel"/>
        /// </summary>
        /// <param name="arguments">The <see cref="Argument"/>s used to initialize the <see cref="IModel"/></param>
        public virtual void Initialize(Argument[] arguments, ProbabilisticProject probProject)
        {
            string modelName = this.Name;
            List<double[]> scenarios = null;
            List<double[]> responses = null;
            string[] scenariosHeaders = null;
            string[] responseHeaders = null;

            // The project's relaxation factor always replaces the default of 2/3.
            this.thresholdRelaxationFactor = probProject.ProbabilisticInfo.ThresholdRelaxationFactor;

            foreach (Argument argument in arguments)
            {
                // Argument keys include the model name, so a subclass that overrides Name reads
                // its own Scenario, Coefficients and Response entries.
                if (argument.Key.Equals("Scenario-" + modelName))
                {
                    // The scenario and response arrays are transposed with Mirror so that each
                    // list item is one task. The headers come from rows for scenarios and from
                    // columns for responses.
                    scenarios = Support.Mirror(Support.StringToArray(argument.Value));
                    scenariosHeaders = Support.StringToRows(argument.Value);
                }
                else if (argument.Key.Equals("Coefficients-" + modelName))
                {
                    Coefficients = new ProxyCoefficients(Support.StringToArray(argument.Value).ToArray());
                }
                else if (argument.Key.Equals("Response-" + modelName))
                {
                    responses = Support.Mirror(Support.StringToArray(argument.Value));
                    responseHeaders = Support.StringToColumns(argument.Value);
                }
                else if (argument.Key.Equals("Weight"))
                {
                    switch (argument.Value.ToLower())
                    {
                        case "equal":
                            this.WeightType = WeightType.Equal;
                            break;
                        case "log":
                            this.WeightType = WeightType.Log;
                            break;
                        case "linear":
                            this.WeightType = WeightType.Linear;
                            break;
                        case "quadratic":
                            this.WeightType = WeightType.Quadratic;
                            break;
                        default:
                            this.WeightType = WeightType.Equal;
                            break;
                    }
                }
                else if (argument.Key.Equals("Threshold"))
                {
                    if (Support.IsValidArray(argument.Value))
                    {
                        var th = Support.StringToArray(argument.Value);
                        // Only the first row of the threshold array is used.
                        this.threshold = th[0];
                    }
                    else
                    {
                        LogManager.Add(new LogMessage(LogMessageType.Warning, null, "Skipped invalid string in xml: " + argument.Value));
                    }                   
                }

                // Every argument is stored under its key, whether or not it was recognised. A
                // repeated key keeps the last value.
                this.argumentTable[argument.Key] = argument;
            }

            // set scenarios from the arguments
            if (scenarios != null)
            {
                for (int i = 0; i < scenarios.Count; i++)
                {
                    var modelTask = new ModelTask(scenariosHeaders[i], this.model, scenarios[i], null);
                    // Responses are paired with scenarios by index. Scenarios read without
                    // responses become tasks that have no result yet.
                    if (responseHeaders != null && responses != null)
                    {
                        modelTask.Result = new Solicitation(responseHeaders, responses[i]);
                    }
                    this.Tasks.Add(modelTask);
                }
            }

            if (this.Coefficients != null)
            {
                // PrepareUpdates may receive null when no response argument was supplied.
                this.Coefficients.PrepareUpdates(responses);
            }

            // also do this for all compare proxy models
            ProxyModel[] compareModels = GetCompareProxyModels();
            foreach (ProxyModel compareModel in compareModels)
            {
                // Compare proxies get the same arguments, but each reads only the keys that carry
                // its own Name.
                compareModel.Initialize(arguments, probProject);
            }
        }

        /// <summary>
        /// Finish calculations
        /// </summary>
        public virtual void Finish()
        {
            if (this.Model is IProbabilisticModel)
            {
                ((IProbabilisticModel)this.Model).Finish();
            }
        }

        /// <summary>
        /// Sets the correlation matrix.
        /// </summary>
        /// <param name="correlation">The correlation matrix.</param>
        public void SetCorrelation(double[,] correlation)
        {
            this.Correlation = correlation;
        }

        /// <summary>
        /// Builds the tasks (scenarios) for the given stochasts.
        /// </summary>
        /// <param name="stochasts">The stochasts.</param>
        public virtual void BuildScenario(Stochast[] stochasts)
        {
            this.Tasks.Clear();
            this.Tasks.AddRange(GetScenarios(this.model, stochasts));
        }

        /// <summary>
        /// Runs the tasks and fits the proxy coefficients.
        /// </summary>
        /// <param name="stochasts">The stochasts.</param>
        public void BuildProxy(Stochast[] stochasts)
        {
            TaskRunner taskRunner = new TaskRunner(this.project);
            taskRunner.ComputeSolicitations(this.Tasks.ToArray());

            // All tasks must succeed before fitting, because a null or failed result would break
            // the result vectors built for the regression.
            int failedCount = this.Tasks.Count(modelTask => modelTask.Result == null || !modelTask.Result.Success);
            if (failedCount > 0)
            {
                throw new Exception(failedCount + " task(s) failed.");
            }

            // The number of responses is taken from the first task. One column of coefficients is
            // fitted per response index.
            this.Coefficients = new ProxyCoefficients(this.Tasks[0].Result.Values.Length);
            for (int i = 0; i < this.Tasks[0].Result.Values.Length; i++)
            {
                this.Coefficients.SetCoefficient(stochasts, i, this);
            }

            foreach (ModelTask task in this.Tasks)
            {
                // The proxy is compared with every training run only after all columns are fitted.
                AddProxyEvaluation(task);
            }
        }

        /// <summary>
        /// Computes the solicitation with the proxy.
        /// </summary>
        /// <param name="x">The variables.</param>
        /// <returns>The approximated solicitation.</returns>
        public virtual Solicitation ComputeSolicitation(double[] x)
        {
            // Headers come from the first task, and one value is produced per coefficient column.
            // Tasks must therefore be non-empty and already have results.
            Solicitation solicitation = new Solicitation(this.Tasks[0].Result.Headers, new double[this.Coefficients.Length]);
            try
            {
                for (int i = 0; i < this.Coefficients.Length; i++)
                {
                    double response = GetResponse(x, this.Coefficients.GetColumn(i));
                    solicitation.Values[i] = response;
                }
            }
            catch (Exception e)
            {
                string message = "Error in ProxyModel:ComputeSolicitation:" + e.Message;
                LogManager.Add(new LogMessage(LogMessageType.Error, this, message));
                // The failure is logged here and rethrown as a plain Exception that keeps only the
                // message text.
                throw new Exception(message);
            }

            return solicitation;
        }

        /// <summary>
        /// Computes the limit state value. When the approximation is not allowed, the model is run
        /// and the proxy is updated.
        /// </summary>
        /// <param name="responseLimitStateFunction">The limit state function.</param>
        /// <param name="solicitation">The solicitation.</param>
        /// <param name="x">The variables.</param>
        /// <returns>The limit state value.</returns>
        public virtual double ComputeLSF(LimitStateFunction responseLimitStateFunction, Solicitation solicitation, double[] x)
        {
            // The first limit state value is computed from the approximated solicitation, without
            // x.
            double lsf = this.model.ComputeLSF(responseLimitStateFunction, solicitation, null);
            int index = this.limitStateIndex.ContainsKey(responseLimitStateFunction) ? this.limitStateIndex[responseLimitStateFunction] : -1;

            // A real model run happens only when x is given, the limit state belongs to this
            // proxy, and the approximated value is too close to the limit.
            if (x != null && index >= 0 && !IsApproximationAllowed(lsf, responseLimitStateFunction.Threshold))
            {
                // The logged threshold is the proxy's configured value, but the test used the
                // threshold on the limit state function.
                LogManager.Add(new LogMessage(LogMessageType.Info, this, "Limit state value " + lsf + " is smaller than threshold " + this.Threshold[index] + ", therefore new model run"));
                // The threshold is tightened before the rerun, so the next approximation at a
                // similar distance from the limit is accepted.
                responseLimitStateFunction.Threshold = Math.Abs(lsf * this.ThresholdRelaxationFactor);

                // Dependent parameters are derived from x before the real model runs. The task,
                // however, stores the raw x, which is the same space the fit uses.
                double[] parameters = this.project.UpdateDependendParameters(x);
                solicitation = this.model.ComputeSolicitation(parameters);
                this.project.AddEvaluation(responseLimitStateFunction.ToString(), lsf, parameters, solicitation, "Threshold exceeded");

                ModelTask task = new ModelTask("Task " + (this.Tasks.Count + 1), this.model, x, null);
                task.Result = solicitation;
                this.Tasks.Add(task);
                // The new task must be in Tasks before Update, so the refit includes this run.
                this.Coefficients.Update(this);

                lsf = this.model.ComputeLSF(responseLimitStateFunction, solicitation, x);
                // The comparison uses the coefficients refitted a moment ago, which include this
                // very point.
                AddProxyEvaluation(task);
            }

            return lsf;
        }

        public int GetMaxParallelThreads()
        {
            return this.model.GetMaxParallelThreads();
        }

        public string[] GetInputParameters()
        {
            return this.Model.GetInputParameters();
        }

        public string[] GetResponseParameters()
        {
            return this.Model.GetResponseParameters();
        }

        public void FillScenarios(List<ProbabilisticScenario> scenarios, List<LimitStateFunction> limitStateFunctions)
        {
            if (this.model is IScenarioProviderModel)
            {
                ((IScenarioProviderModel)this.model).FillScenarios(scenarios, limitStateFunctions);
            }
        }

        #endregion IModel Members

        [XmlIgnore]
        protected double[,] Correlation
        {
            get
            {
                return this.correlation;
            }

            set
            {
                this.correlation = value;
            }
        }

        /// <summary>
        /// Gets the name of the response (of the limit state function).
        /// </summary>
        /// <param name="solicitationIndex">Index of the limit state function.</param>
        /// <returns></returns>
        protected string GetResponseName(int solicitationIndex)
        {
            // Falls back to a 1-based description when there are no tasks or the index is past the
            // first task's headers.
            if (Tasks.Count > 0 && Tasks[0].Result.Headers.Length > solicitationIndex)
            {
                return Tasks[0].Result.Headers[solicitationIndex];
            }
            return "response index " + (solicitationIndex + 1);
        }

        /// <summary>
        /// Gets the weight vector.
        /// </summary>
        /// <param name="solicitationIndex">Index of the limit state function.</param>
        protected virtual double[] GetWeightVector(int solicitationIndex)
        {
            LimitStateFunction responseLimitStateFunction = project.GetLimitStateFunction(solicitationIndex);
            // -log10(2) ≈ -0.301, so the Log weight is |lsf|^-0.301. Example: lsf 10 gives about
            // 0.5.
            double lsfLimit = -Math.Log10(2);
            double[] weights = new double[Tasks.Count];

            for (int i = 0; i < Tasks.Count; i++)
            {
                // The limit state is evaluated only for non-equal weights. Weighting by the
                // inverse distance favours samples near the limit. An lsf of exactly 0 gives an
                // infinite Linear or Quadratic weight.
                double lsf = responseLimitStateFunction != null && this.weightType != WeightType.Equal ? model.ComputeLSF(responseLimitStateFunction, Tasks[i].Result, null) : 1;
                switch (weightType)
                {
                    case WeightType.Equal:
                        weights[i] = 1;
                        break;
                    case WeightType.Log:
                        weights[i] = Math.Pow(Math.Abs(lsf), lsfLimit);
                        break;
                    case WeightType.Linear:
                        weights[i] = 1 / Math.Abs(lsf);
                        break;
                    case WeightType.Quadratic:
                        weights[i] = 1 / (lsf * lsf);
                        break;
                }
            }

            return weights;
        }

        /// <summary>
        /// Gets the result vector.
        /// </summary>
        /// <param name="solicitationIndex">Index of the limit state function.</param>
        protected virtual double[] GetResultVector(int solicitationIndex)
        {
            double[] responses = new double[Tasks.Count];
            int responseCount = Tasks[0].Result.Values.Count();
            // The first task sets the reference layout. A task with the same number of values is
            // read by position, and any other task is matched by header name.
            string responseName = Tasks[0].Result.Headers[solicitationIndex];
            for (int i = 0; i < Tasks.Count; i++)
            {
                var r = Tasks[i].Result;
                int d = r.Values.Count();

                if (d == responseCount)
                {
                    responses[i] = r.Values[solicitationIndex];
                }
                else
                {
                    // If no header matches, the response stays 0 and still enters the fit.
                    for (int j = 0; j < d; j++)
                    {
                        if (r.Headers[j].Equals(responseName))
                        {
                            responses[i] = r.Values[j];
                            break;
                        }
                    }
                }
            }

            return responses;
        }

        /// <summary>
        /// Gets the scenario matrix.
        /// </summary>
        /// <param name="xCount">Number of stochasts.</param>
        protected virtual double[,] GetScenarioMatrix(int xCount)
        {
            double[,] scenarios = new double[xCount, Tasks.Count];
            for (int i = 0; i < xCount; i++)
            {
                for (int j = 0; j < Tasks.Count; j++)
                {
                    // Rows are stochasts and columns are tasks. Each task's X must have at least
                    // xCount entries.
                    scenarios[i, j] = Tasks[j].X[i];
                }
            }
            return scenarios;
        }

        /// <summary>
        /// Gets the tasks to be executed in the model
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="stochasts">The probabilistic variables.</param>
        /// <returns>The <see cref="ModelTask"/></returns>
        protected virtual ModelTask[] GetScenarios(IModel model, Stochast[] stochasts)
        {
            return new ModelTask[0];
        }

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <param name="x">The variables</param>
        /// <param name="coefficients">The coefficients</param>
        /// <returns>
        /// The response of the proxy
        /// </returns>
        protected virtual double GetResponse(double[] x, double[] coefficients)
        {
            return 0;
        }

        protected string GetHeader(QualitativeValue qualitativeValue, Stochast stochast)
        {
            switch (qualitativeValue)
            {
                case QualitativeValue.Low:
                    // Definitions are fractions, and the headers show them as percentages.
                    // Example: 0.05 becomes "5". Medium is always "50".
                    return (stochast.LowDefinition * 100).ToString("G5");
                case QualitativeValue.High:
                    return (stochast.HighDefinition * 100).ToString("G5");
                case QualitativeValue.Medium:
                default:
                    return "50";
            }
        }

        private void AddTask(ModelTask task)
        {
            task.Project = this.project;
        }

        private void AddProxyEvaluation(ModelTask task)
        {
            // Approximation is forced on only for this comparison and always switched off
            // afterwards. That also resets a value that was true before the call.
            this.AlwaysAllowApproximation = true;
            Solicitation fittedSolicitation= ComputeSolicitation(task.X);
            this.AlwaysAllowApproximation = false;

            for (int i = 0; i <  task.Result.Headers.Length; i++)
            {
                int k = Array.IndexOf(fittedSolicitation.Headers, task.Result.Headers[i]);
                if (k < 0 || k >= fittedSolicitation.Values.Length)
                {
                    continue;
                }

                IList<ProxyEvaluation> mra = this.GetResponseParameter(task.Result.Headers[i]).ProxyEvaluations;
                // Each evaluation pairs the model value with the proxy value under the same
                // response header, matched by header name in the fitted solicitation.
                mra.Add(new ProxyEvaluation(task.Result.Values[i], fittedSolicitation.Values[k]));
            }

        }
    }
}
