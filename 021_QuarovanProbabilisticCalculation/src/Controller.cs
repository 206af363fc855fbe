/*
 * Dispatches a probabilistic project's request to one of four workflows: running the engine,
 * building scenarios through a proxy model, building a proxy table, or running scenarios against a
 * proxy. Run resolves the model from the registered library or the assigned Model, and sends each
 * scenario either to one batched model run or to a scenario runner. That runner calls back for one
 * number per scenario: a response value, a design point's beta, or a band-width quantile. Model,
 * ProxyModel and the calculator and runner fields are shared state between these steps, and Stop
 * reaches the calculators and runner through them.
 */
using Quarovan.Probabilistic.Calculation.Proxies;
using Quarovan.Probabilistic.Calculation.Techniques;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Scenarios;
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Mathematics;

namespace Quarovan.Probabilistic.Calculation
{
    public class Controller
    {
        /// <summary>
        /// Optional callbacks installed through the Set... methods; every use is null-checked, so
        /// any of them may be left unset.
        /// </summary>
        protected MaxProgressDelegate formProgressSetMax;
        ProgressDelegate formProgress;
        TextualProgressDelegate textualProgress;
        /// <summary>
        /// Backing field for ProbabilisticProject; the class reads both the field and the property.
        /// </summary>
        private ProbabilisticProject probabilisticProject;

        public delegate bool ModelLogger();

        public ProbabilisticProject ProbabilisticProject
        {
            get { return probabilisticProject; }
            set
            {
                // Also points LogManager.Messages at the assigned project's Messages; assigning
                // null throws here because Messages is read from the value.
                probabilisticProject = value;
                LogManager.Messages = probabilisticProject.Messages;
            }
        }

        /// <summary>
        /// When null, GetModel resolves a model from ModelLibrary by the request's Model id; the
        /// proxy workflows replace it with ProxyModel.
        /// </summary>
        public IModel Model { get; set; }

        /// <summary>
        /// Once set, it is reused: GetProxyModel consults the library only while this is null.
        /// </summary>
        public Proxies.ProxyModel ProxyModel { get; set; }

        /// <summary>
        /// Kept as fields, like the two below, so Stop can reach whichever calculator or runner was
        /// created most recently; each run replaces them.
        /// </summary>
        DesignPointCalculator designPointCalculator;

        BandWidthCalculator bandWidthCalculator;
        ScenarioRunner scenarioRunner;
        public ModelLibrary ModelLibrary { get; } = new ModelLibrary();

        public void SetProgressUpdater(ProgressDelegate x)
        {
            this.formProgress = x;
        }

        public void SetTextualProgressUpdater(TextualProgressDelegate x)
        {
            this.textualProgress = x;
        }

        public void SetProgressMaxSetter(MaxProgressDelegate x)
        {
            this.formProgressSetMax = x;
        }

        /// <summary>
        /// Registered models are looked up later by the request's Model id or by the ProxyBuilder
        /// value's string form.
        /// </summary>
        public void RegisterModel(params IProbabilisticModel[] newModels)
        {
            this.ModelLibrary.RegisterModel(newModels);
        }

        public virtual void Run()
        {
            // The whole dispatch, including the finally block, runs as the action passed to
            // InvokeWithoutPublishingEvents.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                try
                {
                    // Reset first, so a run that throws before the dispatch returns leaves
                    // Calculated false.
                    ProbabilisticProject.Calculated = false;
                    switch (ProbabilisticProject.Request.RequestType)
                    {
                        case RequestType.RunEngine:
                            RunEngine();
                            break;
                        case RequestType.BuildScenario:
                            BuildScenario();
                            break;
                        case RequestType.BuildProxy:
                            BuildProxy();
                            break;
                        // A RunProxy request goes to the parameterless RunScenario overload below.
                        case RequestType.RunProxy:
                            RunScenario();
                            break;
                        default:
                            // Caught below and logged, so an unknown request type leaves
                            // Calculated false.
                            throw new Exception("Unknown requesttype: " +
                                ProbabilisticProject.Request.RequestType);
                    }

                    // BuildScenario, BuildProxy, RunProbabilistic and RunBandWidth catch their own
                    // exceptions, so Calculated can be true while Succeeded is false.
                    this.ProbabilisticProject.Calculated = true;
                }
                catch (Exception e)
                {
                    // Exceptions are logged rather than rethrown; callers learn of failure through
                    // Calculated and Succeeded.
                    LogManager.Add(new LogMessage(LogMessageType.Error, null, e.Message));
                }
                finally
                {
                    // Runs on success and failure; in the proxy workflows Model holds the
                    // ProxyModel, so that object is the one finished.
                    if (Model is IProbabilisticModel)
                    {
                        ((IProbabilisticModel)Model).Finish();
                    }
                }
            });
        }

        /// <summary>
        /// Passed to models as their progress callback through RegisterProgress.
        /// </summary>
        public virtual void Progress(double progress)
        {
            if (this.formProgress != null)
            {
                this.formProgress(progress);
            }
        }

        public virtual void TextualProgress(string text)
        {
            if (this.textualProgress != null)
            {
                this.textualProgress(text);
            }
        }

        /// <summary>
        /// These fields are not cleared after a run, so Stop reaches the most recently created
        /// runner and calculators, even if they belong to an earlier run.
        /// </summary>
        public void Stop()
        {
            if (scenarioRunner != null)
            {
                scenarioRunner.Stop();
            }

            if (designPointCalculator != null)
            {
                designPointCalculator.Stop();
            }

            if (bandWidthCalculator != null)
            {
                bandWidthCalculator.Stop();
            }
        }

        protected virtual IModel GetModel(ProbabilisticProject project)
        {
            // If Model is a proxy, the wrapped model is taken. Otherwise Model itself is taken.
            IModel returnModel = this.Model is IProxyModel ? ((IProxyModel)this.Model).Model : this.Model;

            // The library is consulted only when no Model was assigned; an empty id gets its own
            // message before the unknown-id error.
            if (this.Model == null)
            {
                if (this.ModelLibrary.Contains(project.Request.Model))
                {
                    returnModel = this.ModelLibrary.GetModel(project.Request.Model);
                }
                else
                {
                    if (project.Request.Model == string.Empty)
                    {
                        throw new Exception("Model ID is empty.");
                    }
                    throw new Exception("Unknown model: " + project.Request.Model);
                }
            }

            if (returnModel != null)
            {
                // True when the resolved model is itself a proxy; the base GetArguments ignores
                // it, overrides may use it.
                bool onlyVaryingParameters = returnModel is IProxyModel;
                if (returnModel is IProbabilisticModel)
                {
                    ((IProbabilisticModel)returnModel).Initialize(
                        GetArguments(this.ProbabilisticProject.ModelArguments, onlyVaryingParameters), probabilisticProject);
                }

                // Steps are initialised before the estimate is made. For example, 3 scenarios with
                // 200 estimated evaluations each set the progress maximum to 600.
                this.ProbabilisticProject.InitializeSteps(returnModel);
                this.SetMaxTasks(this.ProbabilisticProject.Scenarios.Count * 
                                 this.ProbabilisticProject.EstimateFunctionEvaluations());
            }

            return returnModel;
        }

        /// <summary>
        /// The ProxyBuilder value's string form is the library key. If the registered entry is not
        /// a ProxyModel, the as-cast gives null, and that null is stored and returned.
        /// </summary>
        protected virtual Proxies.ProxyModel GetProxyModel(ProbabilisticProject project)
        {
            if (ProxyModel == null)
            {
                if (this.ModelLibrary.Contains(project.Request.ProxyBuilder.ToString()))
                {
                    ProxyModel = this.ModelLibrary.GetModel(project.Request.ProxyBuilder.ToString()) as Proxies.ProxyModel;
                }
                else
                {
                    throw new Exception("Unknown proxy builder: " +project.Request.ProxyBuilder);
                }
            }

            return ProxyModel;
        }

        /// <summary>
        /// The base version returns every argument; subclasses can filter on onlyVaryingParameters.
        /// </summary>
        protected virtual Argument[] GetArguments(List<Argument> arguments, bool onlyVaryingParameters)
        {
            return arguments.ToArray();
        }
        
        /// <summary>
        /// No-op when no max setter was installed.
        /// </summary>
        protected void SetMaxTasks(int maxTasks)
        {
            if (this.formProgressSetMax != null)
            {
                this.formProgressSetMax(maxTasks);
            }
        }

        private void RunEngine()
        {
            LogManager.Add(new LogMessage(LogMessageType.Info, this, "*** START RUN ENGINE ***"));

            // May unwrap an assigned proxy to its inner model, because GetModel starts from the
            // proxy's Model.
            Model = GetModel(this.ProbabilisticProject);

            ProbabilisticProject.ClearOutput();
            if (ProxyModel != null)
            {
                ProxyModel.SetProbabilisticProject(ProbabilisticProject);
            }

            // The runner is used unless the output is plain model results for a Single or Table
            // definition; that case goes to the batched RunModel instead.
            if (ProbabilisticProject.ProbabilisticOutputType != ProbabilisticOutputType.Model ||
                ProbabilisticProject.ScenarioDefinition.ScenarioType == ScenarioType.Search)
            {
                scenarioRunner = GetScenarioRunner();
                // The runner reports the scenarios it creates through this event, and the handler
                // appends them to the project's list.
                scenarioRunner.ScenarioAdded += scenarioRunner_ScenarioAdded;
                // A copy is taken because, for Search, the project's list is cleared next; without
                // the copy the runner would receive an empty list.
                List<NumericScenario> scenarios = new List<NumericScenario>();
                scenarios.AddRange(ProbabilisticProject.Scenarios);
                if (ProbabilisticProject.ScenarioDefinition.ScenarioType == ScenarioType.Search)
                {
                    ProbabilisticProject.Scenarios.Clear();
                }
                scenarioRunner.RunScenarios(scenarios, RunEngineScenario);
            }
            else
            {
                RunModel(Model);
            }

            // Written for both branches once the scenarios are done.
            ProbabilisticProject.WriteOutput();

            LogManager.Add(new LogMessage(LogMessageType.Info, this, "*** END RUN ENGINE ***"));
        }

        private void scenarioRunner_ScenarioAdded(object sender, ScenarioEventArgs e)
        {
            // The runner's scenarios must be ProbabilisticScenario instances, or this cast throws.
            ProbabilisticProject.Scenarios.Add((ProbabilisticScenario)e.Scenario);
        }

        private ScenarioRunner GetScenarioRunner()
        {
            // Single, Table and any other type use the table runner. Search uses bisection, with
            // Target and Tolerance taken from the definition.
            switch (ProbabilisticProject.ScenarioDefinition.ScenarioType)
            {
                case ScenarioType.Single:
                    return new TableScenarioRunner();
                case ScenarioType.Table:
                    return new TableScenarioRunner();
                case ScenarioType.Search:
                    return new BisectionScenarioRunner()
                    {
                        TargetValue = this.ProbabilisticProject.ScenarioDefinition.Target,
                        Tolerance = ProbabilisticProject.ScenarioDefinition.Tolerance
                    };
                default:
                    return new TableScenarioRunner();
            }
        }

        /// <summary>
        /// Binds the engine model so the runner's callback needs only the scenario;
        /// RunProxyScenario does the same with ProxyModel.
        /// </summary>
        private double RunEngineScenario(NumericScenario scenario)
        {
            return RunScenario((ProbabilisticScenario)scenario, Model);
        }
        
        private double RunProxyScenario(NumericScenario scenario)
        {
            return RunScenario((ProbabilisticScenario)scenario, ProxyModel);
        }

        /// <summary>
        /// Returns one number per scenario, chosen by output type. NaN is returned when a
        /// calculation yields nothing or no stochast matches the response parameter.
        /// </summary>
        private double RunScenario(ProbabilisticScenario scenario, IModel model)
        {
            switch (ProbabilisticProject.ProbabilisticOutputType)
            {
                case ProbabilisticOutputType.Model:
                    //set ModelTask
                    ModelTask task = RunModelTask(scenario, model);
                    if (task != null)
                    {
                        return task.Result.GetValue(probabilisticProject.ScenarioDefinition.ResponseParameter);
                    }
                    break;
                case ProbabilisticOutputType.DesignPoint:
                    //don't set the ModelTask
                    //run the probabilistic model
                    Realization designpoint = RunProbabilistic(model);
                    if (designpoint != null)
                    {
                        // The project's DesignPoint is the same object RunProbabilistic returned.
                        // NumericIdentifier, set next, therefore also changes the project's design
                        // point.
                        scenario.DesignPoint = ProbabilisticProject.DesignPoint;
                        if (scenario.ScenarioItems.Count > 0)
                        {
                            scenario.DesignPoint.NumericIdentifier = scenario.ScenarioItems[0].Value;
                        }
                        return designpoint.Beta;
                    }
                    break;
                case ProbabilisticOutputType.BandWidth:
                    //run bandwidth calculation 
                    BandWidth bandwidth = RunBandWidth(model);
                    if (bandwidth != null)
                    {
                        // Band-width stochasts are named after solicitation headers in
                        // RunBandWidth, and are matched here by the response parameter name.
                        Stochast stochast = bandwidth.Stochasts.FirstOrDefault(p => p.Name == probabilisticProject.ScenarioDefinition.ResponseParameter);
                        if (stochast != null)
                        {
                            // The quantile at the definition's Probability is the scenario's
                            // value.
                            return stochast.GetXFromP(probabilisticProject.ScenarioDefinition.Probability);
                        }
                    }
                    break;
                default:
                    throw new NotSupportedException();
            } 
            return double.NaN;
        }

        private void RunModel(IModel model)
        {
            // Cleared first because the second loop pairs scenario i with task i; GetModelTask
            // appends one task per scenario, in order.
            this.ProbabilisticProject.RunModelTasks.Clear();
            if (ProxyModel != null)
            {
                ProxyModel.SetProbabilisticProject(ProbabilisticProject);
            }

            for (int i = 0; i < this.ProbabilisticProject.Scenarios.Count; i++)
            {
                var scenario = this.ProbabilisticProject.Scenarios[i];
                // Each scenario is applied before its task is made, because GetModelTask reads the
                // parameters' P50 values at that moment. It is unapplied afterwards so the next
                // scenario starts from the base values.
                scenario.Apply();
                GetModelTask(model, scenario);

                scenario.Unapply();
            }

            // All tasks are computed in one batch, after every scenario has been captured.
            TaskRunner taskRunner = new TaskRunner(this.ProbabilisticProject);
            taskRunner.ComputeSolicitations(this.ProbabilisticProject.RunModelTasks.ToArray());

            for (int i = 0; i < this.ProbabilisticProject.Scenarios.Count; i++)
            {
                this.ProbabilisticProject.Scenarios[i].Task = this.ProbabilisticProject.RunModelTasks[i];
            }
            this.ProbabilisticProject.Succeeded = true;
        }

        private ModelTask GetModelTask(IModel model, ProbabilisticScenario scenario)
        {
            // Inputs are each parameter's P50 value with a zero stochastic value. For example, P50
            // values 2.0 and 5.5 give numericValues [2.0, 5.5] and stochasticValues [0, 0].
            double[] numericValues = new double[this.ProbabilisticProject.Parameters.Count];
            double[] stochasticValues = new double[this.ProbabilisticProject.Parameters.Count];

            for (int i = 0; i < this.ProbabilisticProject.Parameters.Count; i++)
            {
                numericValues[i] = this.ProbabilisticProject.Parameters[i].P50Value;
                stochasticValues[i] = 0;
            }

            var task = new ModelTask(scenario.ToString(), model, numericValues, stochasticValues);

            // XScenario is the scenario's last value, or NaN when it has no values.
            task.XScenario = scenario.Values.Count > 0 ? scenario.Values[scenario.Values.Count - 1] : double.NaN;

            // A side effect every caller relies on: RunModel's pairing loop and the project's task
            // list.
            this.ProbabilisticProject.RunModelTasks.Add(task);
            return task;
        }

        /// <summary>
        /// Unlike RunModel, computes the single task immediately and attaches it to the scenario.
        /// </summary>
        private ModelTask RunModelTask(ProbabilisticScenario scenario, IModel model)
        {
            var task = GetModelTask(model, scenario);
            scenario.Task = task;
            task.ComputeSolicitation();
            return task;
        }

        private Realization RunProbabilistic(IModel model)
        {
            try
            {
                if (model is IProgressibleModel)
                {
                    ((IProgressibleModel)model).RegisterProgress(Progress);
                }

                // Computed once, before the calculator is chosen; after each limit state it is
                // used to apply correlation to that design point's alphas.
                double[,] transposedCholesky =
                    Matrix.CholeskyDecompose(probabilisticProject.VaryingCorrelation);
                // FOSM is not offered here. It and any other unlisted method throw, which the
                // catch below turns into a logged error, Succeeded false and a null result.
                switch (this.ProbabilisticProject.ProbabilisticInfo.Method)
                {
                    case ProbabilisticMethod.MonteCarlo:
                        designPointCalculator = new CrudeMonteCarlo();
                        break;
                    case ProbabilisticMethod.ImportanceSampling:
                        designPointCalculator = new ImportanceSampling();
                        break;
                    case ProbabilisticMethod.DirectionalSampling:
                        designPointCalculator = new DirectionalSampling();
                        break;
                    case ProbabilisticMethod.FORM:
                        designPointCalculator = new FORM();
                        break;
                    case ProbabilisticMethod.NumericalIntegration:
                        designPointCalculator = new NumericalIntegration();
                        break;
                    default:
                        throw new NotSupportedException("ProbabilisticMethod: " + 
                                                        this.ProbabilisticProject.ProbabilisticInfo.Method);
                }

                List<LimitStateFunction> limitStateFunctions = probabilisticProject.GetEffectiveLimitStateFunctions();
                for (int i = 0; i < limitStateFunctions.Count; i++)
                {
                    // Models that support it are told which limit state is being evaluated before
                    // each calculation.
                    if (model is IRunModelForLimitStateFunction)
                    {
                        ((IRunModelForLimitStateFunction)model).SetCurrentLFS(limitStateFunctions[i]);
                    }

                    Realization designPoint = designPointCalculator.CalculateDesignPoint(model,
                        limitStateFunctions[i],
                        probabilisticProject.ProbabilisticInfo,
                        probabilisticProject.Parameters,
                        probabilisticProject.Evaluations,
                        formProgress, textualProgress);

                    designPoint.Identifier = limitStateFunctions[i].ToString();
                    limitStateFunctions[i].DesignPoint = designPoint;

                    // Alpha j is assigned to varying parameter j, so the calculator's alphas must
                    // follow the order of VaryingParameters.
                    for (int j = 0; j < this.ProbabilisticProject.VaryingParameters.Count; j++)
                    {
                        limitStateFunctions[i].DesignPoint.SetContribution(
                            this.ProbabilisticProject.VaryingParameters[j], designPoint.Alphas[j].Alpha, double.NaN, true);
                    }

                    CorrelationMatrix.ApplyCorrelation(limitStateFunctions[i].DesignPoint.Alphas, transposedCholesky);
                }
                
                // Several limit states are combined into a "System" point. A single one is used as
                // it is, and none leaves the project's design point null.
                if (limitStateFunctions.Count > 1)
                {
                    Realization systemDesignPoint = CombineDesignPoints("System", limitStateFunctions);
                    this.ProbabilisticProject.DesignPoint = systemDesignPoint;
                }
                else if (limitStateFunctions.Count > 0)
                {
                    //No combine needed, just copy the first design point from the 
                    //array of limitStateFunctions
                    this.ProbabilisticProject.DesignPoint = limitStateFunctions[0].DesignPoint;
                }
                else
                {
                    this.ProbabilisticProject.DesignPoint = null;
                }

                // The design points of limit states flagged Normalize form the normaliser: one is
                // used directly, several are combined as "Normalizer". The result replaces the
                // project's design point with a normalised one. With no flagged limit states,
                // nothing changes.
                if (probabilisticProject.ProbabilisticInfo.DesignPointCombineMethod == 
                    DesignPointCombineMethod.Normalize)
                {
                    List<Realization> normalizationLimitStates = new List<Realization>();

                    for (int i = 0; i < limitStateFunctions.Count; i++)
                    {
                        if (limitStateFunctions[i].Normalize)
                        {
                            normalizationLimitStates.Add(limitStateFunctions[i].DesignPoint);
                        }
                    }

                    if (normalizationLimitStates.Count >= 1)
                    {
                        Realization normalizationDesignPoint = normalizationLimitStates[0];
                        if (normalizationLimitStates.Count > 1)
                        {
                            normalizationDesignPoint = CombineDesignPoints("Normalizer",
                                limitStateFunctions.Where(p => p.Normalize).ToList());
                        }

                        this.ProbabilisticProject.DesignPoint = NormalizeDesignPoint(this.ProbabilisticProject.DesignPoint,
                            normalizationDesignPoint);
                    }
                }
                probabilisticProject.Succeeded = true;
                // Progress and text are reset after a successful calculation.
                if (this.formProgress != null)
                {
                    this.formProgress(0);
                }

                if (this.textualProgress != null)
                {
                    this.textualProgress(string.Empty);
                }
                
                return this.ProbabilisticProject.DesignPoint;
            }
            catch (Exception e)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, this, e.Message));

                // Any failure leaves Succeeded false and returns null, which RunScenario reports
                // as NaN.
                probabilisticProject.Succeeded = false;
            }
            return null;
        }

        private Realization NormalizeDesignPoint(Realization designPoint, Realization normalizeDesignPoint)
        {
            // The new probability is the ratio of the two failure probabilities. For example, 1e-4
            // over 1e-2 gives 1e-2, which GetUFromQ turns back into a beta. A zero normaliser
            // probability gives Infinity, or NaN if both probabilities are zero.
            double designpointProbability = designPoint.ProbabilityFailure;
            double normalizeDesignpointProbability = normalizeDesignPoint.ProbabilityFailure;
            double newDesignpointProbability = designpointProbability / normalizeDesignpointProbability;
            Realization returnDesignpoint = new Realization();
            returnDesignpoint.Beta = Standard.Reliability.GetUFromQ(newDesignpointProbability);
            // Alphas are copied unchanged from the design point being normalised; both inputs are
            // kept as contributing realizations.
            foreach (StochastRealization design in designPoint.Alphas)
            {
                returnDesignpoint.SetContribution(design.Stochast, design.Alpha, double.NaN, true);
            }
            returnDesignpoint.ContributingRealizations.Add(designPoint);
            returnDesignpoint.ContributingRealizations.Add(normalizeDesignPoint);
            returnDesignpoint.Identifier = "Posterior";
            return returnDesignpoint;
        }

        /// <summary>
        /// Combines the limit states' design points using the project's LimitStateCombineMethod,
        /// then labels the result and records its contributors.
        /// </summary>
        private Realization CombineDesignPoints(string identifier, List<LimitStateFunction> limitStateFunctions)
        {
            DesignPointCombiner designPointCombiner = new DesignPointCombiner();
            Realization systemDesignPoint = designPointCombiner.CombineDesignPoints(
                probabilisticProject.ProbabilisticInfo.LimitStateCombineMethod,
                limitStateFunctions.Select(p=> p.DesignPoint).ToArray()
                );
            systemDesignPoint.Identifier = identifier;
            systemDesignPoint.ContributingRealizations.AddRange(limitStateFunctions.Select(p => p.DesignPoint));

            return systemDesignPoint;
        }

        private BandWidth RunBandWidth(IModel model)
        {
            try
            {
                if (model is IProgressibleModel)
                {
                    ((IProgressibleModel)model).RegisterProgress(Progress);
                }

                // MonteCarlo, ImportanceSampling and FOSM are supported; other methods throw and
                // end in the catch below.
                switch (this.ProbabilisticProject.ProbabilisticInfo.Method)
                {
                    case ProbabilisticMethod.MonteCarlo:
                        bandWidthCalculator = new CrudeMonteCarloBandWidth();
                        break;
                    case ProbabilisticMethod.ImportanceSampling:
                        bandWidthCalculator = new ImportanceSamplingBandWidth();
                        break;
                    case ProbabilisticMethod.FOSM:
                        bandWidthCalculator = new FOSM();
                        break;
                    default:
                        throw new NotSupportedException("ProbabilisticMethod: " +
                                                        this.ProbabilisticProject.ProbabilisticInfo.Method);
                }

                // Uses the full Correlation matrix, unlike the design-point path, which uses
                // VaryingCorrelation.
                bandWidthCalculator.SetCorrelationMatrix(this.ProbabilisticProject.Correlation);

                this.ProbabilisticProject.BandWidths.Clear();
                int index = 0;

                // Starts at 1 so the first response parameter is always computed. After that
                // calculation the bound becomes the header count of the first evaluation's
                // solicitation. For example, with 3 headers the loop continues with indexes 1 and
                // 2, and with no evaluations it stops after one.
                int nHeaders = 1;
                BandWidth bandWidth = new BandWidth();

                this.ProbabilisticProject.BandWidths.Clear();
                this.ProbabilisticProject.BandWidths.Add(bandWidth);

                string[] responseParameters = model.GetResponseParameters();

                while (index < nHeaders)
                {
                    // Each response parameter is evaluated as a TooLow limit state.
                    LimitStateFunction limitStateFunction = new LimitStateFunction(responseParameters[index], FailureEnum.TooLow);
                    if (model is IRunModelForLimitStateFunction)
                    {
                        ((IRunModelForLimitStateFunction)model).SetCurrentLFS(limitStateFunction);
                    }

                    Stochast stochastix = bandWidthCalculator.CalculateBandWidth(model, limitStateFunction,
                        probabilisticProject.ProbabilisticInfo, probabilisticProject.Parameters,
                        probabilisticProject.VaryingParameters,
                        probabilisticProject.Evaluations,
                        formProgress, textualProgress);

                    bandWidth.Stochasts.Add(stochastix);

                    if (probabilisticProject.Evaluations.Count > 0)
                    {
                        nHeaders = probabilisticProject.Evaluations[0].Solicitation.Headers.Length;
                    }

                    index++;
                }

                if (probabilisticProject.Evaluations.Count > 0)
                {
                    for (int i = 0; i < probabilisticProject.Evaluations[0].Solicitation.Headers.Length; i++)
                    {
                        // Stochasts are renamed after the solicitation headers; RunScenario
                        // matches them by these names.
                        bandWidth.Stochasts[i].Name = probabilisticProject.Evaluations[0].Solicitation.Headers[i];
                    }
                }
                probabilisticProject.Succeeded = true;
                return bandWidth;
            }
            catch (Exception e)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, this, e.Message));

                probabilisticProject.Succeeded = false;
                return null;
            }
        }

        /// <summary>
        /// The steps run in order: resolve the proxy, give it an inner model, correlation, progress
        /// and the project, then make it the controller's Model so Run's finally finishes it.
        /// Scenarios are built from the varying parameters and written to the project.
        /// </summary>
        private void BuildScenario()
        {
            try
            {
                LogManager.Add(new LogMessage(LogMessageType.Info, this, "*** START BUILD SCENARIO ***"));
                ProxyModel = GetProxyModel(ProbabilisticProject);
                ProxyModel.Model = GetModel(ProbabilisticProject);
                ProxyModel.SetCorrelation(ProbabilisticProject.VaryingCorrelation);
                ProxyModel.RegisterProgress(Progress);
                ProxyModel.SetProbabilisticProject(ProbabilisticProject);

                this.Model = ProxyModel;
                ProxyModel.BuildScenario(this.ProbabilisticProject.VaryingParameters.ToArray());

                this.ProbabilisticProject.WriteScenarios(ProxyModel);
                LogManager.Add(new LogMessage(LogMessageType.Info, this, "*** END BUILD SCENARIO ***"));
                this.ProbabilisticProject.Succeeded = true;
            }
            catch (Exception e)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, this, e.Message));
                // The error is also added to the project's own Messages.
                this.ProbabilisticProject.Messages.Add(new LogMessage(LogMessageType.Error, this, e.Message));
                this.ProbabilisticProject.Succeeded = false;
            }
        }

        private void BuildProxy()
        {
            try
            {
                LogManager.Add(new LogMessage(LogMessageType.Info, this, "*** START BUILD PROXY TABLE ***"));
                ProxyModel = GetProxyModel(ProbabilisticProject);
                // The "GEOMEC" request id is rewritten to "Geomec" before GetModel looks it up in
                // the library.
                if (ProbabilisticProject.Request.Model == "GEOMEC")
                {
                    ProbabilisticProject.Request.Model = "Geomec";
                }

                ProxyModel.Model = GetModel(ProbabilisticProject);

                ProxyModel.SetCorrelation(ProbabilisticProject.VaryingCorrelation);
                this.Model = ProxyModel;
                ProxyModel.SetProbabilisticProject(this.ProbabilisticProject);
                ProxyModel.RegisterProgress(Progress);
               
                //first build scenario
                ProxyModel.BuildScenario(this.ProbabilisticProject.VaryingParameters.ToArray());
                
                // The progress maximum is reset to the number of proxy tasks, replacing the one
                // GetModel set.
                if (this.formProgressSetMax != null)
                {
                    this.formProgressSetMax(ProxyModel.Tasks.Count);
                }

                // Runs after BuildScenario, which must come first in this workflow.
                ProxyModel.BuildProxy(this.ProbabilisticProject.VaryingParameters.ToArray());

                this.ProbabilisticProject.WriteProxies(ProxyModel);
                LogManager.Add(new LogMessage(LogMessageType.Info, this, "*** END BUILD PROXY TABLE ***"));
                this.ProbabilisticProject.Succeeded = true;
            }
            catch (Exception e)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, this, e.Message));
                this.ProbabilisticProject.Succeeded = false;
            }
        }

        /// <summary>
        /// Has no try/catch of its own, so failures reach Run's catch and leave Calculated false.
        /// </summary>
        private void RunScenario()
        {
            LogManager.Add(new LogMessage(LogMessageType.Info, this, "*** START RUN SCENARIO ***"));
            
            //load the proxies..
            ProxyModel = GetProxyModel(ProbabilisticProject);
            
            // An inner model is loaded only when the request names one; a blank id leaves the
            // proxy with whatever inner model it already has.
            if (!this.ProbabilisticProject.Request.Model.Trim().Equals(""))
            {
                ProxyModel.Model = GetModel(ProbabilisticProject);
            }

            this.Model = ProxyModel;
                
            ProxyModel.SetProbabilisticProject(ProbabilisticProject);
            // The proxy is given the project and connected to it before any scenario is run.
            ProxyModel.Connect(ProbabilisticProject);

            this.ProbabilisticProject.ClearOutput();
            scenarioRunner = GetScenarioRunner();
            scenarioRunner.ScenarioAdded += scenarioRunner_ScenarioAdded;
            // Same copy-then-clear handling for Search as in RunEngine, so the runner keeps the
            // original scenarios.
            List<NumericScenario> scenarios = new List<NumericScenario>();
            scenarios.AddRange(ProbabilisticProject.Scenarios);

            //when searching clear all scenarios...
            if (ProbabilisticProject.ScenarioDefinition.ScenarioType == ScenarioType.Search)
            {
                ProbabilisticProject.Scenarios.Clear();
            }

            // Every scenario is evaluated through the proxy via RunProxyScenario.
            scenarioRunner.RunScenarios(scenarios, RunProxyScenario);

            this.ProbabilisticProject.WriteOutput();

            LogManager.Add(new LogMessage(LogMessageType.Info, this, "*** END RUN SCENARIO ***"));
        }
    }
}
