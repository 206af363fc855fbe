/*
 * Adapts a configurable run model, held in a serialized RunModelContainer, to the probabilistic
 * model interface. Initialize reads key/value arguments to set the Python file, the script, the
 * selected input parameters and the resistance steps. ComputeSolicitation feeds each input vector
 * to the run model, optionally scaling the responses by a trailing model factor, and ComputeLSF
 * turns the solicitation into a z-value. Most properties and calls forward to
 * RunModelContainer.RunModel, so they act on whatever run model the container holds at that
 * moment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Validation;
using Quarovan.Probabilistic.Calculation.Techniques;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation {
	
	public class UserModel : LSFModel, IVisibleEnabled, IProgressibleModel, IPrepareRun {
        public UserModel() {}

		/// <summary>
		/// Arrays parsed from keys ending in "resistance", keyed by the lowercased key. A repeated
		/// key replaces the earlier array.
		/// </summary>
		readonly Dictionary<string, double[]> resistanceSteps = new Dictionary<string, double[]>();
		int maxParallelThreads = 1;

		public override string Name => "UserModel";

		private ModelInfo modelInfo;

		[XmlElement("Model")]
		[XmlOldName(new[] { "RunModelContainer" })]
		[Browsable(false)]
		public RunModelContainer RunModelContainer { get; set; } = new RunModelContainer();
        
		[Validate]
		[Browsable(false)]
		[XmlIgnore]
		public RunModelType RunModelType {
			get { return RunModelContainer.RunModelType; }
			set { RunModelContainer.RunModelType = value; }
		}

		[Validate]
		public Quarovan.Probabilistic.Calculation.RunModels.RunModel RunModel {
			get { return RunModelContainer.RunModel; }
		}

		[XmlOmit(LogMessageType.Debug)]
		public LogMessageType LowestLogMessageType {
			get { return LogManager.LowestLogMessageType; }
			set { LogManager.LowestLogMessageType = value; }
		}

		[Validate]
		public Quarovan.Probabilistic.Calculation.RunModels.RunModelData ModelData {
			get { return RunModelContainer.ModelData; }
		}

		public int MaxParallelThreads {
			get {
				return maxParallelThreads;
			}
			// Publishes BeforeChange and AfterChange around the assignment, even when the value is
			// unchanged.
			set {
				DataEventPublisher.BeforeChange(this, "MaxParallelThreads");
				maxParallelThreads = value;
				DataEventPublisher.AfterChange(this, "MaxParallelThreads");
			}
		}

		public bool CanPrepareRun {
			get {
				return RunModel.CanPrepareRun;
			}
		}

		public override void Initialize(Argument[] modelData, ProbabilisticProject probProject) {
			// First pass. Keys containing "python" or "install" set the Python file and disable
			// Settings, but only for a PythonRunModel. The "parameters" key is split on ';' into
			// the selected inputs.
			foreach (Argument argument in modelData) {
				string key = argument.Key.ToLower();
				if (key.Contains("python") || key.Contains("install")) {
					if (RunModel is Quarovan.Probabilistic.Calculation.RunModels.PythonRunModel) {
						Settings.Enabled = false;
						((Quarovan.Probabilistic.Calculation.RunModels.PythonRunModel)RunModel).PythonFile = new FileInfo(argument.Value);
					}
				} else if (key == "parameters") {
					RunModel.SelectedInputParameters = argument.Value.Split(';');
				}
			}

			// Second pass, run after all first-pass settings are applied. A script name must name
			// an existing file, otherwise FileNotFoundException is thrown, whatever the run model
			// type.
			foreach (Argument argument in modelData) {
				string key = argument.Key.ToLower();
				if (key.Contains("scriptname")) {
					var scriptName = argument.Value;
					if (!File.Exists(scriptName)) {
						throw new FileNotFoundException("Script not found", scriptName);
					}
					if (RunModel is Quarovan.Probabilistic.Calculation.RunModels.PythonRunModel) {
						((Quarovan.Probabilistic.Calculation.RunModels.PythonRunModel)RunModel).ScriptFile = new FileInfo(scriptName);
					}
				} else if (key.ToLower().EndsWith("resistance")) {
					string[] resistanceStrings = argument.Value.Split(';');
					double[] resistanceValues = new double[resistanceStrings.Length];
					for (int i = 0; i < resistanceValues.Length; i++) {
						resistanceValues[i] = Convert.ToDouble(resistanceStrings[i]);
					}
					resistanceSteps[key] = resistanceValues;
				}
			}
		}

		public override void Finish() {
			RunModelContainer.Finish();
		}

		public override ModelInfo GetModelInfo() {
			// Built once and cached, so later changes to MaxParallelThreads or to the run model's
			// parameters are not reflected in the returned info.
			if (modelInfo == null) {
				modelInfo = new ModelInfo(Name, "basic modelinfo for UserModel");
				modelInfo.MaxProcesses = MaxParallelThreads;

				modelInfo.Components.Add(new Component() { Name = "Component", Type = "Type" });
				Component component = modelInfo.Components[0];
				component.ResponseParameters.Add(new ResponseParameter { Name = "Failure mechanism" });

				string[] inputParameters = RunModel.GetInputParametersIncludingModelFactor();
				double[] defaultValues = RunModel.GetDefaultValuesIncludingModelFactor();

				// Names and defaults are paired by index, so the defaults array must be at least
				// as long as the names array.
				for (int i = 0; i < inputParameters.Length; i++) {
					InputParameter inputParameter = new InputParameter();
					inputParameter.Name = inputParameters[i];
					inputParameter.MeanValueActual = defaultValues[i];
					component.InputParameters.Add(inputParameter);
				}

				string[] responseParameters = RunModel.GetResponseParameters();
				foreach (string responseParameter in responseParameters) {
					ResponseValueType responseValueType = new ResponseValueType();
					responseValueType.Name = responseParameter;
					// Each response name becomes a value type of the single "Failure mechanism"
					// parameter.
					component.ResponseParameters[0].ResponseValueTypes.Add(responseValueType);
				}
			}
			return modelInfo;
		}

		public override int GetMaxParallelThreads() {
			// When the run model hides the thread setting, this returns int.MaxValue instead of
			// the stored value.
			return (IsVisible("MaxParallelThreads")) ? MaxParallelThreads : int.MaxValue;
		}

		public override Solicitation ComputeSolicitation(double[] x) {
			string error = null;
			double[] responses;

			// With a model factor, the last element of x is the factor. It is stripped before the
			// run and multiplied into each response; for example, x = {2, 3, 1.1} runs {2, 3}, and
			// a response of 10 becomes 11.
			if (RunModel.ApplyModelFactor) {
				double[] withouModelFactorX = new double[x.Length - 1];
				int i;
				for (i = 0; i < withouModelFactorX.Length; i++) {
					withouModelFactorX[i] = x[i];
				}
				responses = RunModel.GetResponse(withouModelFactorX, ref error);
				for (i = 0; i < responses.Length; i++) {
					responses[i] *= x[x.Length - 1];
				}
				return new Solicitation(RunModelContainer.RunModel.GetResponseParameters(), responses, error);
			} else {
				responses = RunModel.GetResponse(x, ref error);
				return new Solicitation(RunModelContainer.RunModel.GetResponseParameters(), responses, error);
			}
		}

		/// <summary>
		/// The z-value depends only on the solicitation; x is not used.
		/// </summary>
		public override double ComputeLSF(LimitStateFunction responseLimitStateFunction, Solicitation solicitation, double[] x) {
			return responseLimitStateFunction.GetZValue(solicitation);
		}

		public override string[] GetInputParameters() {
			return RunModel.GetInputParametersIncludingModelFactor();
		}

		public override string[] GetResponseParameters() {
			return RunModel.GetResponseParameters();
		}

		public void PrepareRun(double[] x) {
			RunModel.PrepareRun(x);
		}

		public void AfterPrepare() {
			RunModel.AfterPrepare();
		}

		public void RegisterProgress(ProgressDelegate progressDelegate) {
			RunModel.RegisterProgress(progressDelegate);
		}

		public bool IsVisible(string property) {
			// Only the visibility of ModelData and MaxParallelThreads is decided by the run model.
			// Every other property is visible, and IsEnabled reports all properties as enabled.
			switch (property) {
				case "ModelData":
					return RunModel.IsVisible(property);
				case "MaxParallelThreads":
					return RunModel.IsVisible(property);
				default:
					return true;
			}
		}

		public bool IsEnabled(string property) {
			return true;
		}
	}
}
