/*
 * Times actions with DateTime.Now and writes labelled results to Debug output. Each line is
 * indented by one space per enclosing timed call. Between InitializeExecutionTime and
 * DumpExecutionTimes the lines are also collected. The dump writes them to a file when the total
 * elapsed time reaches a minimum, and deletes that file otherwise. All state is static and
 * unsynchronized.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Quarovan.Standard
{
    public static class TimeSupport
    {
        private static DateTime initial = DateTime.Now;
        private static List<string> timeLogs = new List<string>();
        private static bool logTime = false;


        public static double GetExecutionTime(Action action)
        {
            DateTime start = DateTime.Now;
            // level counts nested timings. If action throws, level is not decremented, and later
            // lines stay one space deeper.
            level++;
            action();
            level--;
            DateTime stop = DateTime.Now;
            return (stop - start).TotalSeconds;
        }

        private static int level = 0;

        public static void LogExecutionTime(string message, Action action)
        {
            double executedTime = GetExecutionTime(action);
            string text = string.Empty;
            // Indentation is computed after the action has returned, so it reflects this call's
            // own depth. A call nested inside one other timing gets one space, and an outer call
            // gets none.
            while (text.Length < level)
            {
                text += " ";
            }

            // For example, " Load: 0.25 [s]". The number is formatted with the current culture.
            string log = $"{text}{message}: {executedTime} [s]";
            Debug.WriteLine(log);
            if (logTime)
            {
                timeLogs.Add(log);
            }
        }

        public static void InitializeExecutionTime()
        {
            initial = DateTime.Now;
            logTime = true;
        }

        /// <summary>
        /// Elapsed time is measured from InitializeExecutionTime, or from class initialization if
        /// that was never called. When the minimum is reached, the file is overwritten with the
        /// collected lines plus a total line. In both branches the list is cleared and collection
        /// stops.
        /// </summary>
        public  static void DumpExecutionTimes(string fileName, string message, double minExecutedTime)
        {
            DateTime stop = DateTime.Now;
            double executedTime = (stop - initial).TotalSeconds;
            if (executedTime >= minExecutedTime)
            {
                string log = $"{message}: {executedTime} [s]";
                Debug.WriteLine(log);
                timeLogs.Add(log);
                File.WriteAllLines(fileName, timeLogs.ToArray());
                timeLogs.Clear();
            }
            else
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                timeLogs.Clear();
            }

            logTime = false;
        }
    }
}
