/*
 * Runs one or two external programs once per model run and collects their numeric results. For
 * each run, ModelData writes the varied input into a directory of its own, the argument strings
 * get that directory and its output file names substituted, the programs run in the working
 * directory ModelData gives, and ModelData then reads the results back. The notifying properties
 * raise before-change and after-change events around each assignment. The write-only properties at
 * the end pass their values straight to ModelData and are neither browsable nor serialized.
 */
using System;
using System.IO;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A model that runs an external executable
    /// </summary>
    public class ExecutableRunModel : RunModel
    {
    	#region Members
    	/// <summary>
    	/// Path of the required program; IsValid checks that it is set and exists, and GetResponse
    	/// uses its full name.
    	/// </summary>
    	private FileInfo executableFileInfo;
		private FileInfo secondExecutableFileInfo;
		/// <summary>
		/// When set, a second program runs after the first with the same substitutions, and its
		/// path and arguments become visible and are validated.
		/// </summary>
		private bool useSecondExecutable;
		private string arguments = string.Empty; 
		/// <summary>
		/// A single runner instance is used for every call, for both programs.
		/// </summary>
		private RunExternalExecutable executable = new RunExternalExecutable();
        private string secondArguments = string.Empty;
    	#endregion 	
    	
		#region Properties
		
		/// <summary>
		/// Gets or sets the path of the executable that must be run.
		/// </summary>
		[Exists]
		[Format("Executable file|*.exe")]
		[NotClear]
		public FileInfo ExecutableFileInfo {
			get { return executableFileInfo; }
			set 
			{
				// The field changes only between the BeforeChange and AfterChange notifications,
				// as in each of the five notifying properties here.
				DataEventPublisher.BeforeChange(this, "ExecutableFileInfo");
				executableFileInfo = value;
				DataEventPublisher.AfterChange(this, "ExecutableFileInfo");
			}
		}
		
		public string Arguments {
			get { return arguments; }
			set 
			{
				DataEventPublisher.BeforeChange(this, "Arguments");
				arguments = value;
				DataEventPublisher.AfterChange(this, "Arguments");
			}
		}
		
		public bool UseSecondExecutable {
			get { return useSecondExecutable; }
			set 
			{
				DataEventPublisher.BeforeChange(this, "UseSecondExecutable");
				useSecondExecutable = value;
				DataEventPublisher.AfterChange(this, "UseSecondExecutable");
			}
		}

		[NotClear]
		[Exists]
		[Format("Executable file|*.exe")]
		public FileInfo SecondExecutableFileInfo {
			get { return secondExecutableFileInfo; }
			set 
			{
				DataEventPublisher.BeforeChange(this, "SecondExecutableFileInfo");
				secondExecutableFileInfo = value;
				DataEventPublisher.AfterChange(this, "SecondExecutableFileInfo");
			}
		}

        /// <summary>
        /// Shares the Arguments caption and supports the same {input} and {output} placeholders for
        /// the second program.
        /// </summary>
        [Translation("Arguments")]
        public string SecondArguments
        {
            get { return secondArguments; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SecondArguments");
                secondArguments = value;
                DataEventPublisher.AfterChange(this, "SecondArguments");
            }
        }
		
		/// <summary>
        /// Gets whether or not the ModelData should be in memory
        /// </summary>
		public override bool MemoryModelData
		{				
			get { return false; }
        }
		#endregion
    	
		#region Methods
		
        /// <summary>
        /// Each run passes the whole x with its run index to ModelData.ApplyInput. The response
        /// joins the results of all runs in run order; e.g. 3 runs of 2 results each give 6
        /// entries, run 0 at 0-1, run 1 at 2-3 and run 2 at 4-5.
        /// </summary>
        public override double[] GetResponse(double[] x, ref string location)
        {
            var response = new System.Collections.Generic.List<double>();
            for (var i = 0; i < ModelData.Runs; i++)
            {
            	var subDir = ModelData.ApplyInput(x, i);
            	// The output placeholder takes the output files of this copy, separated by ';'.
            	var outputName = string.Join(";", ModelData.GetOutputFiles(subDir));
            	// Arguments are split on spaces before substitution, so an argument cannot itself
            	// contain a space.
            	var resolvedArguments = Arguments.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
            	for (int j = 0; j < resolvedArguments.Length; j++) {
            		// Placeholders are replaced inside each token, so a token such as -in={input}
            		// keeps its prefix.
            		resolvedArguments[j] = resolvedArguments[j].Replace("{input}", subDir);
                    resolvedArguments[j] = resolvedArguments[j].Replace("{output}", outputName);
            	}
            	
            	// The working directory comes from ModelData for this run's directory.
            	executable.Run(executableFileInfo.FullName, ModelData.GetWorkingDir(subDir), resolvedArguments);
                
                if (useSecondExecutable)
                {
                    resolvedArguments = SecondArguments.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < resolvedArguments.Length; j++)
                    {
                        resolvedArguments[j] = resolvedArguments[j].Replace("{input}", subDir);
                        resolvedArguments[j] = resolvedArguments[j].Replace("{output}", outputName);
                    }
                    executable.Run(secondExecutableFileInfo.FullName, ModelData.GetWorkingDir(subDir), resolvedArguments);
                }
            	// When files are kept, location ends up holding the directory of the last run,
            	// because each run overwrites it; when files are cleaned up, location keeps the
            	// value passed in.
            	if (!ModelData.CleanUpFiles)
            	{
            		location = subDir;
            	}
                
                response.AddRange(ModelData.GetResults(subDir, i));
            }
            return response.ToArray();
        }
        
        /// <summary>
        /// Determines whether the instance variables are valid
        /// </summary>
        /// <returns>Returns <c>true</c> if the instance variables are valid; otherwise <c>false</c></returns>
        public override bool IsValid()
        {
            // The second executable is checked only when UseSecondExecutable is set.
            return ExecutableFileInfo != null && File.Exists(ExecutableFileInfo.FullName)
                && (!UseSecondExecutable || (SecondExecutableFileInfo != null && File.Exists(SecondExecutableFileInfo.FullName)));
        }
		
		/// <summary>
		/// The second program's fields show only while UseSecondExecutable is set; all other
		/// properties follow the base rule.
		/// </summary>
		public override bool IsVisible(string property)
		{
			switch(property)
			{
				case "SecondExecutableFileInfo":
					return UseSecondExecutable;
				case "SecondArguments":
					return UseSecondExecutable;
				default:
					return base.IsVisible(property);
			}
		}

		/// <summary>
        /// Sets the input type of the model
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public SystemInputType CopyInputType
        {
            // Write-only: the value is stored on ModelData, and this object keeps no field of its
            // own for it.
            set { ModelData.CopyInputType = value; }
        }

        /// <summary>
        /// Sets the location of the input file
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public System.IO.FileInfo InputFileInfo 
        {
            set { ModelData.InputFileInfo = value; }
        }
        
        /// <summary>
        /// Sets the location of the input folder
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public System.IO.DirectoryInfo InputDirectoryInfo
        {
            set { ModelData.InputDirectoryInfo = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public FileInfo OpenFileInfo
        {
            set { ModelData.OpenFileInfo = value; }
        }
        
        /// <summary>
        /// Sets the input file handler
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public IInputModelData FileHandler 
        {
            set { ModelData.InputHandler = value; }
        }
        
        /// <summary>
        /// Sets the input files
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public string InputFiles 
        {
            set { ModelData.InputFiles = value; }
        }
        
        /// <summary>
        /// Sets the output files
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public string OutputFiles 
        {
            set { ModelData.OutputFiles = value; }
        }
        
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public string OpenArguments
        {
            set { ModelData.OpenArguments = value; }
        }
		#endregion
    }
}
