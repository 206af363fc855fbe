using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Type of the <see cref="ParameterTemplate"/>.
    /// </summary>
    public enum ParameterType
    {
        /// <summary>
        /// This parameter template is for input.
        /// </summary>
        Input,

        /// <summary>
        /// This parameter template is for output.
        /// </summary>
        Output
    }

    /// <summary>
    /// The <see cref="ParameterTemplate"/> contains all information to extract
    /// a parameter (or location) from an input or response file based on the
    /// name. The template can be identified as input or output. 
    /// </summary>
    public class ParameterTemplate : IVisibleEnabled, IDomain
    {
        #region Private variables

        private string fileName = string.Empty;
        private string caption = string.Empty;
        private string attribute = string.Empty;
        private string columnHeader = string.Empty;
        private string identifier = string.Empty;
        private string startSearchingAfter = string.Empty;
        private string stopSearchingAfter = string.Empty;
        private ParameterMergeType mergeType;

        private readonly List<int> lineNumbers = new List<int>();
        private string nameCaption = string.Empty;
        private readonly List<int> parameterIndices = new List<int>();
        private RunModelData runModelData;
        /// <summary>
        /// Last is the default aggregation, which is why GetName and Matches add no suffix for it.
        /// </summary>
        private ParameterAggregationType aggregationType = ParameterAggregationType.Last;
        /// <summary>
        /// Type is not serialized, so the owner must set it again after loading; it decides which
        /// handler, files and suffixes are used.
        /// </summary>
        private ParameterType type;
        private ParameterVariationType variationType;
        private bool valuePerRun;

        #endregion

        /// <summary>
        /// Parameter template
        /// </summary>
        public ParameterTemplate()
        {
        }

        /// <summary>
        /// Create a parameter template for a given parameter caption.
        /// </summary>
        /// <param name="caption">Caption of the template.</param>
        public ParameterTemplate(string caption)
        {
            this.caption = caption;
        }

        /// <summary>
        /// Create a parameter template with given identifier and caption.
        /// </summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="caption">Caption.</param>
        public ParameterTemplate(string identifier, string caption)
        {
            this.identifier = identifier;
            this.caption = caption;
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        [PropertyOrder(1, 0)]
        [Domain]
        public string FileName
        {
            get => fileName;
            set
            {
                DataEventPublisher.BeforeChange(this, "FileName");
                fileName = value;
                DataEventPublisher.AfterChange(this, "FileName");
            }
        }

        /// <summary>
        /// Gets or sets the caption of the parameter.
        /// </summary>
        [Domain]
        [PropertyOrder(1, 1)]
        public string Caption
        {
            get => caption;
            set
            {
                DataEventPublisher.BeforeChange(this, "Caption");
                caption = value;
                DataEventPublisher.AfterChange(this, "Caption");
            }
        }

        /// <summary>
        /// Gets or sets the attribute name of the parameter which will be
        /// prepended with a dot (.).
        /// </summary>
        [Domain]
        [PropertyOrder(1, 3)]
        public string Attribute
        {
            get => attribute;
            set
            {
                DataEventPublisher.BeforeChange(this, "Attribute");
                attribute = value;
                DataEventPublisher.AfterChange(this, "Attribute");
            }
        }

        /// <summary>
        /// Name used to identify this parameter.
        /// </summary>
        [Translation("NameCaption")]
        [PropertyOrder(1, 4)]
        [Domain]
        public string NameCaption
        {
            get => nameCaption;
            set
            {
                DataEventPublisher.BeforeChange(this, "NameCaption");
                nameCaption = value;
                DataEventPublisher.AfterChange(this, "NameCaption");
            }
        }

        [PropertyOrder(1, 5)]
        public string Identifier
        {
            get => identifier;
            set
            {
                DataEventPublisher.BeforeChange(this, "Identifier");
                identifier = value;
                DataEventPublisher.AfterChange(this, "Identifier");
            }
        }

        [PropertyOrder(1, 6)]
        public string StartSearchingAfter
        {
            get => startSearchingAfter;
            set
            {
                DataEventPublisher.BeforeChange(this, "StartSearchingAfter");
                startSearchingAfter = value;
                DataEventPublisher.AfterChange(this, "StartSearchingAfter");
            }
        }

        [PropertyOrder(1, 7)]
        public string StopSearchingAfter
        {
            get => stopSearchingAfter;
            set
            {
                DataEventPublisher.BeforeChange(this, "StopSearchingAfter");
                stopSearchingAfter = value;
                DataEventPublisher.AfterChange(this, "StopSearchingAfter");
            }
        }

        /// <summary>
        /// If defined only the column with this name is searched as second 
        /// filter after the match of the <see cref="Caption"/>.
        /// </summary>
        [PropertyOrder(1, 8)]
        public string ColumnHeader
        {
            get => columnHeader;
            set
            {
                DataEventPublisher.BeforeChange(this, "ColumnHeader");
                columnHeader = value;
                DataEventPublisher.AfterChange(this, "ColumnHeader");
            }
        }

        /// <summary>
        /// How to vary the current value in the input file.
        /// </summary>
        [PropertyOrder(1, 9)]
        public ParameterVariationType VariationType
        {
            get => variationType;
            set
            {
                DataEventPublisher.BeforeChange(this, "VariationType");
                variationType = value;
                DataEventPublisher.AfterChange(this, "VariationType");
            }
        }

        /// <summary>
        /// How to merge multiple parameters for the same name.
        /// </summary>
        [PropertyOrder(1, 10)]
        public ParameterMergeType MergeType
        {
            get => mergeType;
            set
            {
                DataEventPublisher.BeforeChange(this, "MergeType");
                mergeType = value;
                DataEventPublisher.AfterChange(this, "MergeType");
            }
        }

        /// <summary>
        /// Indicates whether for every run you have multiple values stored in the input file.
        /// </summary>
        [PropertyOrder(1, 11)]
        public bool ValuePerRun
        {
            // Based on this parameter the names are either created per run or
            // on a single run basis.
            get
            {
                // Output templates ignore the stored flag; they count as per-run whenever the run
                // model has more than one run, which needs RunModelData set.
                if (Type == ParameterType.Input)
                {
                    return valuePerRun;
                }

                return RunModelData.Runs > 1;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "ValuePerRun");
                valuePerRun = value;
                DataEventPublisher.AfterChange(this, "ValuePerRun");
            }
        }

        /// <summary>
        /// How to aggregate multiple parameters into a single response. First,
        /// Last, Min, Max or Mean can be used for the time being.
        /// </summary>
        [PropertyOrder(1, 12)]
        public ParameterAggregationType AggregationType
        {
            get => aggregationType;
            set
            {
                DataEventPublisher.BeforeChange(this, "AggregationType");
                aggregationType = value;
                DataEventPublisher.AfterChange(this, "AggregationType");
            }
        }


        /// <summary>
        /// Regular expression for finding the parameter in a file.
        /// </summary>
        [Browsable(false)]
        public string NamePattern => @"\b" + NameCaption + @"\s*=\s*.*\b";

        /// <summary>
        /// Regular expression for value replacement.
        /// </summary>
        [Browsable(false)]
        public string ValuePattern => @"\b" + Caption + @"\s*=\s*[0-9E\-+.""]*\b";

        /// <summary>
        /// Indices of the parameters the <see cref="ParameterTemplate"/> encompasses.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<int> ParameterIndices => parameterIndices;

        /// <summary>
        /// The serialized version of <see cref="ParameterIndices"/>.
        /// </summary>
        [XmlElement("ParameterIndices")]
        [Browsable(false)]
        public int[] ParameterIndicesXML
        {
            // The XML property copies the list out and refills the same list instance on set, so
            // references taken from ParameterIndices stay valid after deserialization.
            get => parameterIndices.ToArray();
            set
            {
                // reset
                parameterIndices.Clear();
                parameterIndices.AddRange(value);
            }
        }

        /// <summary>
        /// Line numbers where parameters are found.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public List<int> LineNumbers => lineNumbers;

        [Browsable(false)]
        [XmlElement("LineNumbers")]
        public int[] LineNumbersXML
        {
            get => lineNumbers.ToArray();
            set
            {
                // Clearing first makes deserialization replace the existing line numbers rather
                // than append to them.
                lineNumbers.Clear();
                lineNumbers.AddRange(value);
            }
        }

        /// <summary>
        /// Type of template,
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public ParameterType Type
        {
            get => type;
            set => type = value;
        }

        /// <summary>
        /// Gets or sets the run model data.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public RunModelData RunModelData
        {
            get => runModelData;
            set => runModelData = value;
        }

        /// <summary>
        /// Possible Parameters Provider.
        /// </summary>
        [Browsable(false)]
        public IPossibleParametersProvider ParametersProvider
        {
            get
            {
                IPossibleParametersProvider provider = null;
                // Returns null when there is no run model data, or when the handler for this
                // template's type does not implement the provider interface.
                if (runModelData != null)
                {
                    if (Type == ParameterType.Input)
                    {
                        provider = runModelData.InputHandler as IPossibleParametersProvider;
                    }
                    else
                    {
                        provider = runModelData.ResponseHandler as IPossibleParametersProvider;
                    }
                }

                return provider;
            }
        }

        /// <summary>
        /// Gets domain items.
        /// </summary>
        /// <param name="property">Property to query.</param>
        /// <returns>Collection of items for chosen domain.</returns>
        public ICollection GetDomain(string property)
        {
            // Input templates search input files and output templates search output files; without
            // run model data the list is empty.
            string[] files = runModelData == null
                                 ? new string[0]
                                 : Type == ParameterType.Input
                                     ? runModelData.GetInputFiles()
                                     : runModelData.GetOutputFiles();
            IPossibleParametersProvider provider = ParametersProvider;
            // When a referenced file is chosen, the other domains search only that file, resolved
            // against the first main file. This needs the file list to be non-empty.
            if ((property != "FileName") && (!string.IsNullOrWhiteSpace(fileName)) && (provider != null))
            {
                // if a sub file is filled in take it as a reference
                files = new[]
                            {
                                provider.GetReferencedFile(files[0], fileName)
                            };
            }

            if (property == "FileName")
            {
                if ((provider != null) && (runModelData != null))
                {
                    var names = new List<string>();
                    // A leading empty entry lets the user choose no referenced file, which means
                    // the main file itself.
                    names.Add(string.Empty);

                    foreach (string file in files)
                    {
                        names.AddRange(provider.GetReferencedFiles(file));
                    }

                    return names.ToArray();
                }

                return null;
            }

            if (property == "Caption")
            {
                if ((provider != null) && (runModelData != null))
                {
                    var names = new List<string>();
                    foreach (string file in files)
                    {
                        names.AddRange(provider.GetPossibleParameters(file));
                    }

                    return names.ToArray();
                }

                return null;
            }

            if (property == "Attribute")
            {
                if ((provider != null) && (runModelData != null))
                {
                    var names = new List<string>();
                    foreach (string file in files)
                    {
                        // Attributes depend on the chosen caption, so Caption should be set before
                        // this domain is useful.
                        names.AddRange(provider.GetPossibleAttributes(file, caption));
                    }

                    return names.ToArray();
                }

                return null;
            }

            if (property == "NameCaption")
            {
                if ((provider != null) && (runModelData != null))
                {
                    var names = new List<string>();
                    // The leading empty entry allows no name caption to be chosen.
                    names.Add(string.Empty);

                    foreach (string file in files)
                    {
                        names.AddRange(provider.GetPossibleNames(file, caption));
                    }

                    return names.ToArray();
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Gets whether the given property is visible.
        /// </summary>
        /// <param name="property">The property name.</param>
        /// <returns><c>True</c> if property is visible, <c>false</c> otherwise.</returns>
        public bool IsVisible(string property)
        {
            // FileName and the provider-dependent cases below are hidden unless RunModelData is
            // set and a handler implements IPossibleParametersProvider.
            IPossibleParametersProvider provider = ParametersProvider;
            switch (property)
            {
                case "FileName":
                    // The referenced-file choice is shown only when the main input file references
                    // other files, even for output templates.
                    return (provider != null) && provider.GetReferencedFiles(runModelData.InputFileInfo.FullName).Length > 0;
                case "ColumnHeader":
                    return (provider != null) && provider.SupportsHeaders();
                case "StartSearchingAfter":
                    return (provider != null) && provider.SupportsSearching();
                case "StopSearchingAfter":
                    return (provider != null) && provider.SupportsSearching();
                case "Attribute":
                    return (provider != null) && provider.SupportsAttributes();
                case "VariationType":
                    return type == ParameterType.Input;
                // Aggregation applies only to output values and variation only to input values,
                // matching the suffixes GetName appends.
                case "AggregationType":
                    return type == ParameterType.Output;
                case "MergeType":
                    return type == ParameterType.Input;
                case "ValuePerRun":
                    return (Type == ParameterType.Input) && (runModelData != null) &&
                           (runModelData.Runs > 1);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Gets whether the given property is enabled.
        /// </summary>
        /// <param name="property">The property name.</param>
        /// <returns><c>True</c> if property is enabled, <c>false</c> otherwise.</returns>
        public bool IsEnabled(string property)
        {
            return true;
        }

        /// <summary>
        /// Gets the names of the parameter per run.
        /// </summary>
        /// <param name="runs">Number of runs.</param>
        /// <param name="nameValues">Additional values to include in name.</param>
        /// <returns>Collection of names.</returns>
        public string[] GetNames(int runs, string[] nameValues = null)
        {
            var names = new List<string>();

            // An empty or null list is treated as one empty name value, so at least one name is
            // always produced per run.
            if ((nameValues == null) || (nameValues.Length == 0))
            {
                nameValues = new[] { string.Empty };
            }

            // With per-run values the result holds runs × nameValues names, ordered run first;
            // otherwise one name per name value, all built for run 0.
            if (ValuePerRun)
            {
                for (int i = 0; i < runs; i++)
                {
                    for (int j = 0; j < nameValues.Length; j++)
                    {
                        names.Add(GetName(i, nameValues[j]));
                    }
                }
            }
            else
            {
                for (int j = 0; j < nameValues.Length; j++)
                {
                    names.Add(GetName(0, nameValues[j]));
                }
            }

            return names.ToArray();
        }

        /// <summary>
        /// Gets name of the parameter for specific run (when supported by installation).
        /// </summary>
        /// <param name="run">Run index.</param>
        /// <param name="nameValue">Value used to determine name.</param>
        /// <returns>Name.</returns>
        public string GetName(int run, string nameValue = "")
        {
            var nameBuilder = new StringBuilder();
            // The run prefix is written only when values differ per run and there is more than one
            // run, so a single-run name never starts with "Run".
            if (ValuePerRun && this.RunModelData.Runs > 1)
            {
                // Runs are zero-based here but one-based in the name: run 0 gives "Run1.".
                nameBuilder.Append($"Run{run + 1}").Append('.');
            }

            if (!string.IsNullOrWhiteSpace(fileName))
            {
                nameBuilder.Append(fileName).Append('.');
            }

            nameBuilder.Append(Caption);

            if (!string.IsNullOrWhiteSpace(nameValue))
            {
                nameBuilder.Append('.').Append(nameValue);
            }

            if (!string.IsNullOrWhiteSpace(Attribute))
            {
                nameBuilder.Append('.').Append(Attribute);
            }

            // Value variation and Last aggregation are the defaults and add no suffix, so names
            // made before another type was chosen keep their form. With Shift and attribute
            // "Attr", caption "K" gives "K.Attr.Shift".
            if ((Type == ParameterType.Input) && (VariationType != ParameterVariationType.Value))
            {
                nameBuilder.Append('.').Append(VariationType);
            }

            if ((Type == ParameterType.Output) && (AggregationType != ParameterAggregationType.Last))
            {
                nameBuilder.Append('.').Append(AggregationType);
            }

            return nameBuilder.ToString();
        }

        /// <summary>
        /// Determines whether the given template matches the given parameter.
        /// </summary>
        /// <param name="template">Parameter template to compare with.</param>
        /// <param name="parameter">Parameter to match with.</param>
        /// <param name="name">The name of the matched parameter.</param>
        /// <returns><c>True</c> if parameter tag matches, <c>false</c> otherwise. </returns>
        public bool Matches(ParameterTemplate template, string parameter, ref string name)
        {
            // A per-run prefix such as "Run2." is removed up to the first dot; the rest of the
            // name is then matched part by part in the same order GetName appends them.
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
                    // doesn't match but might match another parameter
                    return false;
                }
            }

            // An exact caption match leaves nothing to strip, so the later suffix checks run
            // against an empty string and fail unless no suffix is expected.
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
                // doesn't match but might match another parameter
                return false;
            }

            // Suffixes are stripped from the end in reverse order of GetName: variation or
            // aggregation first, then attribute, so "Caption.x.Attr.Shift" reduces to "x".
            if ((template.Type == ParameterType.Input) &&
                (template.VariationType != ParameterVariationType.Value))
            {
                if (parameter.EndsWith("." + template.VariationType))
                {
                    // LastIndexOf removes only the final dot-separated part, which the EndsWith
                    // test above has just confirmed.
                    parameter = parameter.Substring(0, parameter.LastIndexOf("."));
                }
                else if (parameter == template.VariationType.ToString())
                {
                    parameter = string.Empty;
                }
                else
                {
                    // doesn't match but might match another parameter
                    return false;
                }
            }

            if ((template.Type == ParameterType.Output) &&
                (template.AggregationType != ParameterAggregationType.Last))
            {
                if (parameter.EndsWith("." + template.AggregationType))
                {
                    parameter = parameter.Substring(0, parameter.LastIndexOf("."));
                }
                else if (parameter == template.AggregationType.ToString())
                {
                    parameter = string.Empty;
                }
                else
                {
                    // doesn't match but might match another parameter
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(template.Attribute))
            {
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
                    // doesn't match but might match another parameter
                    return false;
                }
            }

            // What remains is the name value passed to GetName, or empty when the parameter
            // carried none.
            name = parameter;

            return true;
        }

        /// <summary>
        /// Gets the aggregated value of for example response vector.
        /// </summary>
        /// <param name="values">Response values.</param>
        /// <returns>Aggregated value.</returns>
        public double GetAggregatedValue(List<double> values)
        {
            // An empty list yields NaN for every aggregation type instead of throwing from First,
            // Min or Average.
            if (values.Count > 0)
            {
                switch (AggregationType)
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
                        // Mean gives the arithmetic average: values 1, 2 and 6 give 3.
                        return values.Average();
                    default:
                        return double.NaN;
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// Gets the value to be adjusted for this parameter.
        /// </summary>
        /// <param name="variation">Variation to be added to the <paramref name="originalValue"/>.</param>
        /// <param name="originalValue">The original value of the parameter in the input file.</param>
        /// <returns>Derived value based on <paramref name="originalValue"/> and <paramref name="variation"/>.</returns>
        public double GetVariedValue(double variation, double originalValue)
        {
            // Value replaces the original, Shift adds to it and Factor multiplies it. With
            // original 10 and variation 2 these give 2, 12 and 20.
            switch (VariationType)
            {
                case ParameterVariationType.Value:
                    return variation;
                case ParameterVariationType.Shift:
                    return originalValue + variation;
                case ParameterVariationType.Factor:
                    return originalValue * variation;
                default:
                    // Any variation type not handled above produces NaN rather than an exception.
                    return double.NaN;
            }
        }
    }
}
