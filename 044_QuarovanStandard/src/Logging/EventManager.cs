/*
 * Writes exception reports to a log file in the application data folder. Initialize sets the file
 * path and deletes any old file, so each run starts with an empty log, and until it is called
 * LogException does nothing. Each report is appended as a block of lines ending with a blank line.
 */
using Quarovan.Standard.IO;
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Quarovan.Standard.Logging
{
    /// <summary>
    ///     Class for handling events.
    /// </summary>
    public static class EventManager
    {
        private static string fileName = null;

        /// <summary>
        ///     Initializes the <see cref="EventManager" />.
        /// </summary>
        public static void Initialize(params string[] fileNameParts)
        {
            fileName = FileSupport.GetApplicationDataFile(fileNameParts);
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }

        public static string GetLogFile()
        {
            return fileName;
        }

        #region Exceptions

        public static void LogException(Exception exception, object owner = null, string property = null, object value = null)
        {
            if (fileName == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            lines.Add(string.Format("Date/Time: {0}", DateTime.Now));
            if (owner != null)
            {
                lines.Add(string.Format("Object: {0}", owner));
            }
            if (property != null)
            {
                lines.Add("Property/Method: " + property);
            }
            if (value != null)
            {
                lines.Add(string.Format("Value: {0}", value));
            }

            // Walks the inner-exception chain, adding one message line per level and the stack
            // trace of the innermost exception only. A wrapper around one inner exception gives
            // two message lines followed by the inner stack trace.
            while (exception != null)
            {
                lines.Add("Message: " + exception.Message);
                if (exception.InnerException == null)
                {
                    lines.Add("Stack trace:");
                    lines.Add(exception.StackTrace ?? "");
                }
                exception = exception.InnerException;
            }
            lines.Add(string.Empty);

            // The directory is created before appending, because appending fails when the folder
            // does not exist yet.
            var directory = FileSupport.GetDirectory(fileName);

            FileSupport.CreateDirectory(directory);

            // Appends to the file, so the log keeps every exception of the current run.
            File.AppendAllLines(fileName, lines.ToArray());
            Debug.WriteLine(exception?.Message);
        }

        #endregion
    }
}
