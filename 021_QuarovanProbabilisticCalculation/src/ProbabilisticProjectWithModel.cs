/*
 * Links a probabilistic project to a user model and keeps the two in step. The project's task (run
 * model, sensitivity, failure or band width) picks which settings object and which of three
 * scenario definitions are active, and all three definitions share the one user model. Change
 * events from the publisher rebuild the parameter list from the run model's input names, reusing
 * earlier stochasts by name. Task results supply the selectable response headers and the low,
 * medium and high sensitivity values. Most of the remaining members answer property-level
 * questions from the editor: which properties to show, their choice lists and their display names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Probabilistic.Calculation.Proxies;
using Quarovan.Probabilistic.Calculation.RunModels;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;
using Quarovan.Standard.Units;
using Quarovan.Standard.Language;
using Quarovan.Standard.Scenarios;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// project containing the variables and a model
    /// </summary>
    public class ProbabilisticProjectWithModel : ProbabilisticProject, IVisibleEnabled, IDescriptive
    {
        /// <summary>
        /// Read-only list whose contents are also exposed through SystemDesignPointsHolder, because
        /// the wrapper copies from it on every read.
        /// </summary>
        [XmlOrder(210), ReadOnly(true)]
        public System.Collections.Generic.List<Realization> SystemDesignPoints { get; }=
            new System.Collections.Generic.List<Realization>();
        /// <summary>
        /// Settings used by the RunModel and Failure tasks and by any task without its own case;
        /// see ProbabilisticInfo.
        /// </summary>
        [XmlOrder(21)]
        public ProbabilisticSettings DesignPointProbabilisticInfo { get; set; } = new ProbabilisticSettings(ProbabilisticOutputType.DesignPoint);
        /// <summary>
        /// Settings used only while the task is BandWidth.
        /// </summary>
        [XmlOrder(22)] public ProbabilisticSettings BandWidthProbabilisticInfo { get; set; } =
            new ProbabilisticSettings (ProbabilisticOutputType.BandWidth);
        /// <summary>
        /// Source of ProxyModel; the proxy visibility checks in IsVisible read its
        /// ApproximationMethod.
        /// </summary>
        [XmlOrder(28)] public ProxyDefinition ProxyDefinition { get; set;  } =
            new ProxyDefinition ();

        /// <summary>
        /// Its Project is set to this project in the constructor, so replacing the set through the
        /// setter does not set the back-reference.
        /// </summary>
        [XmlOrder(40)]
        public RealizationSet RealizationSet { get; set; } = new RealizationSet();
        /// <summary>
        /// Like RealizationSet, gets its Project back-reference only in the constructor.
        /// </summary>
        [XmlOrder(401)]
        public ZEvaluationSet EvaluationSet { get; set; } = new ZEvaluationSet();

        /// <summary>
        /// Backing field for CurrentDesignPoint; while null, the getter falls back to DesignPoint.
        /// </summary>
        private Realization currentDesignPoint ;
        /// <summary>
        /// Backing field for CurrentProxyParameter; the getter clears it whenever it is no longer
        /// among the proxy model's response parameters.
        /// </summary>
        private ProxyResponseParameter currentProxyParameter;
        private Realization currentSystemDesignPoint;
        /// <summary>
        /// Backing field for ProbabilisticTask; it decides which settings and scenario definition
        /// are active.
        /// </summary>
        private ProbabilisticTask probabilisticTask;
        /// <summary>
        /// Backing field for Interrupted; setting it to true also clears Calculating.
        /// </summary>
        private bool interrupted;
        /// <summary>
        /// Per-project instance read and written by BandWidthDefinition, separate from the static
        /// StochastDefaultValues.Definition that the Definition property uses.
        /// </summary>
        private readonly StochastDefaultValues definition = new StochastDefaultValues();
       
        /// <summary>
        /// Refilled by UpdateSensitivityTasks each time the sensitivity response is set; it is
        /// cleared first, so stale rows never remain.
        /// </summary>
        private readonly System.Collections.Generic.List<ModelTaskValue> modelTaskValues = new System.Collections.Generic.List<ModelTaskValue>();
        /// <summary>
        /// Its Project is set in the constructor; without that, reading its
        /// ContributingRealizations would fail.
        /// </summary>
        private readonly DesigPointsWrapper systemDesignPointsHolder = new DesigPointsWrapper();

        /// <summary>
        /// Stochasts removed from Parameters during a rebuild. UpdateInputParameters looks here by
        /// name, so a parameter that disappears from the model and later returns gets back its
        /// earlier object.
        /// </summary>
        private readonly System.Collections.Generic.List<Stochast> existingParameters = new System.Collections.Generic.List<Stochast>();

        /// <summary>
        /// One scenario definition per task. Each is tied to the current user model in the
        /// constructor and again by the UserModel and definition setters.
        /// </summary>
        private ScenarioDefinition bandWidthScenarioDefinition = new ScenarioDefinition(ProbabilisticOutputType.BandWidth);
        /// <summary>
        /// Its Stochasts list is pointed at Parameters whenever CorrelationMatrix is read.
        /// </summary>
        private CorrelationMatrix correlationMatrix = new CorrelationMatrix();
        /// <summary>
        /// Derived view over the varying and fully correlated parameters; its IndexMatrix is set
        /// lazily to the full CorrelationMatrix.
        /// </summary>
        private CorrelationMatrix varyingCorrelationMatrix = new CorrelationMatrix();
        private ScenarioDefinition designPointScenarioDefinition = new ScenarioDefinition(ProbabilisticOutputType.DesignPoint);
        private ScenarioDefinition modelScenarioDefinition = new ScenarioDefinition(ProbabilisticOutputType.Model);
        /// <summary>
        /// Response header names chosen by the user. Their getters replace them with a valid
        /// header, or an empty string, whenever the current task results lack the stored name.
        /// </summary>
        private string sensitivityResponse = string.Empty;
        private string runModelResponse = string.Empty;
        private UserModel userModel = new UserModel();

        public ProbabilisticProjectWithModel()
        {
            // New projects start with a compiled run model; the user model is then shared with all
            // three scenario definitions so each task sees the same model.
            userModel.RunModelContainer.RunModelType = RunModelType.Compiled;
            modelScenarioDefinition.UserModel = userModel;
            designPointScenarioDefinition.UserModel = userModel;
            bandWidthScenarioDefinition.UserModel = userModel;
            // Back-references set here, before any event can arrive, because the wrapper and both
            // sets call back into this project.
            systemDesignPointsHolder.Project = this;
            this.RealizationSet.Project = this;
            this.EvaluationSet.Project = this;
            // The publisher holds these handlers weakly, so a project no longer in use is still
            // collected.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            // List modifications are routed to the same handler as property changes, so edits to
            // parameter-template lists also rebuild the parameters.
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
        }

        /*
         * Properties which depend on the context of the probabilistic project
         */

        [XmlIgnore]
        public override ProbabilisticSettings ProbabilisticInfo
        {
            get
            {
                // Only BandWidth selects its own settings. RunModel, Failure and every other task,
                // Sensitivity included, share the design point settings.
                switch (probabilisticTask)
                {
                    case ProbabilisticTask.RunModel:
                    case ProbabilisticTask.Failure:
                        return DesignPointProbabilisticInfo;
                    case ProbabilisticTask.BandWidth:
                        return BandWidthProbabilisticInfo;
                    default:
                        return DesignPointProbabilisticInfo;
                }
            }
        }

        [XmlIgnore]
        [Validate]
        public override ScenarioDefinition ScenarioDefinition
        {
            get
            {
                // Returns null for tasks without a scenario definition, such as Sensitivity, so
                // callers must check before use, as UpdateInputParameters and GetName do.
                switch (this.ProbabilisticTask)
                {
                    case ProbabilisticTask.RunModel:
                        return modelScenarioDefinition;
                    case ProbabilisticTask.Failure:
                        return designPointScenarioDefinition;
                    case ProbabilisticTask.BandWidth:
                        return bandWidthScenarioDefinition;
                    default:
                        return null;
                }
            }
        }

        /*
         * Properties which depend on the underlying model
         */

        [Validate]
        [XmlOrder(8)]
        public UserModel UserModel
        {
            get { return userModel; }
            // Pushes the new model into all three scenario definitions, so switching task never
            // exposes a definition bound to the old model.
            set
            {
                userModel = value;
                modelScenarioDefinition.UserModel = value;
                designPointScenarioDefinition.UserModel = value;
                bandWidthScenarioDefinition.UserModel = value;
            }
        }

        /// <summary>
        /// Calls GetProxyModel on every read rather than caching the result.
        /// </summary>
        public ProxyModel ProxyModel => this.ProxyDefinition.GetProxyModel();

        /*
         * Properties which depend on the underlying project and may have impact on what must be shown
         */

        [XmlOrder(30)]
        public ProbabilisticTask ProbabilisticTask
        {
            get { return probabilisticTask; }
            set
            {
                // The value is bracketed by BeforeChange and AfterChange. The AfterChange handler
                // then republishes ProbabilisticInfo, because the settings object that property
                // returns depends on the task.
                DataEventPublisher.BeforeChange(this, "ProbabilisticTask");
                probabilisticTask = value;
                DataEventPublisher.AfterChange(this, "ProbabilisticTask");
            }
        }

        [ReadOnly(true), XmlOmit(0), XmlOrder(100)]
        public virtual System.Collections.Generic.List<ModelTaskValue> ModelTaskValues => modelTaskValues;

        public string SensitivityResponse
        {
            get
            {
                // Reading normalises the stored name against the current task headers and writes
                // the result back, so the stored value follows the results. For example, with
                // headers [Q, H] and a stored value of X, the getter returns and keeps Q.
                sensitivityResponse = GetValidResponse(Tasks, sensitivityResponse);
                return sensitivityResponse;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SensitivityResponse");
                sensitivityResponse = value;
                // The value is stored before the tasks are updated, because UpdateSensitivityTasks
                // reads SensitivityResponse to find the response column.
                UpdateSensitivityTasks();
                DataEventPublisher.AfterChange(this, "SensitivityResponse");
            }
        }

        public string RunModelResponse
        {
            get
            {
                runModelResponse = GetValidResponse(RunModelTasks, runModelResponse);
                return runModelResponse;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "RunModelResponse");
                runModelResponse = value;
                // Same order as SensitivityResponse: store the value first, then let
                // UpdateRunModelTasks look it up among the headers.
                UpdateRunModelTasks();
                DataEventPublisher.AfterChange(this, "RunModelResponse");
            }
        }

        [XmlIgnore]
        public ProxyResponseParameter CurrentProxyParameter
        {
            get
            {
                // A parameter that has left the proxy model is dropped first, so the fallback
                // below can replace it with the first remaining one; with no response parameters
                // the result is null.
                if ( !ProxyModel.ResponseParameters.Contains(currentProxyParameter) )
                {
                    currentProxyParameter = null;
                }
                if ( currentProxyParameter == null && ProxyModel.ResponseParameters.Count > 0 )
                {
                    currentProxyParameter = ProxyModel.ResponseParameters[0];
                }
                return currentProxyParameter;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "CurrentProxyParameter");
                currentProxyParameter = value;
                DataEventPublisher.AfterChange(this, "CurrentProxyParameter");
            }
        }

        /// <summary>
        /// Follows CurrentProxyParameter, so it depends on the proxy model having at least one
        /// response parameter.
        /// </summary>
        [XmlIgnore]
        public IList<ProxyEvaluation> ProxyEvaluations => CurrentProxyParameter.ProxyEvaluations;

        /*
         * Visual properties, which should eventually disappear
         */
        public bool DisplayModel => true;
        public bool DisplayModelData => UserModel.IsVisible("ModelData");
        public bool DisplayVariables => true;
        public bool DisplayRunModel => ProbabilisticTask == ProbabilisticTask.RunModel;
        public bool DisplaySensitivity => ProbabilisticTask == ProbabilisticTask.Sensitivity;
        public bool DisplayCalculationOptions => ProbabilisticTask == ProbabilisticTask.Sensitivity ||
                                   ProbabilisticTask == ProbabilisticTask.Failure ||
                                   ProbabilisticTask == ProbabilisticTask.BandWidth ||
                                   ProbabilisticTask == ProbabilisticTask.RunModel;
        public bool DisplayFailure => ProbabilisticTask == ProbabilisticTask.Failure;
        public bool DisplayBandWidth => ProbabilisticTask == ProbabilisticTask.BandWidth;
        public bool DisplayEvaluations => ProbabilisticTask == ProbabilisticTask.Sensitivity ||
                                  ProbabilisticTask == ProbabilisticTask.Failure ||
                                  ProbabilisticTask == ProbabilisticTask.BandWidth ||
                                  ProbabilisticTask == ProbabilisticTask.RunModel;
        /// <summary>
        /// Tasks are shown only while a run is in progress or after an interruption, and only when
        /// the run model is a ManualRunModel.
        /// </summary>
        public bool DisplayTasks => (Interrupted || Calculating) && userModel.RunModel as ManualRunModel != null;

        /// <summary>
        /// Requires more than one system design point; with a single point there is nothing to pick
        /// between.
        /// </summary>
        public bool DisplaySystemDesignPoints => ProbabilisticTask == ProbabilisticTask.Failure && SystemDesignPoints.Count > 1;


        /*
         * User interface additional properties
         */

        [XmlOrder(24)]
        public ScenarioDefinition ModelScenarioDefinition
        {
            get { return modelScenarioDefinition; }
            // The incoming definition is bound to the current user model. A later UserModel
            // assignment rebinds it again.
            set
            {
                modelScenarioDefinition = value;
                modelScenarioDefinition.UserModel = this.UserModel;
            }
        }
        
        [XmlOrder(21)]
        public ScenarioDefinition DesignPointScenarioDefinition
        {
            get { return designPointScenarioDefinition; }
            set
            {
                designPointScenarioDefinition = value;
                designPointScenarioDefinition.UserModel = this.UserModel;
            }
        }


        [XmlOrder(25)]
        public ScenarioDefinition BandWidthScenarioDefinition
        {
            get { return bandWidthScenarioDefinition; }
            set
            {
                bandWidthScenarioDefinition = value;
                bandWidthScenarioDefinition.UserModel = this.UserModel;
            }
        }

        [XmlIgnore, Browsable(false)]
        public Realization CurrentDesignPoint
        {
            // While no point has been chosen, falls back to DesignPoint and keeps it. After that,
            // the stored point stays until it is set explicitly, even if DesignPoint changes.
            get
            {
                if (currentDesignPoint == null && DesignPoint != null)
                {
                    currentDesignPoint = DesignPoint;
                }
                return currentDesignPoint;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "CurrentDesignPoint");
                currentDesignPoint = value;
                DataEventPublisher.AfterChange(this, "CurrentDesignPoint");
            }
        }

        [XmlIgnore, Browsable(false)]
        public Realization CurrentSystemDesignPoint
        {
            // Uses the same fallback to DesignPoint as CurrentDesignPoint, not a member of
            // SystemDesignPoints.
            get
            {
                if (currentSystemDesignPoint == null && DesignPoint != null)
                {
                    currentSystemDesignPoint = DesignPoint;
                }
                return currentSystemDesignPoint;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "CurrentSystemDesignPoint");
                currentSystemDesignPoint = value;
                DataEventPublisher.AfterChange(this, "CurrentSystemDesignPoint");
            }
        }

        [Browsable(false), Validate, XmlOrder(11)]
        public CorrelationMatrix CorrelationMatrix
        {
            // Re-points the matrix at Parameters only when the reference differs, so the matrix
            // follows a replaced parameter list on the next read.
            get { if (correlationMatrix.Stochasts != Parameters)
            {
                correlationMatrix.Stochasts = Parameters;
            }
                return correlationMatrix; }
            set { correlationMatrix = value;}
        }

        [Browsable(false), XmlIgnore]
        public CorrelationMatrix VaryingCorrelationMatrix
        {
            get
            {
                // IndexMatrix is assigned only once, on first read. A later replacement of
                // CorrelationMatrix through its setter is not picked up here.
                if (varyingCorrelationMatrix.IndexMatrix == null)
                {
                    varyingCorrelationMatrix.IndexMatrix = this.CorrelationMatrix;
                }
                if (varyingCorrelationMatrix.Stochasts != VaryingAndFullyCorrelatedParameters)
                {
                    varyingCorrelationMatrix.Stochasts = VaryingAndFullyCorrelatedParameters;
                }
                return varyingCorrelationMatrix;
            }
            set { varyingCorrelationMatrix = value; }
        }


        /// <summary>
        /// Limited to 0.001 through 0.5 and stored in the per-project defaults instance, not in the
        /// static defaults exposed by Definition.
        /// </summary>
        [Minimum(0.001, false, 0.000001)]
        [Maximum(0.5, false, 0.000001)]
        [Format("F3")]
        [NotClear]
        public double BandWidthDefinition
        {
            get { return definition.LowDefinition; }
            set { definition.LowDefinition = value; }
        }
        
        [Validate]
        [XmlOrder(35)]
        public StochastDefaultValues Definition
        {
            // Reads and writes a static value, so every project sees and changes the same
            // defaults.
            get { return StochastDefaultValues.Definition; }
            set { StochastDefaultValues.Definition = value; }
        }

        [XmlOrder(150)]
        public Realization SystemDesignPointsHolder => systemDesignPointsHolder;

        public bool Interrupted
        {
            get => interrupted;
            // Interruption ends the calculating state. Clearing Interrupted leaves Calculating
            // unchanged, so a new run must set Calculating itself.
            set
            {
                interrupted = value;
                if (interrupted)
                {
                    Calculating = false;
                }
            }
        }

        [XmlIgnore] public bool Calculating { get; set; }

        /*
         * Updates related to user input
         */

        public void UpdateRunModelTasks()
        {
            // Points DisplayIndex at the column of the first run-model task whose header equals
            // RunModelResponse. If several headers match, the last one wins; if none match,
            // DisplayIndex keeps its previous value.
            if (RunModelTasks.Count > 0)
            {
                for (int i = 0; i < RunModelTasks[0].Result.Headers.Length; i++)
                {
                    if (RunModelTasks[0].Result.Headers[i].Equals(this.RunModelResponse))
                    {
                        DisplayIndex = i;
                    }
                }
            }
        }

        public void UpdateSensitivityTasks()
        {
            // The list is cleared first, so with no tasks or no result values it ends up empty.
            modelTaskValues.Clear();
            if (Tasks.Count > 0)
            {
                // If the chosen header is absent, index 0 is used. Reading SensitivityResponse
                // already maps an unknown name to the first header, which is also index 0.
                int responseIndex = 0;
                for (int i = 0; i < Tasks[0].Result.Headers.Length; i++)
                {
                    if (Tasks[0].Result.Headers[i].Equals(this.SensitivityResponse))
                    {
                        responseIndex = i;
                    }
                }
                for (int i = 0; i < VaryingParameters.Count; i++)
                {
                    // The first task supplies Medium for every parameter. For example, with
                    // varying parameters A and B and tasks for base, A down, A up and B down, only
                    // A gets an entry, because B has no upward task.
                    if (Tasks[0].Result.Values.Length != 0)
                    {
                        ModelTaskValue modelTaskValue = new ModelTaskValue(VaryingParameters[i].Name);
                        modelTaskValue.Medium = Tasks[0].Result.Values[responseIndex];
                        // Low and High come from the tasks that move only parameter i down or up.
                        // A parameter without such a task gets no entry.
                        ModelTask lowTask = FindMatchingTask(i, ProxyDirection.P10);
                        ModelTask highTask = FindMatchingTask(i, ProxyDirection.P90);
                        if (lowTask == null || highTask == null)
                        {
                            continue;
                        }
                        modelTaskValue.Low = lowTask.Result.Values[responseIndex];
                        modelTaskValue.High = highTask.Result.Values[responseIndex];
                        modelTaskValues.Add(modelTaskValue);
                    }
                }
            }
        }

        [Validate]
        public ValidationResult[] ValidateModel()
        {
            System.Collections.Generic.List<ValidationResult> validationResults = new System.Collections.Generic.List<ValidationResult>();
            // Default is placed first but still covers every task except RunModel. RunModel needs
            // any parameter, while the other tasks need at least one varying parameter.
            switch (ProbabilisticTask)
            {
                default:
                    if (VaryingParameters.Count == 0)
                        validationResults.Add(new ValidationResult(ValidationResultType.Error,
                            LocalizationManager.GetTranslatedText(this, "AtLeastOneVaryingParameter")));
                    break;
                case ProbabilisticTask.RunModel:
                    if (Parameters.Count == 0)
                        validationResults.Add(new ValidationResult(ValidationResultType.Error,
                            LocalizationManager.GetTranslatedText(this, "AtLeastOneParameter")));
                    break;
            }
            // Checked apart from the switch, so a Failure project can return both the
            // varying-parameter and the limit-state-function errors.
            if (ProbabilisticTask == ProbabilisticTask.Failure && LimitStateFunctions.Count == 0)
                validationResults.Add(new ValidationResult(ValidationResultType.Error,
                    LocalizationManager.GetTranslatedText(this, "AtLeastOneLimitStateFunction")));

            return validationResults.ToArray();
        }

        public override void FillScenarios(IModel model, List<ProbabilisticScenario> steps)
        {
            // Needs a non-null ScenarioDefinition, which holds only for the RunModel, Failure and
            // BandWidth tasks. A single scenario replaces whatever steps were passed in with one
            // plain scenario.
            if (ScenarioDefinition.ScenarioType == ScenarioType.Single)
            {
                steps.Clear();
                steps.Add(new ProbabilisticScenario());
                return;
            }

            Stochast stochast = Parameters.Find(p => p.Name == ScenarioDefinition.Parameter);

            // Each existing step is multiplied by the definition's steps. For example, 2 incoming
            // steps and 3 step values give 6 clones, grouped by the original step, each carrying
            // the step value and its index i. With an unknown parameter or at most one step, steps
            // is left as passed in.
            if (stochast != null && ScenarioDefinition.GetStepCount() > 1)
            {
                 System.Collections.Generic.List<ProbabilisticScenario> current = new System.Collections.Generic.List<ProbabilisticScenario>();
                 current.AddRange(steps);
                steps.Clear();
                foreach (var step in current)
                {
                    for (int i = 0; i < ScenarioDefinition.GetStepCount(); i++)
                    {
                        ProbabilisticScenario clone = (ProbabilisticScenario) step.Clone();
                        clone.AddScenarioItem(stochast, ScenarioDefinition.Property, ScenarioDefinition.GetValue(i), stochast.Name, i);
                        steps.Add(clone);
                    }
                }
            }
        }

        public override ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "RunModelResponse":
                    // No choices are offered during an interruption or before the first task has a
                    // result; otherwise the choices are that result's column headers.
                    if (Interrupted || RunModelTasks.Count <= 0 || RunModelTasks[0].Result == null)
                    {
                        return null;
                    }
                    return RunModelTasks[0].Result.Headers;
                case "SensitivityResponse":
                    if (Interrupted || Tasks.Count <= 0 || Tasks[0].Result == null)
                    {
                        return null;
                    }
                    return Tasks[0].Result.Headers;
                case "CurrentProxyParameter":
                    // Snapshot of the proxy model's response parameters at the time of the call.
                    return this.ProxyModel.ResponseParameters.ToArray();
                default:
                    return base.GetDomain(property);
            }
        }

        public string GetName(string property)
        {
            switch (property)
            {
                // Labels the scenario axis with the parameter the active scenario definition
                // varies, or an empty string when the task has none.
                case "XScenario":
                    if (ScenarioDefinition == null)
                    {
                        return string.Empty;
                    }
                    return ScenarioDefinition.Parameter;
                case "R0":
                    return this.RunModelResponse;
                case "Low":
                case "Medium":
                case "High":
                    // Low, Medium and High are named after the sensitivity response only in the
                    // Sensitivity task; otherwise the break falls through to null.
                    if (this.ProbabilisticTask == ProbabilisticTask.Sensitivity)
                    {
                        return this.SensitivityResponse;
                    }
                    break;
                case "NumericIdentifier":
                    // Always uses the design point scenario definition, whatever the task.
                    return DesignPointScenarioDefinition.Parameter;
            }
            return null;
        }

        public string GetDescription(string property)
        {
            return null;
        }

        public string GetCategory(string property)
        {
            return null;
        }

        public string GetFormat(string property)
        {
            return null;
        }

        public Impact? GetImpact(string property)
        {
            return null;
        }

        public UnitType? GetUnit(string property)
        {
            // Every property is reported as unitless.
            return UnitType.None;
        }

        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "DisplayModel":
                    return DisplayModel;
                case "DisplayVariables":
                    return DisplayVariables;
                case "DisplayRunModel":
                    return DisplayRunModel;
                case "DisplaySensitivity":
                    return DisplaySensitivity;
                case "DisplayCalculationOptions":
                    return DisplayCalculationOptions;
                case "DisplayFailure":
                    return DisplayFailure;
                case "DisplayBandWidth":
                    return DisplayBandWidth;
                case "DisplayEvaluations":
                    return DisplayEvaluations;
                case "DisplayTasks":
                    return DisplayTasks;
                case "DisplaySystemDesignPoints":
                    return DisplaySystemDesignPoints;
                case "LimitStateFunctions":
                    return this.ProbabilisticTask == ProbabilisticTask.Failure;
                case "ProbabilisticInfo":
                    return this.ProbabilisticTask == ProbabilisticTask.Failure ||
                           this.ProbabilisticTask == ProbabilisticTask.BandWidth;
                case "Definition":
                    return this.ProbabilisticTask == ProbabilisticTask.Sensitivity ||
                           this.ProbabilisticTask == ProbabilisticTask.BandWidth;
                case "ProxyDefinition":
                    return this.ProbabilisticTask == ProbabilisticTask.Failure ||
                           this.ProbabilisticTask == ProbabilisticTask.BandWidth;
                case "ScenarioDefinition":
                    return this.ProbabilisticTask == ProbabilisticTask.Failure ||
                           this.ProbabilisticTask == ProbabilisticTask.BandWidth ||
                           this.ProbabilisticTask == ProbabilisticTask.RunModel;
                case "SensitivityResponse":
                    // The sensitivity response chooser appears as soon as any task exists,
                    // whatever the current task.
                    return this.Tasks.Count > 0;
                case "CurrentProxyParameter":
                    // Requires the Failure task, a proxy approximation and at least one proxy
                    // response parameter, so CurrentProxyParameter is non-null whenever this is
                    // visible.
                    return this.ProbabilisticTask == ProbabilisticTask.Failure
                           && this.ProxyDefinition.ApproximationMethod == ApproximationMethod.Proxy
                           && this.ProxyModel != null && ProxyModel.ResponseParameters.Count > 0;
                case "ProxyEvaluations":
                    return this.ProbabilisticTask == ProbabilisticTask.Failure 
                           && this.ProxyDefinition.ApproximationMethod == ApproximationMethod.Proxy
                           && this.ProxyModel != null && ProxyModel.ResponseParameters.Count > 0;
            }
            // Properties not listed are always visible.
            return true;
        }

        public bool IsEnabled(string property)
        {
            return true;
        }

        void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            // Any selected realization becomes the current design point. It also becomes the
            // current system design point only when it belongs to SystemDesignPoints.
            if (sender is Realization)
            {
                Realization designPoint = (Realization) sender;

                if (SystemDesignPoints.Contains(designPoint))
                {
                    this.CurrentSystemDesignPoint = designPoint;
                }
                this.CurrentDesignPoint = (Realization) sender;
            }
        }

        void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Changes to the run model, parameter templates or model input data rebuild the
            // parameters. The three properties CleanUpFiles, RunSameDirectory and RunDirectoryInfo
            // are excluded and leave the parameters untouched.
            if (sender == this.UserModel.RunModel
                || sender is ParameterTemplate
                || sender is System.Collections.Generic.List<ParameterTemplate>
                || sender is IList<ParameterTemplate>
                || sender is RunModelData
                || sender is IInputModelData)
            {
                if (e.Property != "CleanUpFiles" &&
                    e.Property != "RunSameDirectory" &&
                    e.Property != "RunDirectoryInfo")
                {
                    UpdateInputParameters();
                }
            }

            // Switching the run model type replaces the model that supplies the input names, so
            // the parameters are rebuilt.
            if (sender == this.UserModel && e.Property == "RunModelType")
            {
                UpdateInputParameters();
            }

            if ((sender is RunModelData) && (e.Property == "Runs"))
            {
                UpdateInputParameters();
            }

            if (sender == this && e.Property == "ProbabilisticTask")
            {
                DataEventPublisher.AfterChange(ProbabilisticInfo);
            }

            // A change to the limit state function list is republished as a change of
            // ProbabilisticInfo.
            if (sender == this.LimitStateFunctions)
            {
                DataEventPublisher.AfterChange(ProbabilisticInfo);
            }

            // A change of the model data marks the selected evaluation as changed, if one is
            // selected.
            if (sender == this.UserModel.ModelData && SelectedEvaluation != null)
            {
                DataEventPublisher.AfterChange(SelectedEvaluation);
            }

        }

        private void UpdateInputParameters()
        {
            // Executable run models rebuild even when IsValid fails. Any other invalid model
            // clears the parameters instead.
            if (this.UserModel.RunModel.IsValid() || UserModel.RunModel is ExecutableRunModel)
            {
                DataEventPublisher.BeforeChange(Parameters);

                // Store current stochasts in the existing-stochasts list
                foreach (Stochast st in Parameters)
                {
                    // All current stochasts go into the cache before the list is cleared, so none
                    // is lost while names are matched.
                    if (!existingParameters.Contains(st))
                    {
                        existingParameters.Add(st);
                    }
                }
                Parameters.Clear();

                string[] parameterNames = this.UserModel.RunModel.GetInputParametersIncludingModelFactor();

                for (int j = 0; j < parameterNames.Length; j++)
                {
                    // Matching ignores a leading Run1. on either side. For example, a stochast
                    // named Run1.Depth is reused for input Depth and renamed Depth.
                    Stochast st = existingParameters.FirstOrDefault(p =>
                        StochastMatchesName(p, parameterNames[j]));

                    if (st != null)
                    {
                        // the parameter was used before, rename and recycle
                        existingParameters.Remove(st);
                        st.Name = parameterNames[j];
                    }
                    else
                    {
                        // create a new parameter
                        st = new Stochast();
                        st.Name = parameterNames[j];
                        // New stochasts start with the run model's base-case value for that input
                        // as their mean.
                        st.Mean = this.UserModel.RunModel.GetBasecase(parameterNames[j]);
                    }

                    Parameters.Add(st);
                }

                // Both lists are reported, because changing Parameters can also change
                // VaryingParameters.
                DataEventPublisher.DataListModified(Parameters);
                DataEventPublisher.DataListModified(VaryingParameters);
            }
            else
            {
                DataEventPublisher.BeforeChange(Parameters);
                Parameters.Clear();
                DataEventPublisher.DataListModified(Parameters);
                DataEventPublisher.DataListModified(VaryingParameters);
            }

            // The active scenario definition is checked against the new list, since its chosen
            // parameter may no longer exist.
            if (this.ScenarioDefinition != null)
            {
                this.ScenarioDefinition.CheckInputParameter(Parameters);
            }
        }

        private bool StochastMatchesName(Stochast stochast, string name)
        {
            // Strips only one leading Run1. prefix from each name before comparing them exactly
            // and case-sensitively.
            string stochastName = stochast.Name.StartsWith("Run1.") ? stochast.Name.Substring("Run1.".Length) : stochast.Name;
            string parameterName = name.StartsWith("Run1.") ? name.Substring("Run1.".Length) : name;
            return stochastName == parameterName;
        }

        /// <summary>
        /// Returns the first task whose U vector is zero everywhere except position i. P10 requires
        /// a negative value there; any other direction requires a positive one. For example, with i
        /// = 1, U = [0, -1, 0] matches P10 and U = [0, 1, 0] matches P90. Tasks with a null U are
        /// skipped, and null is returned when none match.
        /// </summary>
        private ModelTask FindMatchingTask(int i, ProxyDirection proxyDirection)
        {
            foreach (ModelTask task in Tasks)
            {
                if (task.U != null)
                {
                    bool matches = true;
                    for (int j = 0; j < task.U.Length; j++)
                    {
                        if (j == i)
                        {
                            switch (proxyDirection)
                            {
                                case ProxyDirection.P10:
                                    matches &= task.U[j] < 0;
                                    break;
                                default:
                                    matches &= task.U[j] > 0;
                                    break;
                            }
                        }
                        else
                        {
                            matches &= task.U[j] == 0;
                        }
                    }
                    if (matches)
                    {
                        return task;
                    }
                }
            }
            return null;
        }

        string GetValidResponse(IList<ModelTask> responseTasks, string current)
        {
            // Keeps the current name if it is a header of the first task's result, otherwise falls
            // back to the first header. An empty string is returned when interrupted, when there
            // is no result or when the header list is empty.
            if (responseTasks.Count > 0 && !Interrupted && responseTasks[0].Result != null)
            {
                for (int i = 0; i < responseTasks[0].Result.Headers.Length; i++)
                {
                    if (responseTasks[0].Result.Headers[i].Equals(current))
                    {
                        return current;
                    }
                }
                if (responseTasks[0].Result.Headers.Length != 0)
                {
                    return responseTasks[0].Result.Headers[0];
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Realization whose contributing realizations are always the owning project's current system
    /// design points. It is exposed as SystemDesignPointsHolder so the system points appear as
    /// children of a single node.
    /// </summary>
    internal class DesigPointsWrapper : Realization
    {
        private ProbabilisticProjectWithModel project;

        private readonly System.Collections.Generic.List<Realization> contributingRealizations = new System.Collections.Generic.List<Realization>();

        [Child(true, true)]
        public override System.Collections.Generic.List<Realization> ContributingRealizations
        {
            get
            {
                // Refilled from the project on every read and returned as the same list instance,
                // so earlier references see the refreshed contents. The Project setter must have
                // run first.
                contributingRealizations.Clear();
                contributingRealizations.AddRange(project.SystemDesignPoints);
                return contributingRealizations;
            }
        }

        public ProbabilisticProjectWithModel Project
        {
            set { project = value; }
        }
    }

    /// <summary>
    /// Numeric scenario that can also hold the design point and model task it relates to.
    /// FillScenarios creates these by cloning.
    /// </summary>
    public class ProbabilisticScenario : NumericScenario
    {
        public Realization DesignPoint { get; set; }
        
        public ModelTask Task { get; set; }
    }
}
