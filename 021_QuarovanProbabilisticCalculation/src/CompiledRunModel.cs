/*
 * Runs a model compiled from user source code, in C# through CSModel or in Python through
 * PythonModel, built around lists of named input and output parameters. Changing the source, the
 * language or either parameter list recompiles, as does an AfterChange published by any
 * CompiledRunModelParameter. Each compilation stores the new model and its validation results,
 * then publishes AfterChange on this object. The setters and list handlers skip compiling while
 * event publishing is stopped. Validate and GetResponseParameters then compile on demand when
 * neither a model nor any results exist yet.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;
using System;
using System.Collections;

namespace Quarovan.Probabilistic.Calculation
{

    public class CompiledRunModel : RunModel
    {
        /// <summary>
        /// An empty array with no model means nothing has been compiled yet, which is the condition
        /// for the on-demand compiles.
        /// </summary>
        private ValidationResult[] compilationResults = new ValidationResult[]{};
        private CompileLanguageType language;
        private IModel model;
        private CSModel csModel = new CSModel();
        private DelegatedList<CompiledRunModelParameter> inputParameters = new DelegatedList<CompiledRunModelParameter>();
        private DelegatedList<CompiledRunModelParameter> outputParameters = new DelegatedList<CompiledRunModelParameter>();
        private PythonModel pythonModel = new PythonModel();
        private string sourceCode = string.Empty;

        public CompiledRunModel()
        {
            inputParameters.AddMethod = AddInputParameter;
            // Deletions go through the same handlers; they only auto-name a parameter that is
            // still in the list, and then recompile.
            inputParameters.DeleteMethod = AddInputParameter;
            outputParameters.AddMethod = AddOutputParameter;
            outputParameters.DeleteMethod = AddOutputParameter;

            // The sender is not checked against this object's own lists, so a parameter change in
            // any CompiledRunModel recompiles this one too.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        void DataEventPublisher_OnAfterChange(object sender, Standard.EventPublisher.PublishEventArgs e)
        {
            if (sender is CompiledRunModelParameter)
            {
                Compile();
            }
        }

        [NotClear]
        public string SourceCode
        {
            get { return sourceCode; }
            set
            {
                // Assigning identical text neither publishes nor recompiles.
                if (sourceCode != value)
                {
                    DataEventPublisher.BeforeChange(this, new object[] { "SourceCode" });
                    sourceCode = value;
                    // While publishing is stopped the model is left stale; Validate or
                    // GetResponseParameters compile it later if nothing has been compiled.
                    if (!DataEventPublisher.IsDataEventPublishStopped)
                    {
                        Compile();
                    }
                    DataEventPublisher.AfterChange(this, new object[] { "SourceCode" });
                }
            }
        }

        public IList<CompiledRunModelParameter> InputParameters { get { return inputParameters; } }

        public IList<CompiledRunModelParameter> OutputParameters { get { return outputParameters; } }

        public CompileLanguageType Language
        {
            get { return language; }
            // No equality check here, so assigning the same language still publishes and
            // recompiles.
            set
            {
                DataEventPublisher.BeforeChange(this, new object[] { "Language" });
                language = value;
                if (!DataEventPublisher.IsDataEventPublishStopped)
                {
                    Compile();
                }
                DataEventPublisher.AfterChange(this, new object[] { "Language" });
            }
        }

        [Browsable(false)]
        public PythonModel PythonModel { get { return pythonModel; } }

        [Validate]
        public ValidationResult[] Validate()
        {
            // A compilation that failed with results is not retried here; it returns the stored
            // errors.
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
                // A Python model whose script is gone is recompiled before being queried.
                AwakeModel();
                return model.GetInputParameters();
            }
            return new string[] { };
        }

        public override string[] GetResponseParameters()
        {
            // Unlike GetInputParameters, this compiles on demand; Compile itself does nothing when
            // the source is blank.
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

        private void AddInputParameter(CompiledRunModelParameter parameter)
        {
            if (!DataEventPublisher.IsDataEventPublishStopped)
            {
                // A blank-named parameter in the list gets the first free letter counting up from
                // 'a': with inputs a and b present, the new one becomes c.
                if (inputParameters.Contains(parameter) && string.IsNullOrWhiteSpace(parameter.Name))
                {
                    char ch = 'a';
                    while (ContainsParameter(ch.ToString(), inputParameters))
                    {
                        ch = Convert.ToChar(Convert.ToInt32(ch) + 1);
                    }
                    parameter.Name = ch.ToString();
                }
                Compile();
            }
        }

        private void AddOutputParameter(CompiledRunModelParameter parameter)
        {
            if (!DataEventPublisher.IsDataEventPublishStopped)
            {
                // Output names count down from 'z', so with z taken the next blank output becomes
                // y.
                if (outputParameters.Contains(parameter) && string.IsNullOrWhiteSpace(parameter.Name))
                {
                    char ch = 'z';
                    while (ContainsParameter(ch.ToString(), outputParameters))
                    {
                        ch = Convert.ToChar(Convert.ToInt32(ch) - 1);
                    }
                    parameter.Name = ch.ToString();
                }
                Compile();
            }
        }

        private bool ContainsParameter(string name, IList<CompiledRunModelParameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                if (parameter.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Blank source leaves the previous model and results in place; any language other than
        /// CSharp goes to PythonModel.
        /// </summary>
        private void Compile()
        {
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
                // Published with no property names so listeners refresh after every compilation,
                // successful or not.
                DataEventPublisher.AfterChange(this, new object[]{});
            }
        }

        private void AwakeModel()
        {
            // Applies only when the current model is the very PythonModel object and it reports
            // its script unavailable.
            if (model == PythonModel && !PythonModel.IsScriptAvailable())
            {
                Compile();
            }
        }

        public override double[] GetResponse(double[] x, ref string location)
        {
            // Requires IsValid to be true: with no model the call throws NullReferenceException.
            // The location argument is not read.
            return model.ComputeSolicitation(x).Values;
        }

        public override void StopServer()
        {
            // Called whatever the current language is, so the Python server is stopped for C#
            // models too.
            PythonModel.StopServer();
        }


        public override bool IsVisible(string property)
        {
            switch (property)
            {
                // Only the settings object of the selected language is shown.
                case "PythonModel": return Language == CompileLanguageType.Python;
                case "CSModel": return Language == CompileLanguageType.CSharp;
            }
            return base.IsVisible(property);
        }

        public override ICollection GetDomain(string property)
        {
            return base.GetDomain(property);
        }
    }
}
