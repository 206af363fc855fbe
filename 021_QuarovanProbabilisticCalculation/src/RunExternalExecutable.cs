using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Run External Executable
    /// </summary>
    public class RunExternalExecutable
    {
        /// <summary>
        /// Logger
        /// </summary>
        /// <param name="t">LogMessageType</param>
        /// <param name="i">Id of the thread</param>
        /// <param name="x">The message</param>
        public delegate void Logger(LogMessageType t, int i, string x);

        /// <summary>
        /// Constant quote
        /// </summary>
        private const string Quote = "\"";

        /// <summary>
        /// Constant space
        /// </summary>
        private const string Space = " ";

        /// <summary>
        /// The file that contains the processes that are still running
        /// </summary>
        private static readonly string processFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "process.txt");

        /// <summary>
        /// Previous processes
        /// </summary>
        private static List<string> previousProcesses = new List<string>();

        /// <summary>
        /// Cleared the existing processes
        /// </summary>
        private static bool clearedExistingProcesses;

        /// <summary>
        /// List with alive processes
        /// </summary>
        private readonly List<Process> aliveProcesses = new List<Process>();

        /// <summary>
        /// The filename of the executable
        /// </summary>
        private readonly string filename;

        /// <summary>
        /// The working directory of the executable
        /// </summary>
        private readonly string workdir;

        /// <summary>
        /// Output of the executeable
        /// </summary>
        private readonly List<string> results = new List<string>();

        /// <summary>
        /// Errors logger
        /// </summary>
        private Logger errorsLogger;

        /// <summary>
        /// Info logger
        /// </summary>
        private Logger infoLogger;

        /// <summary>
        /// Verbosity for the standard error out
        /// </summary>
        private int verboseError = 1;

        /// <summary>
        /// Verbosity for the standard out
        /// </summary>
        private int verboseOutput = 1;

        /// <summary>
        /// Thread id
        /// </summary>
        private int threadId;

        /// <summary>
        /// Initializes a new instance of the <see cref="RunExternalExecutable"/> class.
        /// </summary>
        public RunExternalExecutable()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RunExternalExecutable"/> class.
        /// </summary>
        /// <param name="filename">The filename of the executable</param>
        public RunExternalExecutable(string filename)
        {
            /// If the file doesn't exist, then search in the path
            if (!File.Exists(filename))
            {
                // A file that does not exist as given is looked up in each PATH entry; the first
                // entry holding it wins and replaces the given name.
                string paths = Environment.GetEnvironmentVariable("PATH");
                bool found = false;
                if (null != paths)
                {
                    // Entries are split on ';' and joined with a backslash, so this lookup follows
                    // Windows path rules; an empty entry yields "\name".
                    foreach (string path in paths.Split(';'))
                    {
                        if (File.Exists(path + @"\" + filename))
                        {
                            found = true;
                            filename = path + @"\" + filename;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    // The message carries the name as given, because filename is only replaced
                    // once a match is found.
                    throw new FileNotFoundException("executable not found: " + filename);
                }
            }

            // The folder of the executable and its Scripts subfolder are put in front of PATH, so
            // that programs and scripts next to the executable are found first by processes
            // started later.
            string workdir = new FileInfo(filename).DirectoryName ?? "";
            if (Directory.Exists(workdir))
            {
                string pathEnvVar = Environment.GetEnvironmentVariable("PATH") ?? "";

                bool shouldSet = false;
                // The check is a case-insensitive substring test, so a longer entry that merely
                // contains this folder name also counts as present and nothing is added.
                if (pathEnvVar.ToLower().IndexOf(workdir.ToLower()) < 0)
                {
                    pathEnvVar = workdir + ";" + pathEnvVar;
                    shouldSet = true;
                }

                string scriptsPath = workdir + @"\Scripts";
                // Checked apart from the folder itself, since PATH may already hold one of the two
                // but not the other.
                if (pathEnvVar.ToLower().IndexOf(scriptsPath.ToLower()) < 0)
                {
                    pathEnvVar = scriptsPath + ";" + pathEnvVar;
                    shouldSet = true;
                }

                if (shouldSet)
                {
                    // This changes PATH for the whole current process, not only for this instance,
                    // and the change is never undone.
                    Environment.SetEnvironmentVariable("PATH", pathEnvVar);
                }
            }

            this.filename = filename;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RunExternalExecutable"/> class.
        /// </summary>
        /// <param name="filename">
        /// The filename of the executable
        /// </param>
        /// <param name="workdir">
        /// The working directory 
        /// </param>
        /// <exception cref="DirectoryNotFoundException">
        /// The directory is not found
        /// </exception>
        public RunExternalExecutable(string filename, string workdir):this(filename)
        {
            /// Set the working directory
            if (!Directory.Exists(workdir))
            {
                // Thrown after the chained constructor has already searched for the file and may
                // already have changed PATH.
                throw new DirectoryNotFoundException("workdir not found: " + workdir);
            }

            // Without this constructor workdir stays null, and Run(arguments) then passes null as
            // the working directory.
            this.workdir = workdir;
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is closing
        /// </summary>
        public static bool IsClosing { get; set; }

        /// <summary>
        /// Errorslogger
        /// </summary>
        public Logger ErrorsLogger
        {
            set
            {
                errorsLogger = value;
            }
        }

        /// <summary>
        /// Infologger
        /// </summary>
        public Logger InfoLogger
        {
            set
            {
                infoLogger = value;
            }
        }

        /// <summary>
        /// Combine the arguments
        /// </summary>
        /// <param name="arguments">The arguments to combine</param>
        /// <returns>String containing all the arguments</returns>
        public static string CombineArguments(IEnumerable<string> arguments)
        {
            // Arguments are joined by single spaces; only those holding a space are quoted, and
            // embedded quotes are not escaped. For example {"-i", "my file"} gives -i "my file".
            string combined = string.Empty;
            foreach (string argument in arguments)
            {
                if (!combined.Equals(string.Empty))
                {
                    combined += Space;
                }

                // An empty argument has no space, so it adds nothing and is lost from the command
                // line.
                if (argument.Contains(Space))
                {
                    combined += Quote + argument + Quote;
                }
                else
                {
                    combined += argument;
                }
            }

            return combined;
        }

        /// <summary>
        /// Set the level of verbosity
        /// </summary>
        /// <param name="verboseOut">The verbosity of the output (non error)</param>
        /// <param name="verboseErr">The verbosity of the errors</param>
        /// <param name="thread">The id of the thread</param>
        public void SetVerbosity(int verboseOut, int verboseErr, int thread)
        {
            // A value below 1 turns off forwarding of that stream to the loggers.
            verboseError = verboseErr;
            verboseOutput = verboseOut;
            threadId = thread;
        }

        /// <summary>
        /// Run the executable
        /// </summary>
        /// <param name="arguments">The arguments for the executable</param>
        /// <returns>int value (exitcode from the process)</returns>
        public int Run(string[] arguments)
        {
            return Run(workdir, arguments);
        }

        /// <summary>
        /// Run the executable
        /// </summary>
        /// <param name="workingDirectory">
        /// The working directory 
        /// </param>
        /// <param name="arguments">The arguments for the executable</param>
        /// <returns>int value (exitcode from the process)</returns>
        public int Run(string workingDirectory, string[] arguments)
        {
            return Run(filename, workingDirectory, arguments);
        }

        /// <summary>
        /// Run the executable
        /// </summary>
        /// <param name="executable">
        /// The executable 
        /// </param>
        /// <param name="workingDirectory">
        /// The working directory 
        /// </param>
        /// <param name="arguments">The arguments for the executable</param>
        /// <returns>int value (exitcode from the process)</returns>
        public int Run(string executable, string workingDirectory, string[] arguments)
        {
            // Only sets the flag; StopAllPreviousProcesses is not called from here.
            if (!clearedExistingProcesses)
            {
                clearedExistingProcesses = true;
            }

            /// Check if the first argument redirects the input from a file
            bool isInput = arguments.Length > 0 && arguments[0].StartsWith("<");

            // When the first argument starts with "<", no arguments are passed; the named file is
            // fed to standard input instead, so any later arguments are dropped.
            var processStartInfo = new ProcessStartInfo
                                       {
                                           FileName = executable,
                                           Arguments = isInput ? string.Empty : CombineArguments(arguments),
                                           WorkingDirectory = workingDirectory,
                                           UseShellExecute = false,
                                           RedirectStandardError = true,
                                           RedirectStandardOutput = true,
                                           RedirectStandardInput = isInput
                                       };

            /// Avoid error saying a console window could be created
            processStartInfo.FileName = processStartInfo.FileName.Replace("pythonw", "python");
            // Both output streams are redirected and the shell is not used, which is needed for
            // BeginOutputReadLine and BeginErrorReadLine further on.
            processStartInfo.CreateNoWindow = true;
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            if (isInput)
            {
                processStartInfo.UseShellExecute = false;
            }

            var process = new Process { StartInfo = processStartInfo };
            process.OutputDataReceived += process_OutputDataReceived;
            process.ErrorDataReceived += process_ErrorDataReceived;

            // Added before Start, because the output handlers drop lines from any process that is
            // not in this list.
            aliveProcesses.Add(process);

            // assign to a job object that kills its processes on close.
            Parallel.KillOnAbort(process);

            // Parallel.KillOnAbort is called before Start, on a process that has not been started
            // yet.
            process.Start();

            //check for pids
            RegisterProcessStarted(process);

            // Reading starts before any input is written, so a child that writes much output
            // before reading all its input does not block.
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();

            if (isInput)
            {
                //assume that the arguments are in the form < file.txt
                var inputWriter = process.StandardInput;
                // Leading and trailing spaces and '<' are trimmed, so "< input.txt" reads
                // input.txt relative to the working directory of this process, not the one given
                // to the child.
                string[] inputContent = File.ReadAllLines(arguments[0].Trim(' ', '<'));
                foreach (var line in inputContent)
                {
                    inputWriter.WriteLine(line);
                }

                // Closing standard input gives end of input; without it a child that reads to the
                // end would never exit and WaitForExit would block.
                inputWriter.Close();
            }

            try
            {
                process.WaitForExit();
                RegisterProcessStopped(process);
            }
            catch
            {
                if (!process.HasExited)
                {
                    // If the wait fails, the child is killed and 2 is returned in place of an exit
                    // code; in that path the process stays in aliveProcesses and its handlers stay
                    // attached.
                    process.Kill();
                }
                RegisterProcessStopped(process);
                return 2;
            }

            // ExitCode must be read before Close, which releases the process information.
            int exitCode = process.ExitCode;
            process.Close();
            // Removed after Close; any line arriving later is dropped by the handlers, which only
            // forward lines from processes in the list.
            aliveProcesses.Remove(process);
            process.OutputDataReceived -= process_OutputDataReceived;
            process.ErrorDataReceived -= process_ErrorDataReceived;

            return exitCode;
        }

        /// <summary>
        /// Run the executable
        /// </summary>
        /// <param name="arguments">The arguments for the executable</param>
        /// <returns>string[] containing all the lines printed</returns>
        public string[] RunAndGetOutput(string[] arguments)
        {
            // Output and error lines both go into this one list in arrival order, which is shared
            // per instance, so two overlapping calls on one instance mix their lines.
            results.Clear();

            var processStartInfo = new ProcessStartInfo
            {
                FileName = filename,
                Arguments = CombineArguments(arguments),
                WorkingDirectory = workdir,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            };

            /// Avoid error saying a console window could be created
            processStartInfo.FileName = processStartInfo.FileName.Replace("pythonw", "python");
            processStartInfo.CreateNoWindow = true;
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            var process = new Process { StartInfo = processStartInfo };
            process.OutputDataReceived += process_OutputDataReceived2;
            process.ErrorDataReceived += process_ErrorDataReceived2;

            // This variant neither joins the alive list nor the process file, so its processes are
            // not killed by a later StopAllPreviousProcesses.
            process.Start();
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();

            // Neither the exit code nor a failed wait is reported; the caller gets only the lines
            // gathered so far.
            try
            {
                process.WaitForExit();
            }
            catch
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }
            }

            process.Close();
            return results.ToArray();
        }

        /// <summary>
        /// Register a process that has been started
        /// </summary>
        /// <param name="process">
        /// The process that has been started
        /// </param>
        private void RegisterProcessStarted(Process process)
        {
            // Locks on the Process type object, a lock shared by all instances, because the id
            // list and the file are static.
            lock (typeof(Process))
            {
                previousProcesses.Add(process.Id.ToString());
                // The file is rewritten in full on each start, so a crash leaves the ids of the
                // processes still running for StopAllPreviousProcesses to find.
                File.WriteAllLines(processFile, previousProcesses);
            }
        }

        /// <summary>
        /// Register a process that has been stopped
        /// </summary>
        /// <param name="process">
        /// The process that has stopped
        /// </param>
        private void RegisterProcessStopped(Process process)
        {
            lock (typeof(Process))
            {
                previousProcesses.Remove(process.Id.ToString());
                // The file is deleted when no tracked process is left, so its presence means ids
                // were left over.
                if (previousProcesses.Count == 0)
                {
                    if (File.Exists(processFile))
                    {
                        File.Delete(processFile);
                    }
                }
                else
                {
                    File.WriteAllLines(processFile, previousProcesses);
                }
            }
        }

        /// <summary>
        /// Stop all previous processes (not released because the program has 
        /// crashed or killed using the task-manager.
        /// </summary>
        private void StopAllPreviousProcesses()
        {
            if (File.Exists(processFile))
            {
                // Replaces the in-memory list with the ids from the file; a process id may since
                // have been reused by an unrelated process, which would be killed as well.
                previousProcesses = new List<string>(File.ReadAllLines(processFile));

                /// Do not use WMI
                Process[] processlist = Process.GetProcesses();
                foreach (string previousProcess in previousProcesses)
                {
                    foreach (Process process in processlist)
                    {
                        if (process.Id.ToString() == previousProcess)
                        {
                            process.Kill();
                        }
                    }
                }

                // Deleted after the kills, so the same ids are not handled twice.
                File.Delete(processFile);
            }
        }

        /// <summary>
        /// Error data has been received
        /// </summary>
        /// <param name="sender">
        /// The sender 
        /// </param>
        /// <param name="e">
        /// The arguments 
        /// </param>
        private void process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            //// Verbosity 0: no output, so return;
            if (verboseError < 1)
            {
                return;
            }

            // After IsClosing is set, the output of every instance is dropped, because the flag is
            // static.
            if (IsClosing)
            {
                return;
            }

            //// If this is the correct process
            if (aliveProcesses.Contains((Process) sender) && !string.IsNullOrEmpty(e.Data))
            {
                //// If there is no logger, then just use the LogManager
                if (null == errorsLogger)
                {
                    // Without a set logger the line goes to LogManager with no thread id.
                    LogManager.Add(new LogMessage(LogMessageType.Error, null, e.Data));
                }
                else
                {
                    errorsLogger(LogMessageType.Error, threadId, e.Data);
                }
            }
        }

        /// <summary>
        /// Standard output has been received
        /// </summary>
        /// <param name="sender">
        /// The sender 
        /// </param>
        /// <param name="e">
        /// The arguments 
        /// </param>
        private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            /// Verbosity 0: no output, so return;
            if (verboseOutput < 1)
            {
                return;
            }

            if (IsClosing)
            {
                return;
            }

            /// If this is the correct process
            if (aliveProcesses.Contains((Process)sender) && !string.IsNullOrEmpty(e.Data))
            {
                /// If there is no logger, then just use the LogManager
                if (null == infoLogger)
                {
                    LogManager.Add(new LogMessage(LogMessageType.Info, null, e.Data));
                    return;
                }

                infoLogger(LogMessageType.Info, threadId, e.Data);
                return;
            }
        }

        /// <summary>
        /// Process error data
        /// </summary>
        /// <param name="sender">
        /// The sender 
        /// </param>
        /// <param name="e">
        /// The arguments 
        /// </param>
        private void process_ErrorDataReceived2(object sender, DataReceivedEventArgs e)
        {
            // Null marks the end of the stream and is not added; empty lines are kept, unlike in
            // the logging handlers.
            if (e.Data != null)
            {
                lock (results)
                {
                    results.Add(e.Data);
                }
            }
        }

        /// <summary>
        /// Process standard output data
        /// </summary>
        /// <param name="sender">
        /// The sender 
        /// </param>
        /// <param name="e">
        /// The arguments 
        /// </param>
        private void process_OutputDataReceived2(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null)
            {
                lock (results)
                {
                    results.Add(e.Data);
                }
            }
        }
    }
}
