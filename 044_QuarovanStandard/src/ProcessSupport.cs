using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

using Quarovan.Standard.Concurrency;
using Quarovan.Standard.IO;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;


namespace Quarovan.Standard
{
    /// <summary>
    /// Support for processes.
    /// </summary>
    public static class ProcessSupport
    {
        #region Run multiple processes in separate threads

        /// <summary>
        /// Runs a series of tasks. Each task has the form processname arguments, as would be
        /// used in a standard Windows command line interface. All tasks are executed in parallel.
        /// </summary>
        /// <param name="tasks"></param>
        public static void RunTasks(params string[] tasks)
        {
            // All processes are started before any is waited on, so the tasks run at the same time
            // and the method returns when the last one has ended.
            List<Process> processes = new List<Process>();
            foreach (string task in tasks)
            {
                // Only the first space separates the executable from the rest, and the rest is
                // split on every space with empty entries dropped. Example: "tool.exe -a  b" gives
                // "tool.exe" and ["-a", "b"].
                string[] parts = task.Split(" ".ToCharArray(), 2, StringSplitOptions.RemoveEmptyEntries);
                string filename = parts[0];
                string[] arguments = parts.Length > 1
                    ? parts[1].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                    : new string[0];
                // A missing executable is reported on the console and skipped, and the remaining
                // tasks still start.
                if (!File.Exists(filename))
                {
                    Console.WriteLine("Executable " + filename + " does not exist");
                    continue;
                }
                processes.Add(StartProcess(filename, Directory.GetCurrentDirectory(), arguments));
            }

            foreach (Process process in processes)
            {
                // Because totalTime is an int, it can never exceed Int32.MaxValue, so these
                // processes are never killed for time-out.
                WaitForExit(process, Int32.MaxValue);
            }
        }

        /// <summary>
        /// Runs a process. 
        /// </summary>
        /// <param name="executable">Name and full path of the executable.</param>
        /// <param name="workingDirectory">Working directory for this process</param>
        /// <param name="arguments">A list of arguments</param>
        /// <param name="timeOut">TimeOut in seconds.</param>
        public static void Run(string executable, string workingDirectory, string[] arguments, int timeOut)
        {
            // This blocks the caller until the process exits or is killed after timeOut one-second
            // polling rounds.
            Process process = StartProcess(executable, workingDirectory, arguments);
            WaitForExit(process, timeOut);
        }

        #endregion

        #region private and internal

        // process holders: store processes that can be forcefully killed
        private static readonly List<Process> runningProcesses = new List<Process>();

        /// <summary>
        /// Maps each started process to the log process id stamped on its output lines. The id
        /// starts as the caller's current log process and is replaced when the child prints
        /// "process:&lt;number&gt;".
        /// </summary>
        private static readonly Dictionary<Process, int> aliveProcesses = new Dictionary<Process, int>();
        /// <summary>
        /// Once SetClosing has set this flag, every output and error event is ignored.
        /// </summary>
        private static bool isClosing = false;

        // Control whether we redirect process output to file. Note that we need to override some settings when redirecting.
        private static readonly bool redirect = true;

        private static Process StartProcess(string executable, string workingDirectory, string[] arguments, 
            bool killWhenModalDialogIsDisplayed = false)
        {
            
            // A first argument starting with "<" names a file to be fed to standard input. In that
            // case the command line gets no arguments at all.
            bool provideInput = (arguments.Length > 0) && arguments[0].StartsWith("<", StringComparison.Ordinal);
            string inputArgument = provideInput ? arguments[0] : null;

            if (FileSupport.IsProbabilisticToolkit(executable))
            {
                // The model argument is the third one after "-process" and the first otherwise.
                // Example: ["-process", "x", "m.dat"] uses "m.dat", and the license and "-shared"
                // pairs go before all original arguments.
                string arg = arguments[0] == "-process" ? 
                    arguments[2] : arguments[0];
                var argList = new List<string>();
                argList.AddRange(new []{ "-lic", LicenseManager.GetLicenseText()});
                argList.AddRange(new[] { "-shared", FileSupport.GetOriginalFileName(arg) });
                argList.AddRange(arguments);
                arguments = argList.ToArray();
            }

            var startInfo = new ProcessStartInfo
            {
                FileName = executable,
                Arguments = provideInput ? String.Empty : CombineArguments(arguments),
                WorkingDirectory = workingDirectory,
            };

            if (redirect)
            {
                // UseShellExecute must be false for stream redirection and for the
                // EnvironmentVariables that AddPath edits.
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardError = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardInput = provideInput;
                startInfo.CreateNoWindow = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            }
            else
            {
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardError = false;
                startInfo.RedirectStandardOutput = false;
                startInfo.RedirectStandardInput = provideInput;
                startInfo.CreateNoWindow = false;
                startInfo.WindowStyle = ProcessWindowStyle.Normal;
            }

            // This must run after Arguments is set, because for a Python environment it can
            // replace FileName and Arguments with a generated batch file.
            AddPath(startInfo);

            if (provideInput)
                startInfo.UseShellExecute = false;

            var process = new Process { StartInfo = startInfo };
            if (redirect)
            {
                process.OutputDataReceived += Process_OutputDataReceived;
                process.ErrorDataReceived += Process_ErrorDataReceived;
            }

            // The process is registered before Start so that lines arriving at once already find
            // it. Events for unregistered processes are dropped by the handlers.
            lock (aliveProcesses)
            {
                aliveProcesses[process] = LogManager.GetCurrentProcess();
            }

            lock (runningProcesses)
            {
                // The process stays listed until WaitForExit finishes, so KillRunningProcesses can
                // end it in the meantime.
                runningProcesses.Add(process);
            }

            process.Start();
            if (killWhenModalDialogIsDisplayed)
            {
                WindowsSupport.KillWhenDisabled(process);
            }

            if (provideInput)
            {
                StreamWriter writer = process.StandardInput;
                // Spaces and '<' are trimmed from both ends. Example: "<input.txt" becomes
                // "input.txt".
                var inputFile = inputArgument.Trim(new[] { ' ', '<' });
                if (File.Exists(inputFile))
                {
                    foreach (string line in File.ReadAllLines(inputFile))
                    {
                        writer.WriteLine(line);
                    }
                }
                else
                {
                    // A missing input file is logged as an error, but the process keeps running
                    // and gets an empty standard input.
                    LogManager.Add(new LogMessage(LogMessageType.Error, null,
                        string.Format(LocalizationManager.GetTranslatedText(typeof(ProcessSupport), "FileDoesNotExist"),
                                      inputFile)));
                }
                
                // Closing standard input signals end of input, so a child reading to the end does
                // not wait for more.
                writer.Close();
            }


            if (redirect)
            {
                // Asynchronous line reading can only begin after Start. From here on, each line
                // reaches the handlers below.
                process.BeginErrorReadLine();
                process.BeginOutputReadLine();
            }

            return process;
        }

        /// <summary>
        /// Adds all paths needed to run a Python environment. The Python environment is checked on 
        /// the parent directory 'envs\env name'.
        /// Currently, only conda environments are supported (not pure virtual environments).
        /// Pure virtual environments rely on a configured system environment.
        /// </summary>
        /// <param name="startInfo"></param>
        private static void AddPath(ProcessStartInfo startInfo)
        {
            // Only python.exe or pythonw.exe is affected; every other executable keeps the
            // inherited environment.
            if (startInfo.FileName.EndsWith("python.exe", StringComparison.OrdinalIgnoreCase) ||
                startInfo.FileName.EndsWith("pythonw.exe", StringComparison.OrdinalIgnoreCase))
            {
                // Existing folders beside the interpreter are put before the inherited PATH.
                // Example: for C:\x\envs\a\python.exe the PATH begins with C:\x\envs\a, then
                // C:\x\envs\a\Library\mingw-w64\bin, and so on.
                var relativePaths = new[] {"", @"Library\mingw-w64\bin", @"Library\usr\bin", @"Library\bin", "Scripts", "bin"};
                var file = new FileInfo(startInfo.FileName);
                string dir = file.DirectoryName;
                
                var paths = new List<string>();
                foreach (var relativePath in relativePaths)
                {
                    var path = Path.Combine(dir, relativePath);
                    if (Directory.Exists(path))
                    {
                        paths.Add(path);
                    }
                }

                var shellPath = startInfo.EnvironmentVariables["PATH"];
                paths.AddRange(shellPath.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
                startInfo.EnvironmentVariables["PATH"] = string.Join(";", paths);
                
                if (IsPythonEnvironment(file))
                {
                    var activationFile = Path.Combine(file.Directory.FullName, @"Lib\venv\scripts\nt\activate.bat");
                    if (File.Exists(activationFile))
                    {
                        LogManager.Add(new LogMessage(LogMessageType.Debug, null, "Activate Python environment " + file.DirectoryName));
                        // The batch first calls the environment's activation script, then runs the
                        // same interpreter with the original arguments. A last line, added below,
                        // deletes the batch and exits.
                        var lines = new List<string> {"call " + StringSupport.SafeQuote(activationFile), StringSupport.SafeQuote(dir + "\\python.exe") + " " + startInfo.Arguments};
                        var argumentParts = StringSupport.SplitUnquoted(startInfo.Arguments, " ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        // The batch is named after the first argument when it names a .py script,
                        // and otherwise after python.py in the temp folder. Example: run.py
                        // becomes run-ptk.bat.
                        var exeName = argumentParts.Any() && argumentParts.First().Contains(".py")
                            ? argumentParts.First()
                            : Path.Combine(Path.GetTempPath(), "python.py");
                        var batFile = exeName.Replace(".py", "-ptk.bat");
                        // The name check and the write share one lock, so starts within this
                        // process get different names: run-ptk.bat, then run-ptk0.bat,
                        // run-ptk1.bat and so on.
                        lock (LockSupport.Lock(typeof(ProcessSupport)))
                        {
                            var i = 0;
                            while (File.Exists(batFile))
                            {
                                batFile = exeName.Replace(".py", string.Format("-ptk{0}.bat", i++));
                            }

                            lines.Add("del " + StringSupport.SafeQuote(batFile) + " & exit");
                            File.WriteAllLines(batFile, lines.ToArray());
                        }

                        // The batch replaces the interpreter as the program to start, since the
                        // arguments are already inside it.
                        startInfo.FileName = batFile;
                        startInfo.Arguments = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Check whether the file is from a (Conda) environment, rather than the main Python installation
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private static bool IsPythonEnvironment(FileInfo file)
        {
            // True when the interpreter's folder path ends with \envs\<folder name>. Example:
            // C:\x\envs\a\python.exe is true, and C:\x\python.exe is false.
            var env = file.Directory.Name;
            var subDir = @"\envs\" + env;
            return file.DirectoryName.EndsWith(subDir, StringComparison.OrdinalIgnoreCase);
        }

        private static void WaitForExit(Process process, int timeOut)
        {
            bool delayGetExitCode = false;
            // In case we reach the maximum time out in .NET then we'll just keep on waiting endlessly.
            // Otherwise, the WaitForExit method throws an exception and the process cannot be checked for its actual exit code.
            while (true)
            {
                try
                {
                    int totalTime = 0;
                    while (!process.HasExited)
                    {
                        // The wait polls in steps of up to one second, and totalTime counts the
                        // steps. Example: with timeOut 5, the kill comes on the sixth step, after
                        // about six seconds.
                        process.WaitForExit(1000);
                        totalTime++;
                        if (totalTime > timeOut)
                        {
                            // After Kill the loop keeps polling until HasExited turns true, so the
                            // normal cleanup below still runs.
                            process.Kill();
                            // Something went wrong: the process did not finish within the
                            // anticipated time, so stop waiting for this process to
                            // avoid an endless lock situation.
                            lock (runningProcesses)
                            {
                                runningProcesses.Remove(process);
                            }
                        }
                    }
                }
                catch
                {
                    // Handle the situation that for whatever reason the process couldn't be joint,
                    // so stop waiting for this process (to post-poned when the thread is joint)
                    if (!process.HasExited)
                    {
                        process.Kill();
                    }

                    lock (runningProcesses)
                    {
                        runningProcesses.Remove(process);
                    }

                    break;
                }

                // Process is finished: let the user check the ExitCode if there's a need for that.
                if (!delayGetExitCode)
                {
                    // Close releases the Process resources, after which its exit code can no
                    // longer be read.
                    process.Close();
                }

                // The handlers are unhooked and the process removed from aliveProcesses only after
                // two seconds. Output still queued at exit is therefore logged with the right
                // process id instead of being dropped.
                ThreadSupport.InvokeDelayed(2000, () =>
                {
                    lock (aliveProcesses)
                    {
                        process.OutputDataReceived -= Process_OutputDataReceived;
                        process.ErrorDataReceived -= Process_ErrorDataReceived;
                        aliveProcesses.Remove(process);
                    }
                });
                // Remove process from running processes
                lock (runningProcesses)
                {
                    runningProcesses.Remove(process);
                }

                break;
            }
        }

        public static string CombineArguments(IEnumerable<string> arguments)
        {
            // Each argument is quoted through SafeQuote and the results are joined with single
            // spaces.
            return string.Join(" ", arguments.Select(a => a.SafeQuote()));
        }

        #region Redirect output from executable

        private static void Process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            var process = (Process)sender;
            // Passing false means error lines are still logged after the process has exited.
            if (IgnoreEvent(process, false))
                return;

            LogMessage message = null;
            lock (aliveProcesses)
            {
                if (!String.IsNullOrWhiteSpace(e.Data))
                {
                    // A line consisting only of "0" is not logged.
                    if (e.Data.Trim() != "0")
                    {
                        if (aliveProcesses.ContainsKey(process))
                        {
                            // A line such as "process:1234" sets 1234 as this process's log id and
                            // is not logged. A non-numeric value such as "process:abc" is dropped.
                            if (e.Data.StartsWith("process:", StringComparison.Ordinal))
                            {
                                string pid = e.Data.Split(new[] {':'})[1];
                                if (pid.IsNumeric())
                                {
                                    aliveProcesses[(Process)sender] = Convert.ToInt32(pid);
                                }
                            }
                            else
                            {
                                // Any other line becomes an error message. It is added to the log
                                // after the lock is released, so LogManager is never called while
                                // aliveProcesses is held.
                                message = new LogMessage(null, e.Data)
                                              {
                                                  MessageType = LogMessageType.Error,
                                                  Process = aliveProcesses[(Process)sender]
                                              };
                            }
                        }
                    }
                }
            }

            if (message != null)
                LogManager.Add(message);
        }

        private static void Process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            var process = (Process)sender;
            // Unlike error lines, standard output lines are dropped once the process has exited.
            if (IgnoreEvent(process, true))
                return;

            if (string.IsNullOrEmpty(e.Data))
                return;

            LogMessage message = null;
            lock (aliveProcesses)
            {
                if (aliveProcesses.ContainsKey(process))
                {
                    if (e.Data.StartsWith("process:", StringComparison.Ordinal))
                    {
                        string pid = e.Data.Split(new[] {':'})[1];
                        if (pid.IsNumeric())
                        {
                            aliveProcesses[(Process)sender] = Convert.ToInt32(pid);
                        }
                    }
                    else
                    {
                        message = new LogMessage(null, e.Data)
                                      {
                                          Process = aliveProcesses[(Process)sender]
                                      };
                    }
                }
            }

            if (message != null)
                LogManager.Add(message);
        }

        private static bool IgnoreEvent(Process process, bool ignoreAfterExit)
        {
            try
            {
                if (ignoreAfterExit)
                {
                    // HasExited can throw, for example on a Process that has already been closed.
                    // The catch below turns that into ignoring the event.
                    return isClosing || process == null || process.HasExited;
                }
                return isClosing || process == null;
            }
            catch
            {
            }

            return true;
        }

        public static void SetClosing()
        {
            isClosing = true;
        }

        /// <summary>
        /// Kills all processes that are still running.
        /// </summary>
        public static void KillRunningProcesses()
        {
            lock (runningProcesses)
            {
                // The loop works on a snapshot, and a failed Kill is swallowed so that the
                // remaining processes are still tried. The list is cleared in all cases.
                foreach (var process in runningProcesses.ToArray())
                {
                    try
                    {
                        if (!process.HasExited)
                        {
                            process.Kill();
                        }
                    }
                    catch
                    {
                    }
                }

                runningProcesses.Clear();
            }
        }

        #endregion

        #endregion
    }
}
