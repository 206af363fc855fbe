/*
 * Configures an external model program and drives its runs, one per set of sampled values: it
 * makes a private copy of the model input, writes the values into it, reads response values back
 * from the output and removes the copy. The input is either one file or a named set of files in a
 * directory. Copies are made either of that file alone or of its whole directory, and these two
 * settings pick the paths taken in GetFreeLocation, ReleaseFile, RunDirectoryInfo and the file
 * listing methods. An input handler and a response handler, chosen by InputModelDataType and
 * ResponseModelDataType, do the format-specific reading and writing. A typical evaluation calls
 * ApplyInput to get a fresh location, lets the model work there, then calls GetResults with that
 * location, which releases it. Copy names are reserved in a list shared by all instances under one
 * lock, so concurrent calls do not pick the same path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;
using JetBrains.Annotations;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// Class that holds all information (property definitions) for the simple model interface
    /// </summary>
    public class RunModelData : IVisibleEnabled, IDomain
    {
        #region Fields
        /// <summary>
        /// Paths of copies currently handed out by GetFreeLocation and not yet released by
        /// ReleaseFile. It is static, so it is shared by every instance, and it is only read or
        /// changed while holding reservedFilesLock.
        /// </summary>
        private static readonly List<string> reservedFilesNames = new List<string>();

        /// <summary>
        /// Lock object guarding reservedFilesNames, so that finding a free name and reserving it
        /// happen as one step.
        /// </summary>
        private static readonly object reservedFilesLock = new object();

        /// <summary>
        /// Maps each started model process to the location it was opened on. OpenFile adds the
        /// entry and the Exited handlers look it up and remove it.
        /// </summary>
        private readonly Dictionary<Process, string> processFiles = new Dictionary<Process, string>();

        /// <summary>
        /// Input parameter templates. The constructor hooks AddInputTemplate onto this list, so
        /// every template added gets this object as owner and the Input type.
        /// </summary>
        [NotNull]
        private readonly DelegatedList<ParameterTemplate> inputTemplates = new DelegatedList<ParameterTemplate>();

        /// <summary>
        /// Response parameter templates. The constructor hooks AddResponseTemplate onto this list,
        /// so added templates are marked as Output.
        /// </summary>
        [NotNull]
        private readonly DelegatedList<ParameterTemplate> responseTemplates = new DelegatedList<ParameterTemplate>();

        /// <summary>
        /// Stored copy mode. The CopyInputType getter overrides it with Directory whenever the
        /// input itself is a directory.
        /// </summary>
        private SystemInputType copyInputType = SystemInputType.File;

        private SystemInputType inputType = SystemInputType.File;

        private DirectoryInfo inputDirectoryInfo;

        private DirectoryInfo runDirectoryInfo;

        private FileInfo inputFileInfo;

        /// <summary>
        /// Selects which input handler the InputHandler property returns; the default is the
        /// template handler.
        /// </summary>
        private ModelDataType inputModelDataType = ModelDataType.Template;

        private FileInfo openFileInfo;

        private string input = string.Empty;

        /// <summary>
        /// When true, or when no run directory is set, RunDirectoryInfo is derived from the input
        /// location instead of using runDirectoryInfo.
        /// </summary>
        private bool runSameDirectory = true;

        /// <summary>
        /// Semicolon-separated input file names, relative to the input directory or to a copy of
        /// it; only used in directory input mode.
        /// </summary>
        private string inputFiles = string.Empty;

        private string openArguments = string.Empty;

        /// <summary>
        /// Semicolon-separated output file names, relative to the directory of a run copy; only
        /// used when whole directories are copied.
        /// </summary>
        private string outputFiles = string.Empty;
        private string inputSource = string.Empty;

        /// <summary>
        /// Selects which response handler the ResponseHandler property returns.
        /// </summary>
        private ModelDataType responseModelDataType = ModelDataType.Template;

        /// <summary>
        /// One instance of each handler type is kept. Switching InputModelDataType or
        /// ResponseModelDataType only selects another instance, so the settings of the unselected
        /// handlers are kept.
        /// </summary>
        private ResponseFileHandler templateResponseHandler = new ResponseFileHandler();
        private CsvInputHandler csvInputHandler = new CsvInputHandler();
        private CsvResponseHandler csvResponseHandler = new CsvResponseHandler();
        private IniInputHandler iniInputHandler = new IniInputHandler();
        private IniResponseHandler iniResponseHandler = new IniResponseHandler();
        private XmlInputHandler xmlInputHandler = new XmlInputHandler();
        private XmlResponseHandler xmlResponseHandler = new XmlResponseHandler();
        private AssemblyInputHandler assemblyInputHandler = new AssemblyInputHandler();
        private AssemblyResponseHandler assemblyResponseHandler = new AssemblyResponseHandler();
        private HisResponseHandler hisResponseHandler = new HisResponseHandler();

        /// <summary>
        /// Zero-based run chosen by the user. It is stored unclamped; the SelectedRun getter clamps
        /// it into the valid range.
        /// </summary>
        private int selectedRun = 0;

        private bool cleanUpFiles = true;

        /// <summary>
        /// Number of runs handed to the handlers when they read parameters or apply input.
        /// </summary>
        private int runs = 1;

        private bool cleanUpRealizations = true;
        #endregion

        #region For reading of legacy information

        /// <summary>
        /// This handler will be kept for backwards compatibility.
        /// </summary>
        public InputFileHandler TemplateInputHandler { get; private set; } = new InputFileHandler();

        #endregion
        
        /// <summary>
        /// Wires up the owned objects: the template lists get add hooks that tag new templates, and
        /// the handlers get a back-reference to this object.
        /// </summary>
        public RunModelData()
        {
            // Methods to add new Templates
            inputTemplates.AddMethod = AddInputTemplate;
            // Must be set before templates are added, otherwise added templates would lack their
            // owner and parameter type.
            responseTemplates.AddMethod = AddResponseTemplate;

            // The handlers receive a reference to this object.
            csvInputHandler.RunModelData = this;
            csvResponseHandler.RunModelData = this;
            xmlInputHandler.RunModelData = this;
            xmlResponseHandler.RunModelData = this;
            iniInputHandler.RunModelData = this;
            iniResponseHandler.RunModelData = this;
            TemplateInputHandler.RunModelData = this;
            templateResponseHandler.RunModelData = this;
            hisResponseHandler.RunModelData = this;
        }

        #region Definition of properties

        /// <summary>
        /// Returns the instance itself.
        /// </summary>
        public RunModelData This
        {
            get { return this; }
        }

        /// <summary>
        /// The input text file that is used. After opening a file the content is placed in the model.
        /// </summary>
        [ReadOnly(true)]
        [XmlIgnore]
        public string Input
        {
            // Holds the text of the current input, refreshed by GetInputText whenever a setting
            // that changes the input source is assigned.
            get { return input; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Input");
                input = value;
                DataEventPublisher.AfterChange(this, "Input");
            }
        }

        /// <summary>
        /// The input text file that is used. After opening a file the content is placed in the model.
        /// </summary>
        [Format("Input file|*.*")]
        [Exists]
        public FileInfo InputFileInfo
        {
            get { return inputFileInfo; }
            // Setting the file also reloads Input. The Input change events therefore fire between
            // this property's BeforeChange and AfterChange.
            set
            {
                DataEventPublisher.BeforeChange(this, "InputFileInfo");
                inputFileInfo = value;

                // Reads the first input file (or the file its handler refers to) so the shown text
                // follows the new selection; it is empty when the file does not exist.
                Input = GetInputText();

                DataEventPublisher.AfterChange(this, "InputFileInfo");
            }
        }

        /// <summary>
        /// The directory on the local machine where the input files are located
        /// </summary>
        [NotClear]
        [Exists]
        public DirectoryInfo InputDirectoryInfo
        {
            get { return inputDirectoryInfo; }
            set
            {
                DataEventPublisher.BeforeChange(this, "InputDirectoryInfo");
                inputDirectoryInfo = value;

                // Reloads Input so the shown text follows the new directory; in directory mode the
                // text comes from the first name in InputFiles.
                Input = GetInputText();

                DataEventPublisher.AfterChange(this, "InputDirectoryInfo");
            }
        }

        /// <summary>
        /// The executable which is used to open the input file.
        /// </summary>
        [Format("Executable file|*.exe")]
        [Exists]
        public FileInfo OpenFileInfo
        {
            get { return openFileInfo; }
            set
            {
                DataEventPublisher.BeforeChange(this, "OpenFileInfo");
                openFileInfo = value;
                DataEventPublisher.AfterChange(this, "OpenFileInfo");
            }
        }

        /// <summary>
        /// Changing the type does not copy settings between handlers; InputHandler just starts
        /// returning another instance.
        /// </summary>
        [Translation("ModelDataType")]
        public ModelDataType InputModelDataType
        {
            get { return inputModelDataType; }
            set
            {
                DataEventPublisher.BeforeChange(this, "InputModelDataType");
                inputModelDataType = value;
                DataEventPublisher.AfterChange(this, "InputModelDataType");
            }
        }

        /// <summary>
        /// Returns or replaces the handler that matches InputModelDataType. His is a valid response
        /// type only, so with that type, or any unlisted one, both the getter and the setter throw
        /// NotSupportedException.
        /// </summary>
        [Validate]
        [XmlOldName("FileHandler")]
        public IInputModelData InputHandler
        {
            get
            {
                switch (inputModelDataType)
                {
                    case ModelDataType.Template:
                        return TemplateInputHandler;
                    case ModelDataType.Assembly:
                        return assemblyInputHandler;
                    case ModelDataType.CSV:
                        return csvInputHandler;
                    case ModelDataType.Key:
                        return iniInputHandler;
                    case ModelDataType.XML:
                        return xmlInputHandler;
                    default:
                        throw new NotSupportedException(inputModelDataType.ToString());
                }
            }
            set
            {
                // The value is stored in the slot of the current InputModelDataType and cast to
                // that slot's class. InputModelDataType must therefore be set first, and a handler
                // of another class makes the cast throw InvalidCastException.
                switch (inputModelDataType)
                {
                    case ModelDataType.Template:
                        TemplateInputHandler = (InputFileHandler)value;
                        break;
                    case ModelDataType.Assembly:
                        assemblyInputHandler = (AssemblyInputHandler)value;
                        break;
                    case ModelDataType.CSV:
                        csvInputHandler = (CsvInputHandler)value;
                        break;
                    case ModelDataType.Key:
                        iniInputHandler = (IniInputHandler)value;
                        break;
                    case ModelDataType.XML:
                        xmlInputHandler = (XmlInputHandler)value;
                        break;
                    default:
                        throw new NotSupportedException(inputModelDataType.ToString());
                }
            }
        }

        [Translation("ModelDataType")]
        public ModelDataType ResponseModelDataType
        {
            get { return responseModelDataType; }
            set
            {
                DataEventPublisher.BeforeChange(this, "ResponseModelDataType");
                responseModelDataType = value;
                DataEventPublisher.AfterChange(this, "ResponseModelDataType");
            }
        }

        /// <summary>
        /// Returns or replaces the response handler that matches ResponseModelDataType. Unlike the
        /// input side, His is supported here.
        /// </summary>
        [Validate]
        public IResponseModelData ResponseHandler
        {
            get
            {
                switch (responseModelDataType)
                {
                    case ModelDataType.Template:
                        return templateResponseHandler;
                    case ModelDataType.Assembly:
                        return assemblyResponseHandler;
                    case ModelDataType.CSV:
                        return csvResponseHandler;
                    case ModelDataType.XML:
                        return xmlResponseHandler;
                    case ModelDataType.Key:
                        return iniResponseHandler;
                    case ModelDataType.His:
                        return hisResponseHandler;
                    default:
                        throw new NotSupportedException(responseModelDataType.ToString());
                }
            }
            set
            {
                // As with InputHandler, the setter writes into the slot of the current
                // ResponseModelDataType and casts to that slot's class, so the type has to be set
                // first.
                switch (responseModelDataType)
                {
                    case ModelDataType.Template:
                        templateResponseHandler = (ResponseFileHandler)value;
                        break;
                    case ModelDataType.Assembly:
                        assemblyResponseHandler = (AssemblyResponseHandler)value;
                        break;
                    case ModelDataType.CSV:
                        csvResponseHandler = (CsvResponseHandler)value;
                        break;
                    case ModelDataType.XML:
                        xmlResponseHandler = (XmlResponseHandler)value;
                        break;
                    case ModelDataType.Key:
                        iniResponseHandler = (IniResponseHandler)value;
                        break;
                    case ModelDataType.His:
                        hisResponseHandler = (HisResponseHandler)value;
                        break;
                    default:
                        throw new NotSupportedException(responseModelDataType.ToString());
                }
            }
        }

        /// <summary>
        /// Exposes the hooked list itself, so templates added by callers go through
        /// AddInputTemplate.
        /// </summary>
        [NotNull]
        public IList<ParameterTemplate> InputTemplates
        {
            get { return inputTemplates; }
        }

        [NotNull]
        public IList<ParameterTemplate> ResponseTemplates
        {
            get { return responseTemplates; }
        }

        /// <summary>
        /// Tells whether a run copies only the input file or the whole directory that holds it.
        /// </summary>
        public SystemInputType CopyInputType
        {
            get
            {
                // A directory input can only be copied as a directory, so the stored value is
                // ignored in that mode.
                if (inputType == SystemInputType.Directory) return SystemInputType.Directory;
                return copyInputType;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "CopyInputType");
                copyInputType = value;
                // The copy mode changes which files are listed, so Input is reloaded.
                Input = GetInputText();
                DataEventPublisher.AfterChange(this, "CopyInputType");
            }
        }

        public string InputFiles
        {
            get { return inputFiles; }
            set
            {
                DataEventPublisher.BeforeChange(this, "InputFiles");
                inputFiles = value;
                // In directory mode the first listed name is the file shown as Input, so the text
                // is reloaded.
                Input = GetInputText();
                DataEventPublisher.AfterChange(this, "InputFiles");
            }
        }

        public string OutputFiles
        {
            get { return outputFiles; }
            set
            {
                DataEventPublisher.BeforeChange(this, "OutputFiles");
                outputFiles = value;
                DataEventPublisher.AfterChange(this, "OutputFiles");
            }
        }

        /// <summary>
        /// The arguments that are used to run the executable.
        /// </summary>
        [Translation("Arguments")]
        public string OpenArguments
        {
            get { return openArguments; }
            set
            {
                DataEventPublisher.BeforeChange(this, "OpenArguments");
                openArguments = value;
                DataEventPublisher.AfterChange(this, "OpenArguments");
            }
        }

        /// <summary>
        /// Gives access to the assembly input handler only while Assembly input is selected; in any
        /// other mode it is null.
        /// </summary>
        public AssemblyInputHandler AssemblyInputHandler
        {
            get
            {
                if (InputModelDataType != ModelDataType.Assembly) return null;
                return assemblyInputHandler;
            }
        }

        /// <summary>
        /// Gives access to the assembly response handler only while Assembly responses are
        /// selected; in any other mode it is null.
        /// </summary>
        public AssemblyResponseHandler AssemblyResponseHandler
        {
            get
            {
                if (ResponseModelDataType != ModelDataType.Assembly) return null;

                return assemblyResponseHandler;
            }
        }

        /// <summary>
        /// Are the directories and files used in the uncertainties analyses removed after the calculation?
        /// By default <c>true</c> is returned
        /// </summary>
        public bool CleanUpFiles
        {
            get { return cleanUpFiles; }
            set
            {
                DataEventPublisher.BeforeChange(this, "CleanUpFiles");
                cleanUpFiles = value;
                DataEventPublisher.AfterChange(this, "CleanUpFiles");
            }
        }

        /// <summary>
        /// Returns if the input of the model is a directory or a single file.
        /// </summary>
        public SystemInputType InputType
        {
            get { return inputType; }
            set
            {
                DataEventPublisher.BeforeChange(this, "InputType");
                inputType = value;
                DataEventPublisher.AfterChange(this, "InputType");
            }
        }

        /// <summary>
        /// Do the input files and run directory originate from the same file or directory
        /// </summary>
        public bool RunSameDirectory
        {
            get { return runSameDirectory; }
            set
            {
                DataEventPublisher.BeforeChange(this, "RunSameDirectory");
                runSameDirectory = value;
                DataEventPublisher.AfterChange(this, "RunSameDirectory");
            }
        }

        /// <summary>
        /// The directory where the model calculations take place
        /// </summary>
        [Exists]
        [NotClear]
        public DirectoryInfo RunDirectoryInfo
        {
            // Copies for runs are created under this directory by GetFreeLocation.
            get
            {
                // Without an explicit directory, the location is derived so that copies sit next
                // to what is copied.
                if (runSameDirectory || runDirectoryInfo == null)
                {
                    if (InputType == SystemInputType.File && CopyInputType == SystemInputType.File)
                    {
                        // A single copied file sits beside the original; for example /m/case/a.inp
                        // gives /m/case.
                        return inputFileInfo?.Directory;
                    }

                    if (InputType == SystemInputType.File && CopyInputType == SystemInputType.Directory)
                    {
                        // A copy of the file's directory must sit beside that directory, so its
                        // parent is used; /m/case/a.inp gives /m.
                        return inputFileInfo == null ? null : new DirectoryInfo(inputFileInfo.Directory.Parent.FullName);
                    }

                    // Directory input: copies of /m/case are created in /m.
                    return inputDirectoryInfo == null ? null : new DirectoryInfo(inputDirectoryInfo.Parent.FullName);
                }

                return runDirectoryInfo;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "RunDirectoryInfo");
                runDirectoryInfo = value;
                DataEventPublisher.AfterChange(this, "RunDirectoryInfo");
            }
        }

        /// <summary>
        /// Gets the run required to perform the uncertainty analyses.
        /// </summary>
        [XmlOmit(1)]
        [Minimum(1, true, 0.000001)]
        public virtual int Runs
        {
            get { return runs; }
            // Besides its own change events, the setter raises a list-modified event for both
            // template lists so their listeners are notified after the run count changes.
            set
            {
                DataEventPublisher.BeforeChange(this, "Runs");
                runs = value;
                DataEventPublisher.AfterChange(this, "Runs");

                DataEventPublisher.DataListModified(InputTemplates);
                DataEventPublisher.DataListModified(ResponseTemplates);
            }
        }

        /// <summary>
        /// Gets or sets the selected run.
        /// </summary>
        [XmlOmit(0)]
        public int SelectedRun
        {
            // Clamps the stored value into 0..Runs-1. For example, a stored 5 with Runs 3 gives 2,
            // and a negative value gives 0. With Runs 0, Min gives -1 and Max turns it into 0.
            get { return Math.Max(0, Math.Min(selectedRun, Runs - 1)); }
            set
            {
                DataEventPublisher.BeforeChange(this, "SelectedRun");
                selectedRun = value;
                DataEventPublisher.AfterChange(this, "SelectedRun");
            }
        }

        /// <summary>
        /// One-based label form of SelectedRun, "Run1" to "RunN", with GetDomain supplying the
        /// choices.
        /// </summary>
        [XmlIgnore]
        [Domain]
        [Translation("SelectedRun")]
        public string SelectedRunString
        {
            get { return string.Format("Run{0}", SelectedRun + 1); }
            set
            {
                // "Run3" sets SelectedRun to 2. Text that does not start with "Run", or whose
                // remainder is not an integer, is ignored without error. Out-of-range numbers are
                // stored and then clamped by the SelectedRun getter.
                string input = value;
                if (input.StartsWith("Run"))
                {
                    int runIndex;
                    if (Int32.TryParse(input.Substring(3), out runIndex))
                    {
                        SelectedRun = runIndex - 1;
                    }
                }
            }
        }

        /// <summary>
        /// When true, realization files are to be removed after the calculation; true is the
        /// default value omitted from the XML.
        /// </summary>
        [XmlOmit(true)]
        public bool CleanUpRealizations
        {
            get { return cleanUpRealizations; }
            set
            {
                DataEventPublisher.BeforeChange(this, "CleanUpRealizations");
                cleanUpRealizations = value;
                DataEventPublisher.AfterChange(this, "CleanUpRealizations");
            }
        }

        /// <summary>
        /// Represents the  input-source name.
        /// </summary>
        [Domain]
        [XmlIgnore]
        public string InputSource
        {
            // Name of the referenced file, chosen from GetDomain, that GetInputText shows when the
            // input handler is an IPossibleParametersProvider. The empty default keeps the main
            // input file.
            get
            {
                return inputSource;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "InputSource");
                inputSource = value;
                // A different source means a different file to show, so Input is reloaded.
                Input = GetInputText();
                DataEventPublisher.AfterChange(this, "InputSource");
            }
        }

        #endregion

        #region Definition of methods

        /// <summary>
        /// Lists the uncertain input parameter names read by the current input handler from the
        /// original input, not from a run copy.
        /// </summary>
        public string[] GetInputParameters()
        {
            if (InputType == SystemInputType.File)
            {
                if (InputFileInfo == null ||
                    !File.Exists(InputFileInfo.FullName.Trim()))
                {
                    // A missing or unset input file gives an empty list instead of an error.
                    return new string[0];
                }

                return InputHandler.GetInputParameters(InputFileInfo.FullName.Trim(), runs);
            }
            else
            {
                if (InputDirectoryInfo == null)
                {
                    return new string[0];
                }

                // Parameters of all listed files are concatenated in InputFiles order. ApplyInput
                // relies on this order when it splits the value array per file.
                List<String> parameters = new List<string>();

                foreach (var file in GetInputFiles(InputDirectoryInfo.FullName))
                {
                    // Listed names that do not exist on disk are skipped, so they add no
                    // parameters.
                    if (!File.Exists(file)) continue;
                    parameters.AddRange(InputHandler.GetInputParameters(file.Trim(), runs));
                }

                return parameters.ToArray();
            }
        }

        /// <summary>
        /// Returns the base value of one input parameter as found in the original input files.
        /// </summary>
        public double GetBasecase(string parameter)
        {
            // Names ending in .Factor give 1 and names ending in .Shift give 0, without any file
            // being read.
            if (parameter.EndsWith(".Factor")) return 1.0;
            if (parameter.EndsWith(".Shift")) return 0;

            // Files are tried in order and the first non-NaN value wins. NaN is returned when no
            // file has the parameter, and 0 when no input files are configured at all.
            if (GetInputFiles().Length > 0)
            {
                var parameters = GetInputFiles();
                foreach (var path in parameters)
                {
                    var basecase = InputHandler.GetBasecase(path, parameter);
                    if (!double.IsNaN(basecase))
                    {
                        return basecase;
                    }
                }
                return double.NaN;
            }
            
            return 0.0; 
        }

        /// <summary>
        /// Lists the response names the response handler finds in the original input location, with
        /// one of three layouts chosen by the input and copy modes.
        /// </summary>
        public string[] GetResponseParameters()
        {
            if (InputType == SystemInputType.File &&
                CopyInputType == SystemInputType.File)
            {
                if (InputFileInfo == null ||
                    !File.Exists(InputFileInfo.FullName.Trim()))
                {
                    return new string[0];
                }

                // With a single copied file, responses are read from the input file itself.
                return ResponseHandler.GetResponseParameters(InputFileInfo.FullName.Trim(), Runs);
            }
            else if (InputType == SystemInputType.File &&
                     CopyInputType == SystemInputType.Directory)
            {
                if (InputFileInfo == null ||
                    !File.Exists(InputFileInfo.FullName.Trim()))
                {
                    return new string[0];
                }

                // The input file's directory is copied as a whole, so the output names are
                // resolved inside that directory.
                var directory = InputFileInfo.DirectoryName;

                List<String> responses = new List<string>();

                foreach (var outputFile in GetOutputFiles(directory))
                {
                    responses.AddRange(ResponseHandler.GetResponseParameters(outputFile.Trim(), Runs));
                }

                return responses.ToArray();
            }
            else
            {
                if (InputDirectoryInfo == null)
                {
                    return new string[0];
                }

                List<String> responses = new List<string>();

                // Directory input: output names are resolved inside the input directory, and
                // responses are gathered in OutputFiles order.
                foreach (var outputFile in GetOutputFiles(InputDirectoryInfo.FullName))
                {
                    responses.AddRange(ResponseHandler.GetResponseParameters(outputFile.Trim(), Runs));
                }

                return responses.ToArray();
            }
        }

        /// <summary>
        /// Input files of the original model: the single input file, or each InputFiles name joined
        /// to the input directory. An unset location gives an empty array.
        /// </summary>
        public string[] GetInputFiles()
        {
            if (InputType == SystemInputType.File)
            {
                if (InputFileInfo == null) return new string[0];
                return GetInputFiles(InputFileInfo.FullName);
            }
            else
            {
                if (InputDirectoryInfo == null) return new string[0];
                return GetInputFiles(InputDirectoryInfo.FullName);
            }
        }
        
        /// <summary>
        /// Output files of the original model. When only the file is copied, the input file itself
        /// is the output; otherwise OutputFiles names are resolved in the input file's directory or
        /// in the input directory.
        /// </summary>
        public string[] GetOutputFiles()
        {
            if (CopyInputType == SystemInputType.File)
            {
                if (InputFileInfo == null) return new string[0];
                return GetInputFiles(InputFileInfo.FullName);
            }
            else
            {
                if (InputType == SystemInputType.File)
                {
                    if (InputFileInfo == null) return new string[0];
                    return GetOutputFiles(InputFileInfo.Directory.FullName);
                }
                else
                {
                    if (InputDirectoryInfo == null) return new string[0];
                    return GetOutputFiles(InputDirectoryInfo.FullName);
                }
            }
        }

        /// <summary>
        /// Opens the model program on the given location when it exists, in which case the location
        /// is kept afterwards. Otherwise it creates a fresh copy, writes x into every input file
        /// with run 0, and has the copy removed when the program exits.
        /// </summary>
        public void OpenFile(double[] x, string location)
        {
            var keepLocation = LocationExists(location);
            
            if (!keepLocation)
            {
                location = GetFreeLocation();
                var inputFiles = GetInputFiles(location);

                foreach (var inputFile in inputFiles)
                {
                    // The same path is passed as source and target, so the copy is edited in
                    // place.
                    InputHandler.ApplyInput(inputFile, inputFile, x, 0, Runs);
                }
            }

            OpenFile(location, !keepLocation);
        }

        public void OpenInputFile()
        {
            if (InputType == SystemInputType.File)
            {
                if (InputFileInfo != null)
                {
                    OpenFile(InputFileInfo.FullName, false);
                }
            }
            else
            {
                if (InputDirectoryInfo != null)
                {
                    OpenFile(InputDirectoryInfo.FullName, false);
                }
            }
        }

        /// <summary>
        /// Returns the input text that x would produce for the selected run. When no existing
        /// location is given, a temporary copy is made, filled in, read and released at once.
        /// </summary>
        public string GetText(double[] x, string location)
        {
            var customLocation = LocationExists(location);
            if (!customLocation)
            {
                location = GetFreeLocation();
                var inputFiles = GetInputFiles(location);

                foreach (var inputFile in inputFiles)
                {
                    // Unlike OpenFile(double[], string), this passes SelectedRun, so the text
                    // reflects the run the user picked.
                    InputHandler.ApplyInput(inputFile, inputFile, x, SelectedRun, Runs);
                }
            }

            var text = GetInputText(location);

            if (!customLocation)
            {
                // Only the temporary copy is released; a caller-supplied location is left in
                // place.
                ReleaseFile(location);
            }

            return text;
        }

        /// <summary>
        /// Reports one error for each configured input file that is missing on disk; an empty array
        /// means every input file was found.
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateModel()
        {
            List<ValidationResult> results = new List<ValidationResult>();

            foreach (var file in GetInputFiles())
            {
                if (!File.Exists(file))
                {
                    results.Add(new ValidationResult(ValidationResultType.Error, string.Format(LocalizationManager.GetTranslatedText(this, "FileDoesntExist"), file)));
                    continue;
                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// Makes a fresh run copy, writes the values x for the given run into it and returns its
        /// location, which GetResults must later receive so the copy can be released.
        /// </summary>
        public string ApplyInput(double[] x, int run = 0)
        {
            var freeLocation = GetFreeLocation();
            
            var inputNames = GetInputFiles(freeLocation);

            if (inputNames.Length == 1)
            {
                // A single input file receives the whole array.
                InputHandler.ApplyInput(inputNames[0], inputNames[0], x, run, Runs);
            }
            else
            {
                // Each file takes the next slice of x, sized by the number of parameters it
                // reports. For example, with a.inp having 2 parameters and b.inp 3, a.inp gets
                // x[0..1] and b.inp gets x[2..4]. The slices follow the file order of
                // GetInputParameters.
                int counter = 0;
                foreach (var inputFile in inputNames)
                {
                    // Get the number of uncertainties
                    var inputParameters = InputHandler.GetInputParameters(inputFile, Runs);

                    // Move the part of the input array that belongs to this input
                    var fileInputs = new double[inputParameters.Length];
                    for (int i = 0; i < inputParameters.Length; i++)
                    {
                        // x must be at least as long as the total parameter count, or this
                        // indexing throws.
                        fileInputs[i] = x[counter++];
                    }

                    // Adjust the parameters
                    InputHandler.ApplyInput(inputFile, inputFile, fileInputs, run, Runs);
                }
            }

            return freeLocation;
        }

        /// <summary>
        /// Reads the response values of one run from the outputs of a location made by ApplyInput,
        /// and then releases that location when CleanUpFiles is set.
        /// </summary>
        public double[] GetResults(string freeLocation, int run = 0)
        {
            var locations = GetOutputFiles(freeLocation);

            var results = new List<double>();

            foreach (var location in locations)
            {
                // The response names are read from the original model, not the copy, and values
                // are appended per output file in order.
                results.AddRange(ResponseHandler.GetResponse(location, GetResponseParameters(), run));
            }

            // Do some clean up
            if (CleanUpFiles)
            {
                // When CleanUpFiles is false the copy stays on disk and its name stays reserved.
                ReleaseFile(freeLocation);
            }

            return results.ToArray();
        }

        /// <summary>
        /// Directory the model should run in for a location. When only a file is copied, this is
        /// the original input file's directory; otherwise it is the directory of a file location,
        /// or the location itself.
        /// </summary>
        public string GetWorkingDir(string location)
        {
            if (CopyInputType == SystemInputType.File)
            {
                return InputFileInfo.DirectoryName;
            }
            else
            {
                if (File.Exists(location))
                {
                    return new FileInfo(location).DirectoryName;
                }
                else
                {
                    return location;
                }
            }
        }

        /// <summary>
        /// Stores an evaluated input at targetLocation. In file copy mode the evaluation's text is
        /// written as the file.
        /// </summary>
        public void Save(ZEvaluation zEvaluation, string targetLocation)
        {
            switch (CopyInputType)
            {
                case SystemInputType.File:
                    File.WriteAllText(targetLocation, zEvaluation.Text);
                    break;
                case SystemInputType.Directory:
                    
                    // When the evaluation's own copy is gone, the directory is rebuilt from the
                    // original input directory and its values are written again with run 0;
                    // otherwise the existing copy is copied as it is.
                    if (!LocationExists(zEvaluation.Location))
                    {
                        if (InputDirectoryInfo != null)
                        {
                            CopyDirectory(InputDirectoryInfo.FullName, targetLocation);
                            var inputFiles = GetInputFiles(targetLocation);

                            foreach (var inputFile in inputFiles)
                            {
                                InputHandler.ApplyInput(inputFile, inputFile, zEvaluation.X, 0, Runs);
                            }
                        }

                    }
                    else
                    {
                        CopyDirectory(zEvaluation.Location, targetLocation);
                    }
                    break;
            }
        }

        #endregion
        #region Event handling


        /// <summary>
        /// Add hook for InputTemplates: it makes this object the owner and tags the template as
        /// input.
        /// </summary>
        private void AddInputTemplate(ParameterTemplate template)
        {
            template.RunModelData = this;
            template.Type = ParameterType.Input;
        }

        /// <summary>
        /// Add hook for ResponseTemplates: it makes this object the owner and tags the template as
        /// output.
        /// </summary>
        private void AddResponseTemplate(ParameterTemplate template)
        {
            template.RunModelData = this;
            template.Type = ParameterType.Output;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// True only for a non-blank path that names an existing file or directory; null and
        /// whitespace give false.
        /// </summary>
        private bool LocationExists(string location)
        {
            return location != null && !string.IsNullOrWhiteSpace(location) && (File.Exists(location) || Directory.Exists(location));
        }

        /// <summary>
        /// In file mode the argument is already the input file path and is returned alone. In
        /// directory mode each InputFiles name is trimmed and appended; for example "a.inp; b.inp"
        /// under /run/case0 gives /run/case0/a.inp and /run/case0/b.inp. Empty entries from doubled
        /// semicolons are dropped.
        /// </summary>
        private string[] GetInputFiles(string inputDirectory)
        {
            if (InputType == SystemInputType.File)
            {
                return new [] {inputDirectory};
            }
            else
            {
                List<string> names = new List<string>();
                var inputNames = inputFiles.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var inputName in inputNames)
                {
                    names.Add( inputDirectory + Path.DirectorySeparatorChar + inputName.Trim());
                }

                return names.ToArray();
            }
        }
        
        /// <summary>
        /// Resolves output files for a path that may be a file or a directory. A nonexistent path
        /// gives an empty array.
        /// </summary>
        public string[] GetOutputFiles(string inputDirectory)
        {
            if (File.Exists(inputDirectory))
            {
                // When only the file is copied, the model writes its responses into that same
                // file.
                if (CopyInputType == SystemInputType.File)
                    return new[] { inputDirectory };

                // The path is a file inside a copied directory, so outputs are resolved next to
                // it.
                var directory = new FileInfo(inputDirectory).DirectoryName;

                List<string> names = new List<string>();
                var inputNames = outputFiles.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var inputName in inputNames)
                {
                    names.Add(Path.Combine(directory, inputName.Trim()));
                }

                return names.ToArray();
            }
            else if (Directory.Exists(inputDirectory))
            {
                // The path is a directory copy, so outputs are resolved inside it.
                List<string> names = new List<string>();
                var inputNames = outputFiles.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var inputName in inputNames)
                {
                    names.Add(Path.Combine(inputDirectory, inputName.Trim()));
                }

                return names.ToArray();
            }
            else
            {
                return new string[0];
            }

        }

        /// <summary>
        /// Starts the configured executable with OpenArguments split on spaces; "{input}" is replaced
        /// by the location and "{output}" by its output files, separated by ';'. OpenFileInfo must
        /// be set. The process is tracked in processFiles so the Exited handler can find its
        /// location.
        /// </summary>
        private void OpenFile(string freeLocation, bool removeFilesAfterRun)
        {

            string[] arguments = OpenArguments.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // All output files go into one argument joined by ';'. For example, "-i {input} -o
            // {output}" with a file copy /m/a0.inp becomes "-i /m/a0.inp -o /m/a0.inp", since in
            // file copy mode the copy is also the output.
            string outputName = string.Join(";", GetOutputFiles(freeLocation));
            for (int i = 0; i < arguments.Length; i++)
            {
                arguments[i] = arguments[i].Replace("{input}", freeLocation);
                arguments[i] = arguments[i].Replace("{output}", outputName);
            }

            Process process = new Process();
            // Without this the Exited event is not raised, and the handlers would never release
            // the copy or reload Input.
            process.EnableRaisingEvents = true;
            if (removeFilesAfterRun)
            {
                process.Exited += process_ExitedRemoveFiles;
            }
            else
            {
                process.Exited += process_ExitedUpdateFiles;
            }

            process.StartInfo.FileName = OpenFileInfo.FullName;
                
            process.StartInfo.Arguments = RunExternalExecutable.CombineArguments(arguments);

            // Registered before Start so the entry exists even if the process exits right away.
            processFiles[process] = freeLocation;

            process.Start();
        }

        /// <summary>
        /// Exit handler for temporary copies: releases the location recorded for the process and
        /// drops the entry.
        /// </summary>
        private void process_ExitedRemoveFiles(object sender, EventArgs e)
        {
            Process process = (Process)sender;

            if (processFiles.ContainsKey(process))
            {
                ReleaseFile(processFiles[process]);
                processFiles.Remove(process);
            }
        }

        /// <summary>
        /// Exit handler for runs opened on an existing location: the program may have changed the
        /// original input, so the shown text is reloaded from it.
        /// </summary>
        private void process_ExitedUpdateFiles(object sender, EventArgs e)
        {
            Process process = (Process)sender;

            if (processFiles.ContainsKey(process))
            {
                // update the model text!
                Input = GetInputText();
                processFiles.Remove(process);
            }
        }

        /// <summary>
        /// Undoes a GetFreeLocation reservation, deleting the copy and freeing its name under the
        /// shared lock.
        /// </summary>
        private void ReleaseFile(string location)
        {
            lock (reservedFilesLock)
            {
                // File copy: the location is the copied file itself.
                if (InputType == SystemInputType.File && CopyInputType == SystemInputType.File)
                {
                    if (File.Exists(location))
                        File.Delete(location);

                    reservedFilesNames.Remove(location);
                }
                else if (InputType == SystemInputType.File && CopyInputType == SystemInputType.Directory)
                {
                    // GetFreeLocation reserved the copied directory but returned the input file
                    // inside it, so the directory is derived from the file path before it is
                    // deleted and unreserved.
                    var fileInfo = new FileInfo(location);
                    var dir = fileInfo.DirectoryName;

                    DeleteDirectory(dir);

                    reservedFilesNames.Remove(dir);
                }
                else if (InputType == SystemInputType.Directory && CopyInputType == SystemInputType.Directory)
                {
                    // Directory copy: the location is the copied directory.
                    DeleteDirectory(location);

                    reservedFilesNames.Remove(location);
                }
                else
                {
                    // Since CopyInputType reports Directory for directory input, this branch is
                    // only reached for other combinations of the two modes.
                    throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Reserves a path that exists neither on disk nor in the shared reserved list, creates the
        /// copy there and returns it. Checking and reserving happen under one lock so concurrent
        /// calls cannot get the same path.
        /// </summary>
        private string GetFreeLocation()
        {
            lock (reservedFilesLock)
            {
                int counter = 0;

                if (InputType == SystemInputType.File && CopyInputType == SystemInputType.File)
                {
                    var directory = RunDirectoryInfo.FullName;

                    // Only the last dot starts the extension: model.v2.inp gives ".inp" and the
                    // base "model.v2", so the candidates are model.v20.inp, model.v21.inp and so
                    // on in the run directory. A name without a dot gets no extension.
                    var parts = inputFileInfo.Name.Split('.');
                    var extension = parts.Length > 1 ? "." + parts[parts.Length - 1] : string.Empty;

                    var nameWithoutExtension = inputFileInfo.Name.Substring(0, inputFileInfo.Name.Length - extension.Length);

                    var path = directory + Path.DirectorySeparatorChar + nameWithoutExtension +
                               counter++ + extension;

                    while (File.Exists(path) || reservedFilesNames.Contains(path))
                    {
                        path = directory + Path.DirectorySeparatorChar + nameWithoutExtension +
                               counter++ + extension;
                    }

                    // The name is reserved before copying, so it stays taken while the copy is
                    // being written.
                    reservedFilesNames.Add(path);
                    File.Copy(inputFileInfo.FullName, path);

                    return path;
                }
                // The directory holding the input file is copied under the run directory with a
                // numbered name, for example case0, case1. The return value is the input file's
                // path inside that copy.
                if (InputType == SystemInputType.File && CopyInputType == SystemInputType.Directory)
                {
                    var sourceDirectory = inputFileInfo.DirectoryName;
                    var inputPath = Path.Combine(RunDirectoryInfo.FullName, inputFileInfo.Directory.Name);
                    var path = inputPath + counter++;

                    while (Directory.Exists(path) || reservedFilesNames.Contains(path))
                    {
                        path = inputPath + counter++;
                    }

                    reservedFilesNames.Add(path);
                    CopyDirectory(sourceDirectory, path);

                    return Path.Combine(path, inputFileInfo.Name);
                }
                else if (InputType == SystemInputType.Directory && CopyInputType == SystemInputType.Directory)
                {
                    // The whole input directory is copied as name0, name1 and so on under the run
                    // directory, and the copied directory is returned.
                    var sourceDirectory = inputDirectoryInfo.FullName;
                    var inputPath = Path.Combine(RunDirectoryInfo.FullName, inputDirectoryInfo.Name);
                    var path = inputPath + counter++;

                    while (Directory.Exists(path) || reservedFilesNames.Contains(path))
                    {
                        path = inputPath + counter++;
                    }

                    reservedFilesNames.Add(path);
                    CopyDirectory(sourceDirectory, path);

                    return path;
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Recursively copies files and subdirectories from source into target, creating target
        /// when missing and overwriting files that already exist there.
        /// </summary>
        private void CopyDirectory(string source, string target)
        {
            //if target directory does not exist create it
            if (!Directory.Exists(target))
            {
                Directory.CreateDirectory(target);
            }

            //Now copy all of the directories and files
            foreach (string dirPath in Directory.GetFileSystemEntries(source))
            {
                var fileName = Path.GetFileName(dirPath);
                var newPath = Path.Combine(target, fileName);

                if (Directory.Exists(dirPath))
                {
                    CopyDirectory(dirPath, newPath);
                }
                else
                {
                    File.Copy(dirPath, newPath, true);
                }
            }
        }

        /// <summary>
        /// Recursively deletes a directory tree, deepest directories first, so every directory is
        /// empty when Directory.Delete runs.
        /// </summary>
        private void DeleteDirectory(string path)
        {
            foreach (var directory in Directory.GetDirectories(path))
            {
                DeleteDirectory(directory);
            }

            foreach (var file in Directory.GetFiles(path))
            {
                var attributes = File.GetAttributes(file);
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // File.Delete fails on read-only files, so the flag is cleared first; XOR
                    // removes it because it is known to be set.
                    File.SetAttributes(file, (attributes ^ FileAttributes.ReadOnly));
                }
                File.Delete(file);
            }
            Directory.Delete(path);
        }

        /// <summary>
        /// Reads the text shown as Input. A blank location means the configured original input;
        /// otherwise the files of that run copy are used. Only the first file counts.
        /// </summary>
        private string GetInputText(string location="")
        {
            var files = string.IsNullOrWhiteSpace(location) ? GetInputFiles() : GetInputFiles(location);

            if (files.Length > 0)
            {
                var path = files[0];
                
                var provider = InputHandler as IPossibleParametersProvider;
                if (provider != null)
                {
                    // A handler that lists referenced files may swap in the file chosen by
                    // InputSource.
                    path = provider.GetReferencedFile(path, InputSource);
                }

                if (File.Exists(path))
                {
                    return File.ReadAllText(path);
                }
            }

            // No files, or a missing file, gives an empty string rather than an error.
            return string.Empty;
        }

        /// <summary>
        /// Gets the domain of the given property
        /// </summary>
        public ICollection GetDomain(string property)
        {
            // Supplies the allowed values for a property; properties with no domain get null.
            switch (property)
            {
                case "InputModelDataType":
                    // Input types offered; His is left out because InputHandler has no His
                    // handler.
                    return new[] 
                           { ModelDataType.Template,
                             ModelDataType.XML,
                             ModelDataType.CSV,
                             ModelDataType.Key,
                             ModelDataType.Assembly
                           };
                case "ResponseModelDataType":
                    return new[] 
                           { ModelDataType.Template,
                             ModelDataType.XML,
                             ModelDataType.CSV,
                             ModelDataType.Key,
                             ModelDataType.His,
                             ModelDataType.Assembly
                           };
                case "InputSource":
                    var possibleParametersProvider = InputHandler as IPossibleParametersProvider;
                    if (possibleParametersProvider != null)
                    {
                        // The empty entry comes first and keeps the main input file as source; the
                        // handler's referenced files follow. When the handler is not a provider,
                        // the case falls through to null.
                        var sources = new List<string> {string.Empty};
                        sources.AddRange(possibleParametersProvider.GetReferencedFiles(inputFileInfo.FullName));

                        return sources;
                    }
                    break;
                    // Run choices are the one-based run labels, "Run1" up to the number of runs.
                    case "SelectedRunString":
                    return Enumerable.Range(1, Runs).Select(i => string.Format("Run{0}", i)).ToList();
            }
            return null;
        }

        /// <summary>
        /// Decides which properties are shown, following the current input, copy and handler modes;
        /// properties not listed are always visible.
        /// </summary>
        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "OpenInputFile":
                    // The open action is only offered when the executable is set and exists.
                    return OpenFileInfo != null && File.Exists(OpenFileInfo.FullName);
                case "InputFileInfo":
                    return InputType == SystemInputType.File;
                case "InputDirectoryInfo":
                    return InputType == SystemInputType.Directory;
                case "RunDirectoryInfo":
                    return !RunSameDirectory;
                case "InputFiles":
                    return InputType == SystemInputType.Directory;
                case "OutputFiles":
                    // Output file names only matter when whole directories are copied.
                    return CopyInputType == SystemInputType.Directory;
                case "AssemblyInputHandler":
                    return InputModelDataType == ModelDataType.Assembly;
                case "AssemblyResponseHandler":
                    return ResponseModelDataType == ModelDataType.Assembly;

                case "InputTemplates":
                    // Templates are hidden when an assembly handler is used, as is the matching
                    // handler otherwise.
                    return InputModelDataType != ModelDataType.Assembly;
                case "ResponseTemplates":
                    return ResponseModelDataType != ModelDataType.Assembly;
                case "InputSource":
                    var possibleParametersProvider = InputHandler as IPossibleParametersProvider;
                    // The source choice is only shown when there is more than one referenced file
                    // to pick from.
                    return possibleParametersProvider != null && inputFileInfo != null && File.Exists(inputFileInfo.FullName) && possibleParametersProvider.GetReferencedFiles(inputFileInfo.FullName).Length > 1;
                case "SelectedRun":
                case "SelectedRunString":
                    // With a single run there is nothing to choose.
                    return Runs > 1;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Only CopyInputType can be disabled; the rest are always editable.
        /// </summary>
        public bool IsEnabled(string property)
        {
            switch (property)
            {
                case "CopyInputType":
                    // Directory input forces directory copies in the CopyInputType getter, so the
                    // choice is locked in that mode.
                    return InputType == SystemInputType.File;
                default:
                    return true;
            }
        }

        #endregion
    }
}
