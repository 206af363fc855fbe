using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// The <see cref="ExecutableRunModel"/> can be used to run an external executable.
    /// </summary>
    public class ExecutableRunModel : RunModel
    {
        /// <summary>
        /// A single runner instance is reused for every run and for both executables.
        /// </summary>
        private readonly RunExternalExecutable executable = new RunExternalExecutable();
        private FileInfo executableFileInfo;
        private string arguments = string.Empty;
        private FileInfo secondExecutableFileInfo;
        private string secondArguments = string.Empty;
        private bool useSecondExecutable = false;

        /// <summary>
        /// Gets a value indicating whether the <see cref="T:Quarovan.Probabilistic.ModelInterface.IRunModel"/> uses data from memory.
        /// </summary>
        public override bool MemoryModelData => false;

        /// <summary>
        /// Gets or sets the executable file info.
        /// </summary>
        [Exists]
        [Format("Executable file|*.exe")]
        [NotClear]
        public FileInfo ExecutableFileInfo
        {
            get { return executableFileInfo; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(ExecutableFileInfo));
                executableFileInfo = value;
                DataEventPublisher.AfterChange(this, nameof(ExecutableFileInfo));
            }
        }

        /// <summary>
        /// Gets or sets the arguments.
        /// </summary>
        /// <value>The arguments.</value>
        public string Arguments
        {
            get { return arguments; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Arguments));
                arguments = value;
                DataEventPublisher.AfterChange(this, nameof(Arguments));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use second executable.
        /// </summary>
        /// <value>
        /// <c>true</c> if [use second executable]; otherwise, <c>false</c>.
        /// </value>
        public bool UseSecondExecutable
        {
            get { return useSecondExecutable; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(UseSecondExecutable));
                useSecondExecutable = value;
                DataEventPublisher.AfterChange(this, nameof(UseSecondExecutable));
            }
        }

        /// <summary>
        /// Gets or sets the second executable file info.
        /// </summary>
        [Exists]
        [Format("Executable file|*.exe")]
        [NotClear]
        public FileInfo SecondExecutableFileInfo
        {
            get { return secondExecutableFileInfo; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(SecondExecutableFileInfo));
                secondExecutableFileInfo = value;
                DataEventPublisher.AfterChange(this, nameof(SecondExecutableFileInfo));
            }
        }

        /// <summary>
        /// Gets or sets the second arguments.
        /// </summary>
        [Translation("Arguments")]
        public string SecondArguments
        {
            get { return secondArguments; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(SecondArguments));
                secondArguments = value;
                DataEventPublisher.AfterChange(this, nameof(SecondArguments));
            }
        }

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <param name="x">The x.</param>
        public override double[] GetResponse(double[] x, ref string location)
        {
            // Collects the results of all runs in run order, so the caller sees them as one
            // concatenated array.
            var responses = new System.Collections.Generic.List<double>();

            for (int i = 0; i < ModelData.Runs; i++)
            {
                // Each run writes its own populated input, and the name returned is used for the
                // placeholders and the working directory.
                string inputName = ModelData.ApplyInput(x, i);
                // The output placeholder takes the output files of this copy, separated by ';'.
                string outputName = string.Join(";", ModelData.GetOutputFiles(inputName));

                // Arguments are split on spaces, so a quoted argument that contains a space is
                // passed as separate pieces.
                string[] argumentSplits = Arguments.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < argumentSplits.Length; j++)
                {
                    argumentSplits[j] = argumentSplits[j].Replace("{input}", inputName);
                    argumentSplits[j] = argumentSplits[j].Replace("{output}", outputName);
                }
                executable.Run(executableFileInfo.FullName, ModelData.GetWorkingDir(inputName), argumentSplits);

                // The second executable runs after the first, in the same working directory, with
                // its own argument template.
                if (useSecondExecutable)
                {
                    //run second executable
                    argumentSplits = SecondArguments.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < argumentSplits.Length; j++)
                    {
                        argumentSplits[j] = argumentSplits[j].Replace("{input}", inputName);
                        argumentSplits[j] = argumentSplits[j].Replace("{output}", outputName);
                    }
                    executable.Run(secondExecutableFileInfo.FullName, ModelData.GetWorkingDir(inputName), argumentSplits);
                }
                

                // The location is reported only when files are kept, so it points at something
                // that still exists afterwards.
                if (!ModelData.CleanUpFiles)
                {
                    location = inputName;
                }
                responses.AddRange(ModelData.GetResults(inputName, i));
            }
            return responses.ToArray();
        }

        /// <summary>
        /// Determines whether this the model data is valid.
        /// </summary>
        public override bool IsValid()
        {
            // The first executable is always checked; the second one is checked only while it is
            // enabled.
            return ExecutableFileInfo != null && File.Exists(ExecutableFileInfo.FullName)
                && (!UseSecondExecutable || (SecondExecutableFileInfo != null && File.Exists(SecondExecutableFileInfo.FullName)));
        }

        /// <summary>
        /// Determines whether the specified property is visible.
        /// </summary>
        /// <param name="property">The property name.</param>
        public override bool IsVisible(string property)
        {
            // The settings for the second executable are shown only while it is enabled.
            switch(property)
            {
                case "SecondExecutableFileInfo":
                    {
                        return UseSecondExecutable;
                    }
                case "SecondArguments":
                    {
                        return UseSecondExecutable;
                    }
                default:
                    {
                    return base.IsVisible(property);
                    }
            }
        }

        /// <summary>
        /// These write-only properties forward to ModelData and are excluded from serialization and
        /// from the property grid.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public SystemInputType CopyInputType { set { ModelData.CopyInputType = value; } }

        [XmlIgnore]
        [Browsable(false)]
        public FileInfo InputFileInfo { set { ModelData.InputFileInfo = value; } }

        [XmlIgnore]
        [Browsable(false)]
        public DirectoryInfo InputDirectoryInfo { set { ModelData.InputDirectoryInfo = value; } }

        [XmlIgnore]
        [Browsable(false)]
        public FileInfo OpenFileInfo { set { ModelData.OpenFileInfo = value; } }

        [XmlIgnore]
        [Browsable(false)]
        public IInputModelData FileHandler { set { ModelData.InputHandler = value; } }

        [XmlIgnore]
        [Browsable(false)]
        public string InputFiles { set { ModelData.InputFiles = value; } }

        [XmlIgnore]
        [Browsable(false)]
        public string OutputFiles { set { ModelData.OutputFiles = value; } }

        [XmlIgnore]
        [Browsable(false)]
        public string OpenArguments { set { ModelData.OpenArguments = value; } }
    }
}
