/*
 * Holds user-written model code, its language and named input and output parameters, and keeps a
 * compiled IModel in step with them. Changing the source, the language or either parameter list,
 * or a Name change published by any CompiledRunModelParameter, recompiles through CSModel or
 * PythonModel and stores the model together with the messages that Validate returns. While event
 * publishing is stopped, setters and list handlers skip compiling, and Validate and
 * GetResponseParameters then compile on demand. A Python model whose script is no longer available
 * is compiled again before use.
 */
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    public class CompiledRunModel: RunModel
    {
        private readonly CSModel csModel = new CSModel();
        private readonly DelegatedList<CompiledRunModelParameter> inputParameters = new DelegatedList<CompiledRunModelParameter>();
        private readonly DelegatedList<CompiledRunModelParameter> outputParameters = new DelegatedList<CompiledRunModelParameter>();
        private CompileLanguageType language;
        private IModel model;
        /// <summary>
        /// Messages of the last compilation; an empty array together with no model is read as not
        /// yet compiled by Validate and GetResponseParameters.
        /// </summary>
        private ValidationResult[] compilationResults = new ValidationResult[] { };
        private string sourceCode = string.Empty;
        [Browsable(false)]
        public PythonModel PythonModel { get; } = new PythonModel();

        public CompiledRunModel()
        {
            // List changes go to handlers that name a blank new parameter and recompile.
            inputParameters.AddMethod = AddInputParameter;
            inputParameters.DeleteMethod = AddInputParameter;
            outputParameters.AddMethod = AddOutputParameter;
            outputParameters.DeleteMethod = AddOutputParameter;
            // Subscribes to the shared publisher, through which parameters report their Name
            // changes.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        [NotClear]
        public string SourceCode
        {
            get { return sourceCode; }
            set
            {
                // Unchanged text is ignored, so assigning the same source again neither publishes
                // nor recompiles.
                if (sourceCode != value)
                {
                    DataEventPublisher.BeforeChange(this, "SourceCode");
                    sourceCode = value;
                    if (!DataEventPublisher.IsDataEventPublishStopped)
                    {
                        Compile();
                    }
                    DataEventPublisher.AfterChange(this, "SourceCode");
                }
            }
        }

        public IList<CompiledRunModelParameter> InputParameters
        {
            get { return inputParameters; }
        }

        public IList<CompiledRunModelParameter> OutputParameters
        {
            get { return outputParameters; }
        }

        public CompileLanguageType Language
        {
            get { return language; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Language");
                language = value;
                if (!DataEventPublisher.IsDataEventPublishStopped)
                {
                    Compile();
                }
                DataEventPublisher.AfterChange(this, "Language");
            }
        }

        [Validate]
        public ValidationResult[] Validate()
        {
            // Compiles once on demand when nothing has been compiled yet; a failed compile leaves
            // messages, so it is not retried here.
            if (model == null && compilationResults.Length == 0 && !string.IsNullOrWhiteSpace(sourceCode))
            {
                Compile();
            }

            return compilationResults;
        }

        public override bool IsValid()
        {
            return model != null;
        }

        public override string[] GetInputParameters()
        {
            if (model != null)
            {
                AwakeModel();
                return model.GetInputParameters();
            }
            return new string[] { };
        }

        public override string[] GetResponseParameters()
        {
            // Only the messages are checked here, so a blank source, which Compile skips, is tried
            // again on each call at no cost.
            if (model == null && compilationResults.Length == 0)
            {
                Compile();
            }

            if (model != null)
            {
                AwakeModel();
                return model.GetResponseParameters();
            }
            return new string[] { };
        }

        public override double[] GetResponse(double[] x, ref string location)
        {
            return model.ComputeSolicitation(x).Values;
        }

        public override void StopServer()
        {
            // Only the Python side has a server to stop.
            PythonModel.StopServer();
        }

        public override bool IsVisible(string property)
        {
            switch(property)
            {
                // The PythonModel and CSModel views are shown only for the matching language.
                case "PythonModel":
                    return Language == CompileLanguageType.Python;

                case "CSModel":
                    return Language == CompileLanguageType.CSharp;

                default:
                    return base.IsVisible(property);
            }
        }

        public override ICollection GetDomain(string property)
        {
            return base.GetDomain(property);
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Only parameter senders count; Compile publishes with this object as sender, so it
            // does not trigger itself.
            if (sender is CompiledRunModelParameter)
            {
                Compile();
            }
        }

        private void AddInputParameter(CompiledRunModelParameter parameter)
        {
            if (!DataEventPublisher.IsDataEventPublishStopped)
            {
                // A new input with a blank name gets the first free letter counting up from a:
                // with a and b taken it becomes c.
                if (inputParameters.Contains(parameter) && string.IsNullOrWhiteSpace(parameter.Name))
                {
                    char c = 'a';
                    while (ContainsParameter(c.ToString(), inputParameters))
                    {
                        c = Convert.ToChar(Convert.ToInt32(c) + 1);
                    }
                    parameter.Name = c.ToString();
                }
                Compile();
            }
        }

        private void AddOutputParameter(CompiledRunModelParameter parameter)
        {
            if (!DataEventPublisher.IsDataEventPublishStopped)
            {
                // Outputs count down from z instead, so with z taken a blank output becomes y.
                if (outputParameters.Contains(parameter) && string.IsNullOrWhiteSpace(parameter.Name))
                {
                    char c = 'z';
                    while (ContainsParameter(c.ToString(), outputParameters))
                    {
                        c = Convert.ToChar(Convert.ToInt32(c) - 1);
                    }
                    parameter.Name = c.ToString();
                }
                Compile();
            }
        }

        private bool ContainsParameter(string name, IList<CompiledRunModelParameter> parameters)
        {
            foreach (var p in parameters)
            {
                if (p.Name == name)
                    return true;
            }
            return false;
        }

        private void Compile()
        {
            // A blank source skips compiling and leaves the previous model and messages in place.
            if (!string.IsNullOrWhiteSpace(sourceCode))
            {
                var validationResults = new List<ValidationResult>();
                if (language == CompileLanguageType.CSharp)
                {
                    model = csModel.Compile(SourceCode, inputParameters, outputParameters, validationResults);
                }
                else
                {
                    model = PythonModel.Compile(SourceCode, inputParameters, outputParameters, validationResults);
                }

                compilationResults = validationResults.ToArray();
                // Published with no property name after every compile, telling listeners that the
                // model and messages have changed.
                DataEventPublisher.AfterChange(this);
            }
        }
        
        private void AwakeModel()
        {
            // Reference check: the script state matters only when the compiled model is this
            // PythonModel instance itself.
            if (model == PythonModel && !PythonModel.IsScriptAvailable())
            {
                // some sequential tools stop the python server after use, restart it
                Compile();
            }
        }
    }
}
