/*
 * Prepares and runs an external model program by copying its input file or folder into a free,
 * reserved location, writing parameter values into the copy, and reading response values back from
 * the output files. InputType and CopyInputType together select one of three layouts: a file
 * copied as a file, a file copied with its whole folder, or a folder copied as a folder.
 * GetFreeLocation, ReleaseFile, RunDirectoryInfo and the file-list helpers all branch on that same
 * pair. Reading and writing values is delegated to one of several input and response handler
 * objects, chosen by InputModelDataType and ResponseModelDataType. Callers use ApplyInput to
 * reserve a location and write x, then pass the returned location to GetResults, which collects
 * responses and, when CleanUpFiles is set, deletes the copy. Reserved names sit in a static list
 * behind a static lock, so all instances in the process share them, and property setters announce
 * their changes through DataEventPublisher.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;
using Quarovan.Standard.Attributes;
using Quarovan.Probabilistic.ParameterGeneration;

namespace Quarovan.Probabilistic.Calculation
{

    /// <summary>
    /// Implements IVisibleEnabled through IsVisible and IsEnabled, and IDomain through GetDomain.
    /// All three answer per property name, and their answers depend on the current input type, copy
    /// type and chosen handlers.
    /// </summary>
    public class RunModelData : IVisibleEnabled, IDomain
    {
        /// <summary>
        /// Registers AddInputTemplate and AddResponseTemplate as the AddMethod of the two template
        /// lists, and gives the file-format handlers a back-reference to this instance so they can
        /// read its settings.
        /// </summary>
        public RunModelData()
        {
            inputTemplates.AddMethod = AddInputTemplate;
            responseTemplates.AddMethod = AddResponseTemplate;
  
            csvInputHandler.RunModelData = this;
            csvResponseHandler.RunModelData = this;

            xmlInputHandler.RunModelData = this;
            xmlResponseHandler.RunModelData = this;

            iniInputHandler.RunModelData = this;
            iniResponseHandler.RunModelData = this;

            templateInputHandler.RunModelData = this;
            templateResponseHandler.RunModelData = this;

            hisResponseHandler.RunModelData = this;
        }

        /// <summary>
        /// Stamps a template with this owner and marks it as an input parameter.
        /// AddResponseTemplate below does the same but marks it as Output.
        /// </summary>
        void AddInputTemplate(ParameterTemplate template)
        {
            template.RunModelData = this;
            template.Type = ParameterType.Input;
        }

        void AddResponseTemplate(ParameterTemplate template)
        {
            template.RunModelData = this;
            template.Type = ParameterType.Output;
        }

        public RunModelData This
        {
            get { return this; }
        }

        #region General variables

        /// <summary>
        /// Holds the text of the first input file, or of the file chosen through InputSource, as
        /// last read by GetInputText. It is refreshed by the setters that change which file is
        /// shown, and after an external program opened with OpenInputFile exits.
        /// </summary>
        private string input = string.Empty;

        /// <summary>
        /// Not serialized and shown read-only, because it is always derived from the input location
        /// rather than entered.
        /// </summary>
        [XmlIgnore]
        [ReadOnly(true)]
        public string Input
        {
            get { return input; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Input");
                input = value;
                DataEventPublisher.AfterChange(this, "Input");
            }
        }

        private bool cleanUpFiles = true;
        /// <summary>
        /// Indicates whether all locations files have to be removed after a succesfull calculation
        /// Default value is true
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
        /// Holds the chosen copy mode. The CopyInputType getter only returns it when InputType is
        /// File; with Directory input it is overridden.
        /// </summary>
        private SystemInputType copyInputType;

        private SystemInputType inputType;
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
        /// While this stays true (the default), RunDirectoryInfo ignores any directory set
        /// explicitly and derives the run directory from the input location instead.
        /// </summary>
        private bool runSameDirectory = true;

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

        private DirectoryInfo inputDirectoryInfo;

        /// <summary>
        /// Used as the run directory only when RunSameDirectory is false and a value has been set.
        /// </summary>
        private DirectoryInfo runDirectoryInfo;
        /// <summary>
        /// The directory in which the runs are performed
        /// </summary>
        [Exists]
        [NotClear]
        public DirectoryInfo RunDirectoryInfo
        {
            get
            {
                // An explicitly chosen directory wins only when RunSameDirectory is off. Otherwise
                // the result follows the input layout, and it is null when the needed input
                // location is not set.
                if (!runSameDirectory && runDirectoryInfo != null)
                {
                    return runDirectoryInfo;
                }

                // A single copied file is placed next to its original, so the run directory is the
                // input file's own folder.
                if (InputType == SystemInputType.File && CopyInputType == SystemInputType.File)
                {
                    if (inputFileInfo == null)
                    {
                        return null;
                    }

                    return inputFileInfo.Directory;
                }

                // When the whole folder of the input file is copied, the copies become its
                // siblings. For an input of C:\work\case\model.inp this returns C:\work, so copies
                // land at C:\work\case0, C:\work\case1 and so on.
                if (InputType == SystemInputType.File && CopyInputType == SystemInputType.Directory)
                {
                    if (inputFileInfo == null)
                    {
                        return null;
                    }

                    return new DirectoryInfo(inputFileInfo.Directory.Parent.FullName);
                }

                // Directory input is handled the same way: the copies go beside the input folder,
                // in its parent.
                if (inputDirectoryInfo == null)
                {
                    return null;
                }

                return new DirectoryInfo(inputDirectoryInfo.Parent.FullName);
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "RunDirectoryInfo");
                runDirectoryInfo = value;
                DataEventPublisher.AfterChange(this, "RunDirectoryInfo");
            }
        }

        private FileInfo inputFileInfo;
        /// <summary>
        /// The file in which the input will be copied when SystemInputType equals File
        /// </summary>
        [Exists]
        [Attributes.Format("Input file|*.*")]
        public FileInfo InputFileInfo
        {
            get { return inputFileInfo; }
            // The field is assigned before GetInputText runs so that the Input preview is read
            // from the new file, and Input's own change events fire nested inside this property's
            // events.
            set
            {
                DataEventPublisher.BeforeChange(this, "InputFileInfo");
                inputFileInfo = value;
                Input = GetInputText();
                DataEventPublisher.AfterChange(this, "InputFileInfo");
            }
        }

        /// <summary>
        /// This methods allows saving the zevaluation when there is already a backup for this zevaluation
        /// </summary>
        /// <param name="zEvaluation">zevaluation that needs to be saved</param>
        /// <param name="targetLocation">the target location where needs to be saved</param>
        public void Save(ZEvaluation zEvaluation, string targetLocation)
        {
            // When saving as a directory, an existing location is copied whole. Without one, the
            // input folder is copied to the target and x is written into the copied files.
            switch (CopyInputType)
            {
                // In file mode the evaluation's text is written straight to the target path,
                // replacing any existing file there.
                case SystemInputType.File:
                    File.WriteAllText(targetLocation, zEvaluation.Text);
                    break;
                case SystemInputType.Directory:
                    if (LocationExists(zEvaluation.Location))
                    {
                        CopyDirectory(zEvaluation.Location, targetLocation);
                    }
                    else if (InputDirectoryInfo != null)
                    {
                        CopyDirectory(InputDirectoryInfo.FullName, targetLocation);
                        // The files named by InputFiles are looked up inside the new copy, so the
                        // values of x are written into the copy and the original input folder is
                        // left untouched.
                        string[] inputFiles = GetInputFiles(targetLocation);

                        foreach (string inputFile in inputFiles)
                        {
                            // Source and destination are the same path, so each file is
                            // overwritten in place. Run index 0 is used regardless of SelectedRun.
                            InputHandler.ApplyInput(inputFile, inputFile, zEvaluation.X, 0, Runs);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The directory in which the input will be copied when SystemInputType equals Directory
        /// </summary>
        [Exists]
        [NotClear]
        public DirectoryInfo InputDirectoryInfo
        {
            get { return inputDirectoryInfo; }
            set
            {
                DataEventPublisher.BeforeChange(this, "InputDirectoryInfo");
                // As with InputFileInfo, the field is set first so that the Input preview is
                // rebuilt from the newly chosen folder.
                inputDirectoryInfo = value;
                Input = GetInputText();
                DataEventPublisher.AfterChange(this, "InputDirectoryInfo");
            }
        }

        private FileInfo openFileInfo;
        /// <summary>
        /// The executable with which the input is opened
        /// </summary>
        [Exists]
        [Attributes.Format("Executable file|*.exe")]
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

        private ModelDataType inputModelDataType;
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
        /// Each format keeps its own handler instance for the lifetime of this object, so switching
        /// InputModelDataType away and back keeps the settings of the earlier handler.
        /// </summary>
        private InputFileHandler templateInputHandler = new InputFileHandler();
        private AssemblyInputHandler assemblyInputHandler = new AssemblyInputHandler();
        private CsvInputHandler csvInputHandler = new CsvInputHandler();
        private IniInputHandler iniInputHandler = new IniInputHandler();
        private XmlInputHandler xmlInputHandler = new XmlInputHandler();

        [Attributes.XmlOldName("FileHandler")]
        [Validate]
        public IInputModelData InputHandler
        {
            // Picks the handler that matches InputModelDataType. A type with no input handler,
            // such as His, throws NotSupportedException; GetDomain leaves His out of the input
            // choices.
            get
            {
                switch (inputModelDataType)
                {
                    case ModelDataType.Template:
                        return templateInputHandler;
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
            // Replaces the stored handler for the current type only. The value must be of that
            // type's concrete class, or the cast throws InvalidCastException. Unlike most setters
            // here, no change events are published.
            set
            {
                switch (inputModelDataType)
                {
                    case ModelDataType.Template:
                        templateInputHandler = (InputFileHandler)value;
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

        private ModelDataType responseModelDataType;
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
        /// Response handlers are one per format, like the input handlers, with His as an extra
        /// format available only for responses.
        /// </summary>
        private ResponseFileHandler templateResponseHandler = new ResponseFileHandler();
        private CsvResponseHandler csvResponseHandler = new CsvResponseHandler();
        private IniResponseHandler iniResponseHandler = new IniResponseHandler();
        private XmlResponseHandler xmlResponseHandler = new XmlResponseHandler();
        private AssemblyResponseHandler assemblyResponseHandler = new AssemblyResponseHandler();
        private HisResponseHandler hisResponseHandler = new HisResponseHandler();

        [Validate]
        public IResponseModelData ResponseHandler
        {
            get
            {
                // Same selection as InputHandler, but driven by ResponseModelDataType and with His
                // as an additional case.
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
            // Replaces only the handler that matches the current ResponseModelDataType; a handler
            // of a different class fails the cast.
            set
            {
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
        /// Both lists are exposed as plain IList, but items go through the delegated add methods
        /// set in the constructor, which stamp the owner and the parameter direction.
        /// </summary>
        private DelegatedList<ParameterTemplate> inputTemplates = new DelegatedList<ParameterTemplate>();
        public IList<ParameterTemplate> InputTemplates { get { return inputTemplates; } }

        private DelegatedList<ParameterTemplate> responseTemplates = new DelegatedList<ParameterTemplate>();
        public IList<ParameterTemplate> ResponseTemplates { get { return responseTemplates; } }

        /// <summary>
        /// Directory input always reports Directory here, whatever was stored, because a folder
        /// cannot be copied as a single file. IsEnabled reflects this by locking the property
        /// unless InputType is File.
        /// </summary>
        public SystemInputType CopyInputType
        {
            get
            {
                if (inputType == SystemInputType.Directory)
                {
                    return SystemInputType.Directory;
                }
                return copyInputType;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "CopyInputType");
                // The stored value changes even when the getter overrides it, so it comes back
                // into effect if InputType is later switched to File.
                copyInputType = value;
                Input = GetInputText();
                DataEventPublisher.AfterChange(this, "CopyInputType");
            }
        }

        /// <summary>
        /// Semicolon-separated names of the files, relative to the input folder, that hold input
        /// values when InputType is Directory.
        /// </summary>
        private string inputFiles = string.Empty;
        public string InputFiles
        {
            get { return inputFiles; }
            set
            {
                DataEventPublisher.BeforeChange(this, "InputFiles");
                inputFiles = value;
                Input = GetInputText();
                DataEventPublisher.AfterChange(this, "InputFiles");
            }
        }

        /// <summary>
        /// Semicolon-separated names of the output files, resolved against the run location by
        /// GetOutputFiles(string) when the copy type is Directory.
        /// </summary>
        private string outputFiles = string.Empty;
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
        /// Space-separated arguments for the executable. The private OpenFile replaces the {input}
        /// and {output} placeholders in them.
        /// </summary>
        private string openArguments = string.Empty;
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
        /// Unlike the assembly accessors below, this always returns the template handler, whatever
        /// the selected type.
        /// </summary>
        public InputFileHandler TemplateInputHandler
        {
            get { return templateInputHandler; }
        }

        /// <summary>
        /// Returns null unless the assembly type is selected, so the handler is only exposed while
        /// it is in use; IsVisible hides it in the same case.
        /// </summary>
        public AssemblyInputHandler AssemblyInputHandler
        {
            get
            {
                if (InputModelDataType != ModelDataType.Assembly)
                {
                    return null;
                }
                return assemblyInputHandler;
            }
        }

        public AssemblyResponseHandler AssemblyResponseHandler
        {
            get
            {
                if (ResponseModelDataType != ModelDataType.Assembly)
                {
                    return null;
                }
                return assemblyResponseHandler;
            }
        }

        #endregion

        /// <summary>
        /// Gets the input parameters needed for this deltamodel
        /// </summary>
        /// <returns>A list of all input parameters needed for this deltamodel. If 
        /// there are no input parameters an empty list is returned</returns>
        public string[] GetInputParameters()
        {
            // For file input, the handler reads the parameters from the trimmed input path. A
            // missing or unset file gives an empty array instead of an error.
            if (InputType == SystemInputType.File)
            {
                if (InputFileInfo == null || !File.Exists(InputFileInfo.FullName.Trim()))
                {
                    return new string[0];
                }

                return InputHandler.GetInputParameters(InputFileInfo.FullName.Trim(), runs);
            }
            else if (InputType == SystemInputType.Directory)
            {
                if (InputDirectoryInfo == null)
                {
                    return new string[0];
                }

                // Parameters are appended file by file in the order of InputFiles, and files that
                // do not exist are skipped. ApplyInput relies on this order when it slices x
                // across several files.
                List<string> inputParameters = new List<string>();
                foreach (string fileLocation in GetInputFiles(InputDirectoryInfo.FullName))
                {
                    if (File.Exists(fileLocation))
                    {
                        inputParameters.AddRange(InputHandler.GetInputParameters(fileLocation.Trim(), runs));
                    }
                }
                return inputParameters.ToArray();
            }

            return new string[0];
        }

        /// <summary>
        /// Parameters ending in .Factor give 1.0 and those ending in .Shift give 0.0 without
        /// reading any file. Otherwise each input file is asked in turn, and the first value that
        /// is not NaN wins.
        /// </summary>
        public double GetBasecase(string parameter)
        {
            if (parameter.EndsWith(".Factor"))
            {
                return 1.0;
            }

            if (parameter.EndsWith(".Shift"))
            {
                return 0.0;
            }

            // With no input files configured the base case is 0.0. If files exist but none of them
            // knows the parameter, the result is NaN.
            if (GetInputFiles().Length > 0)
            {
                foreach (string fileName in GetInputFiles())
                {
                    double value = InputHandler.GetBasecase(fileName, parameter);
                    if (!double.IsNaN(value))
                    {
                        return value;
                    }     
                }
            }
            else
            {
                return 0.0;
            }

            return double.NaN;
        }

        /// <summary>
        /// Gets the output parameters needed for this deltamodel
        /// </summary>
        /// <returns>A list of all output parameters needed for this deltamodel. If 
        /// there are no output parameters an empty list is returned</returns>
        public string[] GetResponseParameters()
        {
            // In file-to-file mode the responses are read from the input file itself. In the other
            // modes they come from the output files found next to the input.
            if ((InputType == SystemInputType.File) && (CopyInputType == SystemInputType.File))
            {
                if (InputFileInfo == null || !File.Exists(InputFileInfo.FullName.Trim()))
                {
                    return new string[0];
                }

                return ResponseHandler.GetResponseParameters(InputFileInfo.FullName.Trim(), Runs);
            }
            else if ((InputType == SystemInputType.File)
                && (CopyInputType == SystemInputType.Directory))
            {
                if (InputFileInfo == null || !File.Exists(InputFileInfo.FullName.Trim()))
                {
                    return new string[0];
                }

                // The output files are resolved against the original input file's folder, not
                // against a run copy.
                string directory = InputFileInfo.DirectoryName;
                List<string> outputParameters = new List<string>();
                foreach (string outputFile in GetOutputFiles(directory))
                {
                    outputParameters.AddRange(ResponseHandler.GetResponseParameters(outputFile.Trim(), Runs));
                }

                return outputParameters.ToArray();
            }
            else if (InputType == SystemInputType.Directory)
            {
                if (InputDirectoryInfo == null)
                {
                    return new string[0];
                }

                List<string> outputParameters = new List<string>();
                foreach (string outputFile in GetOutputFiles(InputDirectoryInfo.FullName))
                {
                    outputParameters.AddRange(ResponseHandler.GetResponseParameters(outputFile.Trim(), Runs));
                }

                return outputParameters.ToArray();
            }

            return new string[0];
        }

        /// <summary>
        /// For file input the result is the single input path. For directory input it is each
        /// InputFiles entry joined to the input folder. An unset location gives an empty array.
        /// </summary>
        public string[] GetInputFiles()
        {
            if (InputType == SystemInputType.File)
            {
                if (InputFileInfo == null)
                {
                    return new string[0];
                }

                return GetInputFiles(InputFileInfo.FullName);
            }
            else if (InputType == SystemInputType.Directory)
            {
                if (InputDirectoryInfo == null)
                {
                    return new string[0];
                }

                return GetInputFiles(InputDirectoryInfo.FullName);
            }

            return new string[] { };
        }

        /// <summary>
        /// In file-copy mode the input file also serves as the output. With file input copied as a
        /// folder, outputs are looked up in the input file's folder; otherwise they are looked up
        /// in the input folder.
        /// </summary>
        public string[] GetOutputFiles()
        {
            if (CopyInputType == SystemInputType.File)
            {
                if (InputFileInfo == null)
                {
                    return new string[0];
                }

                return GetInputFiles(InputFileInfo.FullName);
            }
            else if (InputType == SystemInputType.File)
            {
                if (InputFileInfo == null)
                {
                    return new string[0];
                }

                return GetOutputFiles(InputFileInfo.Directory.FullName);
            }
            else if (InputDirectoryInfo == null)
            {
                return new string[0];
            }

            return GetOutputFiles(InputDirectoryInfo.FullName);
        }

        /// <summary>
        /// A location counts only when it is non-blank and names an existing file or directory, so
        /// null, empty or stale paths all lead callers to make a fresh copy.
        /// </summary>
        private bool LocationExists(string location)
        {
            return location != null && !string.IsNullOrWhiteSpace(location) && (File.Exists(location) || Directory.Exists(location));
        }

        /// <summary>
        /// Performs a run with the given x and location. If the give location equals null or is an empty string, a new location will 
        /// be found.
        /// </summary>
        /// <param name="x">The variables needed to perform the analysis</param>
        /// <param name="location">The directory/fileLocation the directory/file needs to be opened with</param>
        public void OpenFile(double[] x, string location)
        {
            // An existing location is opened as it is. Otherwise a new copy is reserved and x is
            // written into each of its input files before the executable starts.
            bool initialized = LocationExists(location);
            if (!initialized)
            {
                location = GetFreeLocation();
                string[] inputFiles = GetInputFiles(location);
                foreach (string inputFile in inputFiles)
                {
                    // Values are written for run 0 here, whereas GetText uses SelectedRun.
                    InputHandler.ApplyInput(inputFile, inputFile, x, 0, Runs);
                }
            }

            // The second argument means "remove files after run". Passing !initialized here means
            // a fresh copy is deleted on exit and an existing location is kept. OpenInputFile
            // passes false so the original input is never removed.
            OpenFile(location, !initialized);
        }

        /// <summary>
        /// Opens the file (or directory) used as input
        /// </summary>
        public void OpenInputFile()
        {
            if (InputType == SystemInputType.File && InputFileInfo != null)
            {
                OpenFile(InputFileInfo.FullName, false);
            }
            else if (InputType == SystemInputType.Directory && InputDirectoryInfo != null)
            {
                OpenFile(InputDirectoryInfo.FullName, false);
            }
        }

        /// <summary>
        /// Returns the text the model would receive for x. When no usable location is given, a
        /// temporary copy is made, x is applied for the selected run, the text is read, and the
        /// copy is released again.
        /// </summary>
        public string GetText(double[] x, string location)
        {
            bool initialized = LocationExists(location);

            if (!initialized)
            {
                location = GetFreeLocation();
                string[] inputFiles = GetInputFiles(location);
                foreach (string inputFile in inputFiles)
                {
                    InputHandler.ApplyInput(inputFile, inputFile, x, SelectedRun, Runs);
                }
            }

            // Reads from the given or new location, so the text shows the values written into the
            // copy rather than the original input.
            string text = GetInputText(location);

            if (!initialized)
            {
                // Only a copy made by this call is released; a location passed in by the caller is
                // left in place.
                ReleaseFile(location);
            }
            return text;
        }

        #region Validation

        /// <summary>
        /// Adds one error for each configured input file that does not exist, with the file path
        /// inserted into the translated message. With no input files configured the result is
        /// empty.
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateModel()
        {
            List<ValidationResult> validationResults = new List<ValidationResult>();

            // inputDirectory
            string[] inputFiles = GetInputFiles();
            foreach (string inputFile in inputFiles)
            {
                if (!File.Exists(inputFile))
                {
                    validationResults.Add(new ValidationResult(ValidationResultType.Error,
                                                               string.Format(LocalizationManager.GetTranslatedText(this, ValidationError.FileDoesntExist.ToString()), inputFile)));
                }
            }          

            return validationResults.ToArray();
        }

        #endregion

        #region IDeltaModel Members

        /// <summary>
        /// Reserves and fills a fresh copy for one evaluation and returns its location, which the
        /// caller later passes to GetResults.
        /// </summary>
        public string ApplyInput(double[] x, int run = 0)
        {
            string freeLocation = GetFreeLocation();

            string[] inputFiles = GetInputFiles(freeLocation);
            // A single file receives the whole vector x.
            if (inputFiles.Length == 1)
            {
                InputHandler.ApplyInput(inputFiles[0], inputFiles[0], x, run, Runs);
            }
            else
            {
                // With several files, each file takes the next block of x, sized by its own
                // parameter count. For example, files with 2 and 3 parameters take x[0..1] and
                // x[2..4]. If x is shorter than the parameters in total, the indexing throws
                // IndexOutOfRangeException.
                int index = 0;
                
                foreach (string inputFile in inputFiles)
                {
                    string[] inputParameters = InputHandler.GetInputParameters(inputFile, Runs);

                    double[] subX = new double[inputParameters.Length];
                    for (int i = 0; i < inputParameters.Length; i++)
                    {
                        subX[i] = x[index++];
                    }

                    InputHandler.ApplyInput(inputFile, inputFile, subX, run, Runs);
                }
            }

            return freeLocation;
        }

        /// <summary>
        /// Reads every output file of the location in order and concatenates the values each one
        /// returns, so the result is laid out file after file.
        /// </summary>
        public double[] GetResults(string freeLocation, int run = 0)
        {
            List<double> responses = new List<double>();
            foreach (string outputFile in GetOutputFiles(freeLocation))
            {
                // The parameter names come from GetResponseParameters, which looks at the original
                // input setup rather than at freeLocation, and they are recomputed for every
                // output file.
                double[] response = ResponseHandler.GetResponse(outputFile, GetResponseParameters(), run);
                responses.AddRange(response);
            }

            // The copy is deleted and its name freed only when CleanUpFiles is set. Otherwise the
            // location stays on disk and stays in the reserved list.
            if (CleanUpFiles)
            {
                ReleaseFile(freeLocation);
            }

            return responses.ToArray();
        }

        /// <summary>
        /// In file-copy mode this returns the original input file's folder. Otherwise it returns
        /// the folder of an existing file, or the location itself when it is a directory.
        /// </summary>
        public string GetWorkingDir(string location)
        {
            if (CopyInputType == SystemInputType.File)
            {
                return InputFileInfo.DirectoryName;
            }
            
            if (File.Exists(location))
            {
                return new FileInfo(location).DirectoryName;
            }

            return location;
        }

        #endregion

        /// <summary>
        /// Decides visibility by property name; names not listed are always visible.
        /// </summary>
        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "OpenInputFile":
                    if (OpenFileInfo != null)
                    {
                        return File.Exists(OpenFileInfo.FullName);
                    }
                    // With no executable configured the case falls out of the switch and reaches
                    // the final return false.
                    break;
                case "InputFileInfo":
                    return (InputType == SystemInputType.File);
                case "InputDirectoryInfo":
                    return (InputType == SystemInputType.Directory);
                case "RunDirectoryInfo":
                    return (!RunSameDirectory);
                case "InputFiles":
                    return (InputType == SystemInputType.Directory);
                case "OutputFiles":
                    return (CopyInputType == SystemInputType.Directory);
                case "AssemblyInputHandler":
                    return InputModelDataType == ModelDataType.Assembly;
                case "AssemblyResponseHandler":
                    return ResponseModelDataType == ModelDataType.Assembly;
                case "InputTemplates":
                    return InputModelDataType != ModelDataType.Assembly;
                case "ResponseTemplates":
                    return ResponseModelDataType != ModelDataType.Assembly;
                // The source choice only matters when the handler can list referenced files and
                // more than one exists for the current input file.
                case "InputSource":
                    if (InputHandler is IPossibleParametersProvider && inputFileInfo != null && File.Exists(inputFileInfo.FullName))
                    {
                        return ((IPossibleParametersProvider)InputHandler).GetReferencedFiles(inputFileInfo.FullName).Length > 1;
                    }                   
                    return false;
                case "SelectedRun":
                case "SelectedRunString":
                    // Run selection is pointless with a single run.
                    return Runs > 1;
                default:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only CopyInputType is ever disabled, because Directory input forces it to Directory.
        /// </summary>
        public bool IsEnabled(string property)
        {
            switch (property)
            {
                case "CopyInputType":
                    return InputType == SystemInputType.File;
                default:
                    return true;
            }
        }

        #region Private methods

        /// <summary>
        /// For file input the argument is returned as the only file, which lets callers pass either
        /// the original file or a run copy.
        /// </summary>
        private string[] GetInputFiles(string inputDirectory)
        {
            if (InputType == SystemInputType.File)
            {
                return new string[] { inputDirectory };
            }

            List<string> files = new List<string>();

            // Entries are split on ';', empty entries are dropped and each entry is trimmed. For
            // example, "a.txt; sub\b.txt;" under C:\run0 gives C:\run0\a.txt and
            // C:\run0\sub\b.txt.
            string[] inputfiles = inputFiles.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string inputfile in inputfiles)
            {
                files.Add(inputDirectory + Path.DirectorySeparatorChar + inputfile.Trim());
            }
            return files.ToArray();
        }

        /// <summary>
        /// Resolves output paths against a location, which may be a file or a directory. A location
        /// that does not exist gives an empty array.
        /// </summary>
        public string[] GetOutputFiles(string inputDirectory)
        {
            if (File.Exists(inputDirectory))
            {
                if (CopyInputType == SystemInputType.File)
                {
                    return new string[] { inputDirectory };
                }
                else
                {
                    // With folder copies the outputs sit next to the file. For model.inp in
                    // C:\work\case0 and OutputFiles "out.csv;res.txt", this gives
                    // C:\work\case0\out.csv and C:\work\case0\res.txt.
                    string directory = new FileInfo(inputDirectory).DirectoryName;

                    List<string> files = new List<string>();
                    string[] outputfiles = outputFiles.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string outputfile in outputfiles)
                    {
                        // As with Path.Combine in general, an absolute entry replaces the
                        // directory part instead of being appended to it.
                        files.Add(Path.Combine(directory, outputfile.Trim()));
                    }
                    return files.ToArray();
                }
            }
            else if (Directory.Exists(inputDirectory))
            {
                List<string> files = new List<string>();
                string[] outputfiles = outputFiles.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string outputfile in outputfiles)
                {
                    files.Add(Path.Combine(inputDirectory, outputfile.Trim()));
                }
                return files.ToArray();
            }

            return new string[0];
        }

        #region Running the exe

        /// <summary>
        /// Maps each started process to the location it was given, so the Exited handlers can find
        /// what to release or refresh.
        /// </summary>
        private Dictionary<Process, string> processFiles = new Dictionary<Process, string>(); // hiermee kun je ophalen welke file ergens gerunt is.

        /// <summary>
        /// Starts the configured executable on a location without waiting for it. The choice of
        /// Exited handler decides whether the location is deleted or the Input preview is re-read
        /// when the program ends.
        /// </summary>
        private void OpenFile(string freeLocation, bool removeFilesAfterRun)
        {
            // Arguments are split on spaces before the placeholders are replaced, so a location
            // containing spaces still fills a single argument. For example, "-i {input}" becomes
            // "-i" followed by the full location.
            string[] arguments = OpenArguments.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string outputName = string.Join(";", GetOutputFiles(freeLocation));
            for (int i = 0; i < arguments.Length; i++)
            {
                arguments[i] = arguments[i].Replace("{input}", freeLocation);
                arguments[i] = arguments[i].Replace("{output}", outputName);
            }

            Process process = new Process();
            // Process raises Exited only when EnableRaisingEvents is true, and both cleanup paths
            // depend on that event.
            process.EnableRaisingEvents = true;
            if (removeFilesAfterRun)
            {
                process.Exited += new EventHandler(process_ExitedRemoveFiles);
            }
            else
            {
                process.Exited += new EventHandler(process_ExitedUpdateFiles);
            }
            process.StartInfo.FileName = OpenFileInfo.FullName;
            process.StartInfo.Arguments = RunExternalExecutable.CombineArguments(arguments);
            // The process is registered before Start, so the entry already exists even if the
            // program exits immediately.
            processFiles[process] = freeLocation;
            process.Start();
        }

        /// <summary>
        /// Releases the run copy of a finished process and forgets that process. Processes not in
        /// the map are ignored.
        /// </summary>
        private void process_ExitedRemoveFiles(object sender, EventArgs e)
        {
            Process process = ((Process)sender);
            if (processFiles.ContainsKey(process))
            {
                ReleaseFile(processFiles[process]);
                processFiles.Remove(process);
            }
        }

        /// <summary>
        /// Used when the original input was opened: nothing is deleted, and Input is re-read so
        /// that the preview shows the file as the program left it.
        /// </summary>
        private void process_ExitedUpdateFiles(object sender, EventArgs e)
        {
            Process process = ((Process)sender);
            if (processFiles.ContainsKey(process))
            {
                Input = GetInputText();
                processFiles.Remove(process);
            }
        }

        /// <summary>
        /// Deletes a location made by GetFreeLocation and removes it from the shared reserved list,
        /// using the same lock as reservation. The key removed must match the one GetFreeLocation
        /// added.
        /// </summary>
        private void ReleaseFile(string location)
        {

            lock (reservedFilesLock)
            {
                if (InputType == SystemInputType.File && CopyInputType == SystemInputType.File)
                {
                    if (File.Exists(location))
                    {
                        File.Delete(location);
                    }
                    reservedFilesNames.Remove(location);
                }
                else if (InputType == SystemInputType.File && CopyInputType == SystemInputType.Directory)
                {

                    // In this mode the location is the input file inside a copied folder, so the
                    // whole containing folder is deleted and unreserved, because that folder is
                    // what was reserved.
                    FileInfo inputFileInfo = new FileInfo(location);
                    string directory = inputFileInfo.DirectoryName;
                    DeleteDirectory(directory);
                    reservedFilesNames.Remove(directory);
                }
                else if (InputType == SystemInputType.Directory && CopyInputType == SystemInputType.Directory)
                {
                    DeleteDirectory(location);
                    reservedFilesNames.Remove(location);
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Finds an unused name under the run directory, reserves it and makes the copy, all while
        /// holding the shared lock, so two callers cannot get the same name. A name is skipped if
        /// it exists on disk or is already reserved.
        /// </summary>
        private string GetFreeLocation()
        {
            lock (reservedFilesLock)
            {
                int index = 0;
                if (InputType == SystemInputType.File && CopyInputType == SystemInputType.File)
                {
                    string directory = RunDirectoryInfo.FullName;
                    // The extension is everything after the last dot. For model.inp the candidates
                    // are model0.inp, model1.inp and so on; a name without a dot, such as README,
                    // gives README0.
                    string[] values = inputFileInfo.Name.Split(new char[] { '.' });
                    string extension = values.Length > 1 ? "." + values[values.Length - 1] : string.Empty;
                    string filenameWithoutExtension = inputFileInfo.Name.Substring(0, inputFileInfo.Name.Length - extension.Length);
                    string replacedName = directory + Path.DirectorySeparatorChar + filenameWithoutExtension + index++ + extension;
                    while (File.Exists(replacedName) || reservedFilesNames.Contains(replacedName))
                    {
                        replacedName = directory + Path.DirectorySeparatorChar + filenameWithoutExtension + index++ + extension;
                    }
                    reservedFilesNames.Add(replacedName);

                    File.Copy(inputFileInfo.FullName, replacedName);
                    return replacedName;

                }
                else if (InputType == SystemInputType.File && CopyInputType == SystemInputType.Directory)
                {
                    // The input file's whole folder is copied. With input C:\work\case\model.inp
                    // and the default run directory C:\work, the candidates are C:\work\case0,
                    // case1 and so on, and the result is C:\work\case0\model.inp.
                    string rootDir = inputFileInfo.DirectoryName;
                    string directory = Path.Combine(RunDirectoryInfo.FullName, inputFileInfo.Directory.Name);
                    string replacedName = directory + index++;
                    while (Directory.Exists(replacedName) || reservedFilesNames.Contains(replacedName))
                    {
                        replacedName = directory + index++;
                    }
                    reservedFilesNames.Add(replacedName);
                    CopyDirectory(rootDir, replacedName);
                    return Path.Combine(replacedName, inputFileInfo.Name);
                }
                else if (InputType == SystemInputType.Directory && CopyInputType == SystemInputType.Directory)
                {
                    // The input folder is copied to the next free sibling name, such as
                    // C:\work\case0 for C:\work\case, and the folder path itself is returned.
                    string rootDir = inputDirectoryInfo.FullName;
                    string directory = Path.Combine(RunDirectoryInfo.FullName, inputDirectoryInfo.Name);
                    string replacedName = directory + index++;
                    while (Directory.Exists(replacedName) || reservedFilesNames.Contains(replacedName))
                    {
                        replacedName = directory + index++;
                    }

                    reservedFilesNames.Add(replacedName);
                    CopyDirectory(rootDir, replacedName);
                    return replacedName;
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Recursively copies all files and subfolders, creating the target as needed and
        /// overwriting files that already exist there.
        /// </summary>
        private void CopyDirectory(string source, string target)
        {
            if (!Directory.Exists(target))
            {
                Directory.CreateDirectory(target);
            }

            string[] files = Directory.GetFileSystemEntries(source);

            foreach (string fileName in files)
            {
                string fileOnly = Path.GetFileName(fileName);
                string destFile = Path.Combine(target, fileOnly);

                if (Directory.Exists(fileName))
                {
                    CopyDirectory(fileName, destFile);
                }
                else
                {
                    File.Copy(fileName, destFile, true);
                }
            }
        }

        /// <summary>
        /// Static, so the reservations are shared by every RunModelData in the process. It holds
        /// each path handed out by GetFreeLocation until ReleaseFile removes it.
        /// </summary>
        private static List<String> reservedFilesNames = new List<string>();

        /// <summary>
        /// Guards reservedFilesNames for both reserving and releasing, across all instances.
        /// </summary>
        private static readonly object reservedFilesLock = new object();

        /// <summary>
        /// Deletes a tree bottom-up. Subfolders and files must be gone before Directory.Delete,
        /// which is called without the recursive flag, can remove the folder.
        /// </summary>
        private void DeleteDirectory(string path)
        {
            string[] directories = Directory.GetDirectories(path);
            foreach (string directory in directories)
            {
                DeleteDirectory(directory);
            }

            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                System.IO.FileAttributes fileAttributes = System.IO.File.GetAttributes(file);
                // File.Delete refuses read-only files, so the flag is cleared first. Toggling with
                // XOR is safe to use here because the flag was just checked to be set.
                if ((fileAttributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                {
                    System.IO.File.SetAttributes(file, fileAttributes ^ System.IO.FileAttributes.ReadOnly); // xor
                }
                System.IO.File.Delete(file);
            }
            Directory.Delete(path);
        }

        /// <summary>
        /// With no location the original input files are used; otherwise the files inside the given
        /// location are used. Only the first file matters, and a missing file gives an empty
        /// string.
        /// </summary>
        private string GetInputText(string location = "")
        {
            string[] inputFiles = string.IsNullOrWhiteSpace(location) ? GetInputFiles() : GetInputFiles(location);
            if (inputFiles.Length > 0)
            {
                string inputFile = inputFiles[0];

                // Handlers that can list referenced files may swap the file for the one selected
                // by InputSource, so the preview can show a file other than the main input.
                if (InputHandler is IPossibleParametersProvider)
                {
                    inputFile = ((IPossibleParametersProvider)InputHandler).GetReferencedFile(inputFile, InputSource);
                }
               
                if (File.Exists(inputFile))
                {
                    return File.ReadAllText(inputFile);
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {

                return string.Empty;
            }
        }

        #endregion

        #endregion

        #region Multirun handling

        private int selectedRun = 0;
        private int runs = 1;
        private bool cleanUpRealizations = true;

        /// <summary>
        /// At least 1 run is required, and the value is left out of the XML when it equals 1.
        /// </summary>
        [MinimumAttribute(1, true, 1e-06)]
        [XmlOmit(1)]
        public virtual int Runs
        {
            get { return runs; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Runs");
                runs = value;
                DataEventPublisher.AfterChange(this, "Runs");

                // Both template lists are reported as modified after a change, so anything that
                // shows per-run template data is told to refresh.
                DataEventPublisher.DataListModified(this.InputTemplates);
                DataEventPublisher.DataListModified(this.ResponseTemplates);
            }
        }

        /// <summary>
        /// Gets or sets if the directory needs to be cleaned up after the realization has been running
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

        [XmlOmit(0)]
        public int SelectedRun
        {
            get
            {
                // The stored index is clamped to the last run on every read. For example, a stored
                // 4 with Runs set to 3 reads as 2, and the stored 4 comes back if Runs grows
                // again.
                return Math.Min(selectedRun, Runs - 1);
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SelectedRun");
                selectedRun = value;
                DataEventPublisher.AfterChange(this, "SelectedRun");
            }
        }

        [Translation("SelectedRun")]
        [XmlIgnore]
        [Domain]
        public string SelectedRunString
        {
            // Shows the run one-based: SelectedRun 0 reads as "Run1".
            get { return string.Format("Run{0}", SelectedRun + 1);}
            set
            {
                // Only text of the form "Run" followed by a whole number is accepted, and "Run3"
                // sets SelectedRun to 2. Anything else is ignored without an error.
                if (value.StartsWith("Run"))
                {
                    string result = value.Substring(3);
                    int number;
                    if (Int32.TryParse(result, out number))
                    {
                        SelectedRun = number - 1;
                    }
                }
            }
        }

        /// <summary>
        /// An empty value stands for the handler's default choice, which is the first entry
        /// GetDomain offers.
        /// </summary>
        private string inputSource = string.Empty;

        [XmlIgnore]
        [Domain]
        public string InputSource
        {
            get { return inputSource; }
            set
            {
                DataEventPublisher.BeforeChange(this, "InputSource");
                inputSource = value;
                Input = GetInputText();
                DataEventPublisher.AfterChange(this, "InputSource");
            }
        }
        
        #endregion

        /// <summary>
        /// Returns the allowed values for a property by name, or null when the property has no
        /// fixed list.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            switch (property)
            {
                // His is offered only for responses, which matches InputHandler throwing
                // NotSupportedException for it.
                case "InputModelDataType":
                    return new[]
                               {
                                   ModelDataType.Template,
                                   ModelDataType.XML,
                                   ModelDataType.CSV,
                                   ModelDataType.Key,
                                   ModelDataType.Assembly
                               };
                case "ResponseModelDataType":
                    return new[]
                               {
                                   ModelDataType.Template,
                                   ModelDataType.XML,
                                   ModelDataType.CSV,
                                   ModelDataType.Key,
                                   ModelDataType.His,
                                   ModelDataType.Assembly
                               };
                case "InputSource" :
                    if (InputHandler is IPossibleParametersProvider)
                    {
                        List<string> inputSources = new List<string>();
                        inputSources.Add(string.Empty); //Use always an empty default. It is not necessary that the default equals InputFileInfo.FullName
                        // The list is built from the input file, so this branch needs
                        // InputFileInfo to be set whenever the handler can provide referenced
                        // files.
                        inputSources.AddRange(((IPossibleParametersProvider)InputHandler).GetReferencedFiles(inputFileInfo.FullName));
                        return inputSources;
                    }
                    return null;
                case "SelectedRunString" :
                    // One-based run names, matching the SelectedRunString getter.
                    List<string> runNames = new List<string>();
                    for (int i = 1; i <= Runs; i++)
                    {
                        runNames.Add(string.Format("Run{0}", i));
                    }
                    return runNames;
            }

            return null;
        }
    }
}
