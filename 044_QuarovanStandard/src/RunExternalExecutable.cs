using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Quarovan.Standard
{
    /// <summary>
    /// Runs an external program (an executable, or an interpreter such as python) in a working
    /// directory and waits until it ends.
    /// </summary>
    public class RunExternalExecutable
    {
        public RunExternalExecutable()
        {
        }

        public RunExternalExecutable(string fileName, string workingDirectory)
        {
            FileName = fileName;
            WorkingDirectory = workingDirectory;
        }

        public string FileName { get; set; }

        public string WorkingDirectory { get; set; }

        /// <summary>
        /// The exit code of the last run.
        /// </summary>
        public int ExitCode { get; private set; }

        public void Run(params string[] arguments)
        {
            Run(FileName, WorkingDirectory, arguments);
        }

        public void Run(string fileName, string workingDirectory, string[] arguments)
        {
            using (var process = CreateProcess(fileName, workingDirectory, arguments, false))
            {
                process.Start();
                process.WaitForExit();
                ExitCode = process.ExitCode;
            }
        }

        /// <summary>
        /// Runs the program and returns the lines it wrote to its output and error streams.
        /// </summary>
        public List<string> RunAndGetOutput(params string[] arguments)
        {
            var lines = new List<string>();
            using (var process = CreateProcess(FileName, WorkingDirectory, arguments, true))
            {
                DataReceivedEventHandler collect = (s, e) =>
                {
                    if (e.Data != null)
                    {
                        lock (lines)
                        {
                            lines.Add(e.Data);
                        }
                    }
                };
                process.OutputDataReceived += collect;
                process.ErrorDataReceived += collect;
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                process.WaitForExit();
                ExitCode = process.ExitCode;
            }
            return lines;
        }

        /// <summary>
        /// Joins arguments into one command line; an empty argument or one with spaces or
        /// quotes is put between double quotes.
        /// </summary>
        public static string CombineArguments(string[] arguments)
        {
            if (arguments == null)
            {
                return "";
            }
            return string.Join(" ", arguments.Select(a =>
                a.Length == 0 || a.Any(c => char.IsWhiteSpace(c) || c == '"') ? "\"" + a.Replace("\"", "\\\"") + "\"" : a));
        }

        private static Process CreateProcess(string fileName, string workingDirectory, string[] arguments, bool redirect)
        {
            var process = new Process();
            process.StartInfo.FileName = fileName;
            process.StartInfo.Arguments = CombineArguments(arguments);
            if (!string.IsNullOrEmpty(workingDirectory))
            {
                process.StartInfo.WorkingDirectory = workingDirectory;
            }
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardOutput = redirect;
            process.StartInfo.RedirectStandardError = redirect;
            return process;
        }
    }
}
