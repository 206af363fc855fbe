using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// This class is used to create parameters which can be managed from the user interface.
    /// </summary>
    public class ParameterTemplate : IVisibleEnabled, IDomain
    {
        private ParameterMergeType mergeType;
        private ParameterVariationType variationType;
        private string fileName = string.Empty;
        private string caption = string.Empty;
        private string attribute = string.Empty;
        private string columnHeader = string.Empty;
        private bool valuePerRun;
        private string identifier = string.Empty;
        private string startSearchingAfter = string.Empty;
        private string stopSearchingAfter = string.Empty;
        private string nameCaption = string.Empty;
        private ParameterAggregationType aggregationType = ParameterAggregationType.Last;

        /// <summary>
        /// Gets the indices of the parameters with this template.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public List<int> ParameterIndices { get; } = new List<int>();

        /// <summary>
        /// Gets the line numbers of the parameters with this template.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public List<int> LineNumbers { get; } = new List<int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterTemplate"/> class.
        /// </summary>
        public ParameterTemplate()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterTemplate"/> class.
        /// </summary>
        public ParameterTemplate(string caption)
        {
            this.caption = caption;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterTemplate"/> class.
        /// </summary>
        public ParameterTemplate(string identifier, string caption)
        {
            this.identifier = identifier;
            this.caption = caption;
        }

        /// <summary>
        /// Gets or sets the name of the file in which occurs this parameter.
        /// </summary>
        [Domain]
        [PropertyOrder(1, 0)]
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                // Change notifications wrap every setter so that listeners see the value before
                // and after the change.
                DataEventPublisher.BeforeChange(this, nameof(FileName));
                fileName = value;
                DataEventPublisher.AfterChange(this, nameof(FileName));
            }
        }

        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        [Domain]
        [PropertyOrder(1, 1)]
        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Caption));
                caption = value;
                DataEventPublisher.AfterChange(this, nameof(Caption));
            }
        }

        /// <summary>
        /// Gets or sets the attribute of the parameter.
        /// This typically occurs in XML files.
        /// </summary>
        [Domain]
        [PropertyOrder(1, 3)]
        public string Attribute
        {
            get
            {
                return attribute;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Attribute));
                attribute = value;
                DataEventPublisher.AfterChange(this, nameof(Attribute));
            }
        }

        /// <summary>
        /// Gets or sets the name caption of the parameter.
        /// </summary>
        [Translation("NameCaption")]
        [Domain]
        [PropertyOrder(1, 4)]
        public string NameCaption
        {
            get
            {
                return nameCaption;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(NameCaption));
                nameCaption = value;
                DataEventPublisher.AfterChange(this, nameof(NameCaption));
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the parameter.
        /// </summary>
        [PropertyOrder(1, 5)]
        public string Identifier
        {
            get
            {
                return identifier;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Identifier));
                identifier = value;
                DataEventPublisher.AfterChange(this, nameof(Identifier));
            }
        }

        /// <summary>
        /// Gets or sets the text after which the search for this parameter should start.
        /// </summary>
        [PropertyOrder(1, 6)]
        public string StartSearchingAfter
        {
            get
            {
                return startSearchingAfter;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(StartSearchingAfter));
                startSearchingAfter = value;
                DataEventPublisher.AfterChange(this, nameof(StartSearchingAfter));
            }
        }

        /// <summary>
        /// Gets or sets the text after which the search for this parameter should stop.
        /// </summary>
        [PropertyOrder(1, 7)]
        public string StopSearchingAfter
        {
            get
            {
                return stopSearchingAfter;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(StopSearchingAfter));
                stopSearchingAfter = value;
                DataEventPublisher.AfterChange(this, nameof(StopSearchingAfter));
            }
        }

        /// <summary>
        /// Gets or sets the header of the column which contains the parameter values.
        /// </summary>
        [PropertyOrder(1, 8)]
        public string ColumnHeader
        {
            get
            {
                return columnHeader;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(ColumnHeader));
                columnHeader = value;
                DataEventPublisher.AfterChange(this, nameof(ColumnHeader));
            }
        }

        /// <summary>
        /// Gets or sets the type of variation with which the parameter values should be varied.
        /// </summary>
        [PropertyOrder(1, 9)]
        public ParameterVariationType VariationType
        {
            get
            {
                return variationType;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(VariationType));
                variationType = value;
                DataEventPublisher.AfterChange(this, nameof(VariationType));
            }
        }

        /// <summary>
        /// Gets or sets the type of merging with which the parameter values should be merged.
        /// </summary>
        [PropertyOrder(1, 10)]
        public ParameterMergeType MergeType
        {
            get
            {
                return mergeType;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(MergeType));
                mergeType = value;
                DataEventPublisher.AfterChange(this, nameof(MergeType));
            }
        }

        /// <summary>
        /// Gets or sets whether to each run should have its own value.
        /// </summary>
        [PropertyOrder(1, 11)]
        public bool ValuePerRun
        {
            get
            {
                // Output parameters ignore the stored flag and are per run whenever the model has
                // more than one run. The stored value only matters for inputs.
                if (Type == ParameterType.Input)
                {
                    return valuePerRun;
                }
                else
                {
                    // RunModelData must be set here, otherwise this throws for output parameters.
                    return RunModelData.Runs > 1;
                }
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(ValuePerRun));
                valuePerRun = value;
                DataEventPublisher.AfterChange(this, nameof(ValuePerRun));
            }
        }

        /// <summary>
        /// Gets or sets how to aggregate all current values in the parameter values.
        /// </summary>
        [PropertyOrder(1, 12)]
        public ParameterAggregationType AggregationType
        {
            get
            {
                return aggregationType;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(AggregationType));
                aggregationType = value;
                DataEventPublisher.AfterChange(this, nameof(AggregationType));
            }
        }

        /// <summary>
        /// Gets the name pattern for searching with regular expressions.
        /// </summary>
        [Browsable(false)]
        public string NamePattern
        {
            get
            {
                // NameCaption and Caption are inserted without escaping, so any regex
                // metacharacters in them act as pattern syntax.
                return "\\b" + NameCaption + "\\s*=\\s*.*\\b";
            }
        }

        /// <summary>
        /// Gets the value pattern for searching with regular expressions.
        /// </summary>
        [Browsable(false)]
        public string ValuePattern
        {
            get
            {
                // The value part matches digits, exponent signs, dots and quotes only.
                return "\\b" + Caption + "\\s*=\\s*[0-9E\\-+.\"]*\\b";
            }
        }

        /// <summary>
        /// Gets or sets the type of the parameters with this template.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public ParameterType Type { get; set; }

        /// <summary>
        /// Gets or sets the run model in which occurs this parameter.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public RunModelData RunModelData { get; set; }

        /// <summary>
        /// Gets the parameter indices as a simple array.
        /// </summary>
        [Browsable(false)]
        [XmlElement("ParameterIndices")]
        public int[] ParameterIndicesXML
        {
            get
            {
                // These arrays are copies for XML serialization. Changing an element of the
                // returned array does not change the list.
                return ParameterIndices.ToArray();
            }
            set
            {
                // Deserialization replaces the list contents instead of appending to them.
                ParameterIndices.Clear();
                ParameterIndices.AddRange(value);
            }
        }

        /// <summary>
        /// Gets the line numbers as a simple array.
        /// </summary>
        [Browsable(false)]
        [XmlElement("LineNumbers")]
        public int[] LineNumbersXML
        {
            get
            {
                return LineNumbers.ToArray();
            }
            set
            {
                LineNumbers.Clear();
                LineNumbers.AddRange(value);
            }
        }

        /// <summary>
        /// Gets the property values for this parameter.
        /// </summary>
        [Browsable(false)]
        public IPossibleParametersProvider ParametersProvider
        {
            get
            {
                IPossibleParametersProvider provider = null;
                // Without a run model there is no provider. Inputs use the input handler, and
                // other types use the response handler.
                if (RunModelData != null)
                {
                    if (Type == ParameterType.Input)
                    {
                        provider = RunModelData.InputHandler as IPossibleParametersProvider;
                    }
                    else
                    {
                        provider = RunModelData.ResponseHandler as IPossibleParametersProvider;
                    }
                }
                return provider;
            }
        }

        /// <summary>
        /// Gets the full names of all parameters, per run.
        /// </summary>
        /// <param name="runs">The number of parameter runs the array is determined for.</param>
        /// <param name="nameValues">An optional array of name values.</param>
        /// <returns>An array of all parameter names.</returns>
        public string[] GetNames(int runs, string[] nameValues = null)
        {
            var names = new List<string>();

            // A single empty name value makes the loops below produce one name per run. GetName
            // omits an empty name value.
            if (nameValues == null || nameValues.Length == 0)
            {
                nameValues = new[] { string.Empty };
            }

            // Per-run parameters yield runs × nameValues names, ordered by run and then by name
            // value. Otherwise only run 0 is named, giving one name per name value.
            if (ValuePerRun)
            {
                for (var run = 0; run < runs; run++)
                {
                    for(int n = 0; n < nameValues.Length; n++)
                    {
                        names.Add(GetName(run, nameValues[n]));
                    }
                }
            }
            else
            {
                for (int n = 0; n < nameValues.Length; n++)
                {
                    names.Add(GetName(0, nameValues[n]));
                }
            }

            return names.ToArray();
        }

        /// <summary>
        /// Gets the name at a certain run.
        /// </summary>
        /// <param name="run">The index of the parameter in the run values.</param>
        /// <param name="nameValue">An optional name value.</param>
        public string GetName(int run, string nameValue ="")
        {
            var stringBuilder = new StringBuilder();

            // The run prefix is added only when there is more than one run, so single-run names
            // stay unprefixed even for per-run values. RunModelData must be set when ValuePerRun
            // is true.
            if (ValuePerRun && RunModelData.Runs > 1)
            {
                // Runs are numbered from one in names while run indices start at zero, so run 0
                // gives "Run1.".
                stringBuilder.Append(string.Format("Run{0}", run + 1)).Append('.');
            }

            if (!string.IsNullOrWhiteSpace(fileName))
            {
                stringBuilder.Append(fileName).Append('.');
            }

            stringBuilder.Append(Caption);

            if (!string.IsNullOrWhiteSpace(nameValue))
            {
                stringBuilder.Append('.').Append(nameValue);
            }

            if (!string.IsNullOrWhiteSpace(Attribute))
            {
                stringBuilder.Append('.').Append(Attribute);
            }

            // Value variation and Last aggregation are the defaults and add no suffix. Example: an
            // Input template with file "model", caption "Depth", name value "Top", attribute
            // "unit" and Shift variation gives "model.Depth.Top.unit.Shift".
            if (Type == ParameterType.Input && VariationType != ParameterVariationType.Value)
            {
                stringBuilder.Append('.').Append(VariationType);
            }

            if (Type == ParameterType.Output && AggregationType != ParameterAggregationType.Last)
            {
                stringBuilder.Append('.').Append(AggregationType);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Determines whether the caption of a certain template matches the given parameter.
        /// </summary>
        /// <param name="template">The parameter template which serves as blue print.</param>
        /// <param name="parameter">The given parameter.</param>
        /// <param name="name">The name of the possible GetName-match.</param>
        public bool Matches(ParameterTemplate template, string parameter, ref string name)
        {
            // Strips a leading run prefix such as "Run3." written by GetName. Only "Run" followed
            // by digits and a dot is treated as a prefix, so a caption merely starting with "Run"
            // is kept.
            if (Regex.IsMatch(parameter, "^Run[0-9]+\\."))
            {
                parameter = parameter.Substring(parameter.IndexOf('.') + 1);
            }

            if (!string.IsNullOrWhiteSpace(template.FileName))
            {
                if (parameter.StartsWith(template.FileName + "."))
                {
                    parameter = parameter.Substring(template.FileName.Length + 1);
                }
                else
                {
                    return false;
                }
            }

            // The caption must equal the remainder or be followed by a dot, so caption "Depth"
            // does not match "DepthMax". What is left after the caption holds the name value,
            // variation, aggregation and attribute segments.
            if (parameter == template.Caption)
            {
                parameter = string.Empty;
            }
            else if (parameter.StartsWith(template.Caption + "."))
            {
                parameter = parameter.Substring(template.Caption.Length + 1);
            }
            else
            {
                return false;
            }

            // Suffixes are removed from the end in the reverse of the order GetName appends them:
            // variation or aggregation first, then the attribute. Changing the order in GetName
            // requires changing it here too.
            if (template.Type == ParameterType.Input && template.VariationType != ParameterVariationType.Value)
            {
                if (parameter.EndsWith("." + template.VariationType.ToString()))
                {
                    parameter = parameter.Substring(0, parameter.LastIndexOf("."));
                }
                else if (parameter == template.VariationType.ToString())
                {
                    parameter = string.Empty;
                }
                else
                {
                    return false;
                }
            }

            if (template.Type == ParameterType.Output && template.AggregationType != ParameterAggregationType.Last)
            {
                if (parameter.EndsWith("." + template.AggregationType.ToString()))
                {
                    parameter = parameter.Substring(0, parameter.LastIndexOf("."));
                }
                else if (parameter == template.AggregationType.ToString())
                {
                    parameter = string.Empty;
                }
                else
                {
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(template.Attribute))
            {
                // The attribute is either the last dotted segment after a name value, or the whole
                // remainder when no name value was present.
                if (parameter.EndsWith("." + template.Attribute))
                {
                    parameter = parameter.Substring(0, parameter.LastIndexOf("."));
                }
                else if (parameter == template.Attribute)
                {
                    parameter = string.Empty;
                }
                else
                {
                    return false;
                }
            }

            // The remainder is the name value, or empty when the parameter carried none. For
            // "Run2.model.Depth.Top.Shift" with file "model", caption "Depth" and Input type with
            // Shift variation, name becomes "Top".
            name = parameter;
            return true;
        }

        /// <summary>
        /// Gets the aggregated value for this parameter template.
        /// </summary>
        /// <param name="values">The values to aggregate.</param>
        /// <returns>The aggregated value.</returns>
        public double GetAggregatedValue(List<double> values)
        {
            // An empty list gives NaN instead of throwing, as First, Min, Max and Average would on
            // an empty sequence.
            if (values.Count > 0)
            {
                switch (this.AggregationType)
                {
                    case ParameterAggregationType.First:
                        return values.First();
                    case ParameterAggregationType.Last:
                        return values.Last();
                    case ParameterAggregationType.Min:
                        return values.Min();
                    case ParameterAggregationType.Max:
                        return values.Max();
                    case ParameterAggregationType.Mean:
                        // Average of { 2, 4, 9 } is 5.
                        return values.Average();
                    default:
                        return double.NaN;
                }
            }
            else
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Gets the varied value for this parameter template.
        /// </summary>
        /// <param name="variation">The variation to apply.</param>
        /// <param name="originalValue">The original value.</param>
        /// <returns>The new value.</returns>
        public double GetVariedValue(double variation, double originalValue)
        {
            // Example with original 10 and variation 2: Value gives 2, Shift gives 12, Factor
            // gives 20. An unknown variation type gives NaN.
            switch (this.VariationType)
            {
                case ParameterVariationType.Value:
                    return variation;
                case ParameterVariationType.Shift:
                    return originalValue + variation;
                case ParameterVariationType.Factor:
                    return originalValue * variation;
                default:
                    return double.NaN;
            }
        }

        /// <summary>
        /// Gets all possible domain values of the properties of this parameter.
        /// </summary>
        /// <returns>An enumerable set of possible domain values.</returns>
        public ICollection GetDomain(string property)
        {
            // RunModelData is dereferenced before any null check, so it must be set before the
            // domain is requested.
            var files = Type == ParameterType.Input ? RunModelData.GetInputFiles() : RunModelData.GetOutputFiles();
            var provider = ParametersProvider;
            // Once a file name is chosen, the other properties draw their choices from that
            // referenced file only, resolved from the first model file. For FileName itself, all
            // model files are still searched.
            if (property != "FileName" && !string.IsNullOrWhiteSpace(fileName) && provider != null)
            {
                files = new string[] { provider.GetReferencedFile(files[0], fileName) };
            }

            if (property == "FileName")
            {
                if (provider != null && RunModelData != null)
                {
                    List<string> fileNames = new List<string>();
                    // An empty first entry lets the grid offer no file or no name caption.
                    fileNames.Add(string.Empty);
                    foreach (var file in files)
                    {
                        fileNames.AddRange(provider.GetReferencedFiles(file));
                    }
                    return fileNames.ToArray();
                }
                return null;
            }
            if (property == "Caption")
            {
                if (provider != null && RunModelData != null)
                {
                    List<string> captions = new List<string>();
                    foreach (var file in files)
                    {
                        captions.AddRange(provider.GetPossibleParameters(file));
                    }
                    return captions.ToArray();
                }
                return null;
            }
            if (property == "Attribute")
            {
                if (provider != null && RunModelData != null)
                {
                    List<string> attributes = new List<string>();
                    foreach (var file in files)
                    {
                        // Attributes and names depend on the current caption, so these lists
                        // change after Caption is edited.
                        attributes.AddRange(provider.GetPossibleAttributes(file, caption));
                    }
                    return attributes.ToArray();
                }
                return null;
            }
            if (property == "NameCaption")
            {
                if (provider != null && RunModelData != null)
                {
                    List<string> nameCaption = new List<string>();
                    nameCaption.Add(string.Empty);
                    foreach (var file in files)
                    {
                        nameCaption.AddRange(provider.GetPossibleNames(file, caption));
                    }
                    return nameCaption.ToArray();
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Gets whether this property is visible.
        /// </summary>
        /// <param name="property">The name of the property.</param>
        /// <returns>True if the property should be visible.</returns>
        public bool IsVisible(string property)
        {
            // This assumes a provider is present. A null RunModelData or handler makes the
            // provider calls throw.
            var parametersProvider = ParametersProvider;
            switch (property)
            {
                case "FileName":
                    // The file choice is shown only when the model's input file references other
                    // files.
                    return parametersProvider.GetReferencedFiles(RunModelData.InputFileInfo.FullName).Length > 0;
                case "ColumnHeader":
                    return parametersProvider.SupportsHeaders();
                case "StartSearchingAfter":
                    return parametersProvider.SupportsSearching();
                case "StopSearchingAfter":
                    return parametersProvider.SupportsSearching();
                case "Attribute":
                    return parametersProvider.SupportsAttributes();
                case "VariationType":
                    return Type == ParameterType.Input;
                case "AggregationType":
                    return Type == ParameterType.Output;
                case "MergeType":
                    return Type == ParameterType.Input;
                case "ValuePerRun":
                    // The flag is offered only for inputs with several runs, since the getter
                    // ignores it for outputs.
                    return Type == ParameterType.Input && RunModelData != null && RunModelData.Runs > 1;
            }
            return true;
        }

        /// <summary>
        /// Gets whether this property is enabled.
        /// </summary>
        /// <param name="property">The name of the property.</param>
        /// <returns>True if the property should be enabled.</returns>
        public bool IsEnabled(string property)
        {
            return true;
        }
    }
}
