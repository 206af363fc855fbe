using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Logging;
using Math = System.Math;

namespace Quarovan.Probabilistic.Calculation.Proxies
{
    /// <summary>
    /// Class representing one proxy model for using the various proxy methods
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.ProxyModel")]
    [XmlObjectType("ProxyModel")]
    public class ProxyModel : IProxyModel, IProbabilisticModel, IModel, IProgressibleModel, IScenarioProviderModel, IModelInfo
    {
        /// <summary>
        /// The underlying calculation method
        /// </summary>
        private IModel model;
        /// <summary>
        /// The probabilistic project for the proxy model
        /// </summary>
        private ProbabilisticProject project;

        /// <summary>
        /// A hash list of arguments by their key
        /// </summary>
        private readonly Dictionary<string, Argument> argumentTable = new Dictionary<string, Argument>();

        /// <summary>
        /// The LSF -> index hash table
        /// </summary>
        private readonly Dictionary<LimitStateFunction, int> limitStateIndex = new Dictionary<LimitStateFunction, int>();

        /// <summary>
        /// The tasks
        /// </summary>
        private readonly DelegatedList<ModelTask> tasks = new DelegatedList<ModelTask>();

        /// <summary>
        /// Gets a value indicating whether this instance is proxy built.
        /// </summary>
        /// <value><c>true</c> if this instance is proxy built; otherwise, <c>false</c>.</value>
        public bool IsProxyBuilt => (Coefficients != null);
        /// <summary>
        /// Gets a value indicating whether to include correlations.
        /// </summary>
        /// <value><c>true</c> if include correlations; otherwise, <c>false</c>.</value>
        public bool OnlyVaryingParameters => (true);

        /// <summary>
        /// Gets the tasks.
        /// </summary>
        /// <value>The tasks.</value>
        public IList<ModelTask> Tasks => (tasks);

        /// <summary>
        /// The threshold values used for a limit state function
        /// </summary>
        [XmlIgnore]
        public double[] Threshold { get; set; } = new double[1];

        /// <summary>
        /// The factor by which the current limit state value is multiplied to recompute the LSF threshold
        /// </summary>
        public double ThresholdRelaxationFactor { get; set; } = (2.0 / 3.0);

        /// <summary>
        /// Gets the coefficients.
        /// </summary>
        /// <value>The coefficients.</value>
        public ProxyCoefficients Coefficients { get; set; }
        
        /// <summary>
        /// Gets or sets the type of the weight.
        /// </summary>
        /// <value>The type of the weight.</value>
        public WeightType WeightType { get; set; }

        /// <summary>
        /// Gets or sets the response parameters.
        /// </summary>
        /// <value>The response parameters.</value>
        public IList<ProxyResponseParameter> ResponseParameters { get; } = new List<ProxyResponseParameter>();
        
        /// <summary>
        /// Gets or sets a value indicating whether the threshold is always met or not.
        /// </summary>
        /// <value><c>true</c> if always allow approximation; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        [Browsable(false)]
        public bool AlwaysAllowApproximation { get; set; }

        /// <summary>
        /// The correlation matrix of the parameters
        /// </summary>
        [XmlIgnore]
        protected double[,] Correlation { get; set; } = new double[0, 0];

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        public virtual string Name => "ProxyModel";

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Quarovan.Probabilistic.Calculation.Proxies.ProxyModel"/> class.
        /// </summary>
        public ProxyModel()
        {
            // Every task added through Tasks passes through AddTask, which attaches the current
            // project to it.
            tasks.AddMethod = AddTask;
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public IModel Model
        {
            get => model;
            set
            {
                // also set in the compare poina proxy models
                if (model != value)
                {
                    // The equality check stops the model from being pushed to the compare proxy
                    // models again when the same instance is assigned.
                    model = value;
                    foreach (var proxyModel in GetCompareProxyModels())
                    {
                        proxyModel.Model = model;
                    }
                }
            }
        }

        /// <summary>
        /// Connect the specified project.
        /// </summary>
        /// <param name="project">Project.</param>
        public void Connect(ProbabilisticProject project)
        {
            // correct the size of the threshold vector
            if (Threshold.Length < project.LimitStateFunctions.Count)
            {
                // The threshold vector is grown to one entry per limit state function. The extra
                // slots copy the last configured value, e.g. {0.5} with three functions becomes
                // {0.5, 0.5, 0.5}.
                var thresholdArray = new double[project.LimitStateFunctions.Count];
                for (var i = 0; i < Threshold.Length; i++)
                {
                    thresholdArray[i] = Threshold[i];
                }
                for (var i = Threshold.Length; i < thresholdArray.Length; i++)
                {
                    thresholdArray[i] = Threshold[Threshold.Length - 1];
                }

                Threshold = thresholdArray;
            }

            // dictionary to connect quick
            for (var index = 0; index < project.LimitStateFunctions.Count; index++)
            {
                // Only functions whose threshold is still exactly 0 take the proxy's value. A
                // nonzero threshold set elsewhere is kept.
                if (project.LimitStateFunctions[index].Threshold == 0.0)
                {
                    project.LimitStateFunctions[index].Threshold = Threshold[index];
                }
                
                // ComputeLSF looks up this index. A function that is not registered here never
                // triggers a real model run.
                limitStateIndex[project.LimitStateFunctions[index]] = index;
            }

            // Coefficients must already be set, for example by BuildProxy or by a Coefficients
            // argument in Initialize.
            Coefficients.Connect(project);
        }

        /// <summary>
        /// Gets the number of tasks.
        /// </summary>
        /// <returns>The number of tasks.</returns>
        public virtual int GetNumberOfTasks()
        {
            return (Tasks.Count);
        }

        /// <summary>
        /// Gets the coefficients.
        /// </summary>
        /// <returns>The coefficients.</returns>
        /// <param name="stochasts">Stochasts.</param>
        /// <param name="solicitationIndex">Solicitation index.</param>
        /// <param name="headers">Headers.</param>
        public virtual double[] GetCoefficients(Stochast[] stochasts, int solicitationIndex, ref string[] headers)
        {
            // implemented in the subclass
            headers = new string[] { };
            // The base fit is empty. Subclasses supply the real coefficients and headers.
            return new double[0];
        }

        /// <summary>
        /// Gets the compare poina proxy models.
        /// </summary>
        /// <returns>The compare poina proxy models.</returns>
        public virtual ProxyModel[] GetCompareProxyModels()
        {
            // default
            return new ProxyModel[] { };
        }

        /// <summary>
        /// Determines whether this instance is approximation allowed the specified limitStateValue responseThresholdValue.
        /// </summary>
        /// <returns><c>true</c> if this instance is approximation allowed the specified limitStateValue responseThresholdValue; otherwise, <c>false</c>.</returns>
        /// <param name="limitStateValue">Limit state value.</param>
        /// <param name="resonseThresholdValue">Reponse threshold value.</param>
        public bool IsApproximationAllowed(double limitStateValue, double resonseThresholdValue)
        {
            // AddProxyEvaluation sets this while the proxy is evaluated on points whose real
            // results are already known.
            if (AlwaysAllowApproximation)
            {
                return (true);
            }

            // The proxy is trusted when the limit state value lies at least the threshold away
            // from zero, or when the maximum number of extra updates is reached. For example, lsf
            // -0.3 with threshold 0.5 is not allowed, so the real model runs.
            return (Math.Abs(limitStateValue) >= resonseThresholdValue || Coefficients.MaximumReached);
        }

        /// <summary>
        /// Sets the probabilistic project.
        /// </summary>
        /// <param name="probabilisticProject">Probabilistic project.</param>
        public void SetProbabilisticProject(ProbabilisticProject probabilisticProject)
        {
            project = probabilisticProject;
        }

        /// <summary>
        /// Gets the response parameter.
        /// </summary>
        /// <returns>The response parameter.</returns>
        /// <param name="responseParameterName">Response parameter name.</param>
        public ProxyResponseParameter GetResponseParameter(string responseParameterName)
        {
            foreach (var responseParameter in ResponseParameters)
            {
                // Names match case-insensitively. An unknown name is added once and then found on
                // later calls, so no duplicates arise.
                if (responseParameterName.ToLower().Equals(responseParameter.Name.ToLower()))
                {
                    return (responseParameter);
                }
            }

            var result = new ProxyResponseParameter {Name = responseParameterName};

            ResponseParameters.Add(result);

            return (result);
        }

        /// <summary>
        /// Gets the model information of the underlying model.
        /// </summary>
        /// <returns>The model information of the underlying model.</returns>
        public virtual ModelInfo GetModelInfo()
        {
            var modelInfo = new ModelInfo();

            return (modelInfo);
        }

        /// <summary>
        /// Registers the progress of important steps back to the caller.
        /// </summary>
        /// <param name="progressDelegate">The progress delegate.</param>
        public void RegisterProgress(ProgressDelegate progressDelegate)
        {
            // The check on this prevents a proxy wrapping itself from registering with itself
            // forever.
            if (model is IProgressibleModel && model != this)
            {
                ((IProgressibleModel)model).RegisterProgress(progressDelegate);
            }

            foreach (var proxyModel in GetCompareProxyModels())
            {
                proxyModel.RegisterProgress(progressDelegate);
            }
        }

        /// <summary>
        /// Initialize the specified arguments, probProject and model.
        /// </summary>
        /// <param name="arguments">Arguments.</param>
        /// <param name="probProject">Prob project.</param>
        public virtual void Initialize(Argument[] arguments, ProbabilisticProject probProject)
        {
            var name = Name;

            List<double[]> solicitationsArray = null;
            List<double[]> resultArray = null;
            string[] resultHeaders = null;
            string[] resultValueHeaders = null;

            // The project's factor replaces the default of 2/3.
            ThresholdRelaxationFactor = probProject.ProbabilisticInfo.ThresholdRelaxationFactor;

            foreach (var argument in arguments)
            {
                // Scenario, Coefficients and Response keys carry the model Name, so several proxy
                // models can read one argument list. Weight and Threshold are shared by all of
                // them.
                if (argument.Key.Equals("Scenario-" + name))
                {
                    solicitationsArray = Support.Mirror(Support.StringToArray(argument.Value));
                    // The row names become the task names below, one per scenario row.
                    resultValueHeaders = Support.StringToRows(argument.Value);
                }
                else if (argument.Key.Equals("Coefficients-" + name))
                {
                    // Stored coefficients are used as given. They are refitted only when Update is
                    // called, using the values passed to PrepareUpdates.
                    Coefficients = new ProxyCoefficients(Support.StringToArray(argument.Value).ToArray());
                }
                else if (argument.Key.Equals("Response-" + name))
                {
                    resultArray = Support.Mirror(Support.StringToArray(argument.Value));
                    // The column headers become the result headers of every task.
                    resultHeaders = Support.StringToColumns(argument.Value);
                }
                else if (argument.Key.Equals("Weight"))
                {
                    // Matching is case-insensitive, and an unrecognised weight falls back to
                    // Equal.
                    switch (argument.Value.ToLower())
                    {
                        case "equal":
                            WeightType = WeightType.Equal;
                            break;
                        case "log":
                            WeightType = WeightType.Log;
                            break;
                        case "linear":
                            WeightType = WeightType.Linear;
                            break;
                        case "quadratic":
                            WeightType = WeightType.Quadratic;
                            break;
                        default:
                            WeightType = WeightType.Equal;
                            break;
                    }
                }
                else if (argument.Key.Equals("Threshold"))
                {
                    if (Support.IsValidArray(argument.Value))
                    {
                        var thresholdList = Support.StringToArray(argument.Value);
                        // Only the first row of the parsed array is used as the threshold vector.
                        Threshold = thresholdList[0];
                    }
                    else
                    {
                        // An invalid string leaves the previous Threshold in place.
                        LogManager.Add(new LogMessage(LogMessageType.Warning, null, $"Skipped invalid string in xml: {argument.Value}"));
                    }
                }

                // Every argument is stored, including unrecognised ones. A later duplicate key
                // overwrites an earlier one.
                argumentTable[argument.Key] = argument;
            }

            // generate the tasks from the args
            if (solicitationsArray != null)
            {
                // One task is created per scenario row. resultValueHeaders and resultArray must
                // have at least as many rows as solicitationsArray.
                for (var scenarioIndex = 0; scenarioIndex < solicitationsArray.Count; scenarioIndex++)
                {
                    var task = new ModelTask(resultValueHeaders[scenarioIndex], model, solicitationsArray[scenarioIndex], null);
                    // Results are attached only when both values and headers were given. Otherwise
                    // the tasks carry no result yet.
                    if (resultHeaders != null && resultArray != null)
                    {
                        task.Result = new Solicitation(resultHeaders, resultArray[scenarioIndex]);
                    }

                    Tasks.Add(task);
                }
            }
            // if no solicitations were found, maybe the proxy is empty...

            // optionally, we can now update the coefficients
            if (Coefficients != null)
            {
                // resultArray may be null here. Update then takes the response count from the
                // tasks instead.
                Coefficients.PrepareUpdates(resultArray);
            }

            foreach (var proxyModel in GetCompareProxyModels())
            {
                // Compare models receive the same arguments and pick out their own keys through
                // their own Name.
                proxyModel.Initialize(arguments, probProject);
            }
        }
        
        /// <summary>
        /// Finish this instance.
        /// </summary>
        public virtual void Finish()
        {
            if (Model is IProbabilisticModel)
            {
                ((IProbabilisticModel)Model).Finish();
            }
        }

        /// <summary>
        /// Sets the correlation.
        /// </summary>
        /// <param name="correlation">Correlation.</param>
        public void SetCorrelation(double[,] correlation)
        {
            // set the correlation matrix
            Correlation = correlation;
        }

        /// <summary>
        /// Builds the scenateria based on the stochast definitions.
        /// </summary>
        /// <param name="stochasts">Stochasts.</param>
        public virtual void BuildScenario(Stochast[] stochasts)
        {
            // Clearing first makes the new scenarios replace the old ones instead of being
            // appended.
            Tasks.Clear();
            Tasks.AddRange(GetScenarios(model, stochasts));
        }

        /// <summary>
        /// Builds the proxy: evaluate all scenario and determine the Polynomial coefficients.
        /// </summary>
        /// <param name="stochasts">Stochasts.</param>
        public void BuildProxy(Stochast[] stochasts)
        {
            // run all scenarios
            var engine = new TaskRunner(project);
            engine.ComputeSolicitations(Tasks.ToArray());

            // check the outcome
            var errorTasks = Tasks.Count(modelTask => modelTask.Result == null || !modelTask.Result.Success);
            // Any missing or failed result aborts before fitting, so Coefficients keeps its
            // previous value.
            if (errorTasks > 0)
            {
                throw new Exception(errorTasks + " task(s) failed.");
            }

            // compute the solicitations
            Coefficients = new ProxyCoefficients(Tasks[0].Result.Values.Length);
            // The response count comes from the first task. There is one fit per response index.
            for (var i = 0; i < Tasks[0].Result.Values.Length; i++)
            {
                Coefficients.SetCoefficient(stochasts, i, this);
            }

            // After fitting, each real result is paired with the proxy's prediction at the same
            // point to record the proxy's accuracy.
            foreach (var modelTask in Tasks)
            {
                AddProxyEvaluation(modelTask);
            }
        }

        /// <summary>
        /// Computes the solicitation: the proxy model specific output of response variables based on input variables x. 
        /// </summary>
        /// <returns>The solicitation.</returns>
        /// <param name="x">The x vector.</param>
        public virtual Solicitation ComputeSolicitation(double[] x)
        {
            // The headers come from the first task, and the value count from the number of
            // coefficient columns. These must match for AddProxyEvaluation.
            var solicitation = new Solicitation(Tasks[0].Result.Headers, new double[Coefficients.Length]);

            try
            {
                // this is the default, PC way
                for (var i = 0; i < Coefficients.Length; i++)
                {
                    var response = GetResponse(x, Coefficients.GetColumn(i));
                    solicitation.Values[i] = response;
                }
            }
            catch (Exception ex)
            {
                var message = "Error in ProxyModel:ComputeSolicitation:" + ex.Message;

                LogManager.Add(new LogMessage(LogMessageType.Error, this, message));

                // Callers receive a plain Exception carrying only the logged message.
                throw new Exception(message);
            }

            return (solicitation);
        }

        /// <summary>
        /// Computes the LSF.
        /// </summary>
        /// <returns>The LSF.</returns>
        /// <param name="responseLimitStateFunction">LSF.</param>
        /// <param name="solicitation">Solicitation.</param>
        /// <param name="x">The x vector.</param>
        public virtual double ComputeLSF(LimitStateFunction responseLimitStateFunction, Solicitation solicitation, double[] x)
        {
            // This limit state is computed from the proxy's solicitation. It is replaced below if
            // a real run is needed.
            var lsf = model.ComputeLSF(responseLimitStateFunction, solicitation, null);

            // check if the result is not within the threshold; if not, proceed with the actual model realization
            var index = limitStateIndex.ContainsKey(responseLimitStateFunction) ? limitStateIndex[responseLimitStateFunction] : -1;
            // if the actual response is too small, we have to calculate it;
            // only do it for the first LSF (this will help for U-shaped variable Z value)
            if (x != null && index >= 0 && !IsApproximationAllowed(lsf, responseLimitStateFunction.Threshold))
            {
                // run the model to correct the proxy response; use the parameter values
                LogManager.Add(new LogMessage(LogMessageType.Info, this, $"Limit state value {lsf} is smaller than threshold {Threshold[index]}, therefore new model run"));

                // set the threshold for future calls; to be conservative, multiply by expected-results-requiring-new-computation thresholdrelaxationfactor
                responseLimitStateFunction.Threshold = Math.Abs(lsf * ThresholdRelaxationFactor);

                // update the project with all dependent parameters (to bring the project up to date)
                var newX = project.UpdateDependendParameters(x);

                // The threshold was just lowered to |lsf × factor|. For example, lsf 0.3 with
                // factor 2/3 gives 0.2, so later proxy values of magnitude 0.2 or more skip the
                // real run.
                solicitation = model.ComputeSolicitation(newX);
                // The real run is recorded in the project together with the proxy's lsf that
                // triggered it.
                project.AddEvaluation(responseLimitStateFunction.ToString(), lsf, newX, solicitation, "Threshold exceeded");

                // The task stores x as passed, not newX, so the refit uses the independent values.
                var task = new ModelTask("Task " + (Tasks.Count + 1), model, x, null)
                {
                    Result = solicitation
                };
                // The task must be in Tasks before Update so that the refit includes this real
                // result.
                Tasks.Add(task);

                // compute the new coefficients
                // new scenarios have been computad, so the Coefficient needs to be updated.
                Coefficients.Update(this);

                // compute the new correct lsf for the (possibly) new threshold
                lsf = model.ComputeLSF(responseLimitStateFunction, solicitation, x);

                // add the model response to the responses
                AddProxyEvaluation(task);
            }

            // The result is either the proxy's value or, after a real run, the real model's value
            // for the same function.
            return (lsf);
        }
        
        /// <summary>
        /// Gets the max parallel threads.
        /// </summary>
        /// <returns>The max parallel threads.</returns>
        public int GetMaxParallelThreads()
        {
            return (model.GetMaxParallelThreads());
        }

        /// <summary>
        /// Gets the input parameters.
        /// </summary>
        /// <returns>The input parameters.</returns>
        public string[] GetInputParameters()
        {
            return (Model.GetInputParameters());
        }

        /// <summary>
        /// Gets the response parameters.
        /// </summary>
        /// <returns>The response parameters.</returns>
        public string[] GetResponseParameters()
        {
            return (Model.GetResponseParameters());
        }

        /// <summary>
        /// Retrieves all scenarios that are part of this problem.
        /// </summary>
        /// <param name="scenarios">The scenarios.</param>
        /// <param name="limitStateFunctions">The limit state functions of the scenario.</param>
        public void FillScenarios(List<ProbabilisticScenario> scenarios, List<LimitStateFunction> limitStateFunctions)
        {
            if (Model is IScenarioProviderModel provider)
            {
                provider.FillScenarios(scenarios, limitStateFunctions);
            }
        }

        /// <summary>
        /// Gets the name of the response.
        /// </summary>
        /// <returns>The response name.</returns>
        /// <param name="solicitationIndex">Solicitation index.</param>
        protected string GetResponseName(int solicitationIndex)
        {
            // Without a result header, a 1-based fallback name is used, e.g. index 0 gives
            // "response index 1".
            if (Tasks.Count > 0 && Tasks[0].Result.Headers.Length > solicitationIndex)
            {
                return (Tasks[0].Result.Headers[solicitationIndex]);
            }

            return ("response index " + (solicitationIndex + 1));
        }

        /// <summary>
        /// Gets the weight vector
        /// </summary>
        /// <returns>The weight vector.</returns>
        /// <param name="solicitationIndex">Solicitation index.</param>
        protected virtual double[] GetWeightVector(int solicitationIndex)
        {
            // get the weight vector
            var lsf = project.GetLimitStateFunction(solicitationIndex);

            // factor = -log10(2) ≈ -0.301, so a Log weight is |lsf|^-0.301. |lsf| = 10 gives 0.5
            // and |lsf| = 1 gives 1, so points near the failure boundary weigh more.
            var factor = -Math.Log10(2.0);
            var weightVector = new double[Tasks.Count];
            for (var modelRunIndex = 0; modelRunIndex < Tasks.Count; modelRunIndex++)
            {
                // The limit state is computed only for non-Equal weights. Without a limit state
                // function every lsfValue is 1, so every weight is 1.
                var lsfValue = lsf != null && WeightType != WeightType.Equal ? model.ComputeLSF(lsf, Tasks[modelRunIndex].Result, null) : 1.0;

                switch (WeightType)
                {
                    case WeightType.Equal:
                        weightVector[modelRunIndex] = 1.0;
                        break;
                    case WeightType.Log:
                        weightVector[modelRunIndex] = Math.Pow(Math.Abs(lsfValue), factor);
                        break;
                    case WeightType.Linear:
                        // An lsf of exactly 0 gives an infinite weight, following the rules of
                        // double division.
                        weightVector[modelRunIndex] = 1.0 / Math.Abs(lsfValue);
                        break;
                    case WeightType.Quadratic:
                        // For example, lsf 0.5 gives weight 4 and lsf 2 gives 0.25.
                        weightVector[modelRunIndex] = 1.0 / (lsfValue * lsfValue);
                        break;
                }
            }

            return (weightVector);
        }

        /// <summary>
        /// Gets the result vector
        /// </summary>
        /// <returns>The result vector.</returns>
        /// <param name="solicitationIndex">Solicitation index.</param>
        protected virtual double[] GetResultVector(int solicitationIndex)
        {
            // get the result vector
            var resultVector = new double[Tasks.Count];
            // The first task's value count and header are the reference for every other task.
            var valueCount = Tasks[0].Result.Values.Length;
            var header = Tasks[0].Result.Headers[solicitationIndex];
            
            for (var modelRunIndex = 0; modelRunIndex < Tasks.Count; modelRunIndex++)
            {
                var taskValueCount = Tasks[modelRunIndex].Result.Values.Length;
                // A task with the same value count is assumed to hold the same order, so its value
                // is read by index.
                if (taskValueCount == valueCount)
                {
                    resultVector[modelRunIndex] = Tasks[modelRunIndex].Result.Values[solicitationIndex];
                }
                else
                {
                    // look up the value by its header
                    for (var valueIndex = 0; valueIndex < taskValueCount; valueIndex++)
                    {
                        // Headers match exactly and case-sensitively. If no header matches, the
                        // entry stays 0.
                        if (Tasks[modelRunIndex].Result.Headers[valueIndex].Equals(header))
                        {
                            resultVector[modelRunIndex] = Tasks[modelRunIndex].Result.Values[valueIndex];
                            break;
                        }
                    }
                }
            }
            
            return (resultVector);
        }

        /// <summary>
        /// Gets the scenario matrix, defined by x (number of stochast variables)
        /// by y (number computed scenarios in this proxy model) 
        /// </summary>
        /// <returns>The scenario matrix.</returns>
        /// <param name="xCount">X count.</param>
        protected virtual double[,] GetScenarioMatrix(int xCount)
        {
            // for this we need to have computed one or more solicitations
            var x = new double[xCount, Tasks.Count];

            // Rows are stochasts and columns are tasks. Every task's X must hold at least xCount
            // values.
            for (var i = 0; i < xCount; i++)
            {
                for (var j = 0; j < Tasks.Count; j++)
                {
                    x[i, j] = Tasks[j].X[i];
                }
            }

            return (x);
        }

        /// <summary>
        /// Gets the scenarios.
        /// </summary>
        /// <returns>The scenarios.</returns>
        /// <param name="model">Model.</param>
        /// <param name="stochasts">Stochasts.</param>
        protected virtual ModelTask[] GetScenarios(IModel model, Stochast[] stochasts)
        {
            // The base model provides no scenarios, so BuildScenario leaves Tasks empty unless a
            // subclass overrides this.
            return (new ModelTask[] { });
        }

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <returns>The response.</returns>
        /// <param name="x">The x vector.</param>
        /// <param name="coefficients">Coefficients.</param>
        protected virtual double GetResponse(double[] x, double[] coefficients)
        {
            // implemented in the subclass
            return (0.0);
        }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <returns>The header.</returns>
        /// <param name="qualitativeValue">Qualitative value.</param>
        /// <param name="stochast">Stochast.</param>
        protected string GetHeader(QualitativeValue qualitativeValue, Stochast stochast)
        {
            switch (qualitativeValue)
            {
                case QualitativeValue.Low:
                    // Left and Right headers are the definition values times 100 with up to five
                    // significant digits, e.g. 0.05 becomes "5". Any other value gives "50".
                    return ((stochast.LowDefinition * 100).ToString("G5"));
                case QualitativeValue.High:
                    return ((stochast.HighDefinition * 100).ToString("G5"));
                default:
                    return ("50");
            }
        }

        /// <summary>
        /// method for calling from delegated list 
        /// </summary>
        /// <param name="task">Task.</param>
        private void AddTask(ModelTask task)
        {
            // The project attached is the one current at the time of adding. Tasks added before
            // SetProbabilisticProject are not updated later.
            task.Project = project;
        }

        /// <summary>
        /// Adds the proxy evaluation.
        /// </summary>
        /// <param name="task">Model task to add.</param>
        private void AddProxyEvaluation(ModelTask task)
        {
            // The flag forces IsApproximationAllowed to return true while known points are
            // evaluated. It is reset to false afterwards, not to its earlier value, and stays true
            // if ComputeSolicitation throws.
            AlwaysAllowApproximation = true;
            var solicitation = ComputeSolicitation(task.X);
            AlwaysAllowApproximation = false;
            
            for (var i = 0; i < task.Result.Headers.Length; i++)
            {
                // Real and proxy values are paired by header name, as the proxy's values follow
                // the first task's headers.
                var k = Array.IndexOf(solicitation.Headers, task.Result.Headers[i]);
                if (k < 0 || k >= solicitation.Values.Length)
                {
                    continue;
                }

                GetResponseParameter(task.Result.Headers[i]).ProxyEvaluations.Add(new ProxyEvaluation(task.Result.Values[i], solicitation.Values[k]));
            }
        }
    }
}
