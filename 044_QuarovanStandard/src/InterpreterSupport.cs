using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Quarovan.Standard
{
    /// <summary>
    /// Finds the Python and Java interpreters installed on the machine and asks their version.
    /// </summary>
    public static class InterpreterSupport
    {
        /// <summary>
        /// The Python interpreter whose version starts with the given version ("3", "3.8"),
        /// looked for on the PATH; null when there is none.
        /// </summary>
        public static FileInfo GetPythonFile(this string pythonVersion)
        {
            var names = new[] { "python" + pythonVersion, "python" };
            foreach (var file in FindOnPath(names))
            {
                var version = file.FullName.GetPythonVersion();
                if (string.IsNullOrEmpty(pythonVersion) || version.StartsWith(pythonVersion, StringComparison.Ordinal))
                {
                    return file;
                }
            }
            return null;
        }

        /// <summary>
        /// The version the interpreter reports ("3.8.10"); empty when it cannot be run.
        /// </summary>
        public static string GetPythonVersion(this string pythonFile)
        {
            try
            {
                var output = new RunExternalExecutable(pythonFile, null).RunAndGetOutput("--version");
                var match = output.Select(l => Regex.Match(l, @"(\d+(\.\d+)+)")).FirstOrDefault(m => m.Success);
                return match != null ? match.Groups[1].Value : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The Java runtime found through JAVA_HOME or on the PATH; null when there is none.
        /// </summary>
        public static FileInfo GetJavaFile(this string javaVersion)
        {
            var home = Environment.GetEnvironmentVariable("JAVA_HOME");
            if (!string.IsNullOrEmpty(home))
            {
                foreach (var name in new[] { "java.exe", "java" })
                {
                    var file = new FileInfo(Path.Combine(home, "bin", name));
                    if (file.Exists)
                    {
                        return file;
                    }
                }
            }
            return FindOnPath(new[] { "java" }).FirstOrDefault();
        }

        /// <summary>
        /// True when the text equals (ignoring case) one of the given texts.
        /// </summary>
        public static bool IsContainedBy(this string text, IEnumerable<string> texts)
        {
            return texts.Any(t => string.Equals(t, text, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// True when the value equals one of the given values.
        /// </summary>
        public static bool IsContainedBy<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }

        private static IEnumerable<FileInfo> FindOnPath(IEnumerable<string> names)
        {
            var directories = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator);
            foreach (var name in names)
            {
                foreach (var directory in directories.Where(d => d.Length > 0))
                {
                    foreach (var candidate in new[] { name + ".exe", name })
                    {
                        FileInfo file;
                        try
                        {
                            file = new FileInfo(Path.Combine(directory, candidate));
                        }
                        catch (ArgumentException)
                        {
                            continue;
                        }
                        if (file.Exists)
                        {
                            yield return file;
                        }
                    }
                }
            }
        }
    }
}
