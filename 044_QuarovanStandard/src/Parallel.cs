using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Quarovan.Standard.Logging;

namespace Quarovan.Standard
{
    /// <summary>
    /// Class for executing task list in parallel
    /// </summary>
	public class Parallel
	{
	    /// <summary>
	    /// When true parallelism will be limited to the number of available processors rather then specified
	    /// in the Run methods.
	    /// </summary>
	    public static bool LimitToAvailableProcessors { get; set; } = true;

		/// <summary>
		/// All state is static, so only one Run may be active at a time. A concurrent Run would
		/// share the queue, counters and thread list.
		/// </summary>
		private static readonly Queue queue = new Queue();
		private static TaskDelegate task;
		private static ProgressDelegate progress;
		private static int total;
		private static int executed;
		private static readonly List<Thread> threads = new List<Thread>();
		private static readonly List<Process> processes = new List<Process>();
		private static bool stopPressed;
		private static bool errorOccured;

		/// <summary>
		/// Runs the specified parallel task for each item in the list.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="parallelTask">The parallel task.</param>
		public static void Run(IList list, TaskDelegate parallelTask)
        {
            Run(list, parallelTask, null, -1);
		}

        /// <summary>
        /// Runs the specified parallel task for each item in the list.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="parallelTask">The parallel task.</param>
        /// <param name="maxProcesses">The maximum processes.</param>
        public static void Run(IList list, TaskDelegate parallelTask, int maxProcesses)
		{
            Run(list, parallelTask, null, maxProcesses);
		}

        /// <summary>
        /// Runs the specified parallel task for each item in the list.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="parallelTask">The parallel task.</param>
        /// <param name="progress">The progress.</param>
        public static void Run(IList list, TaskDelegate parallelTask, ProgressDelegate progress)
		{
			Run(list, parallelTask, progress, -1);
		}

		/// <summary>
		/// Runs the specified parallel task for each item in the specified list.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="parallelTask">The parallel task.</param>
        /// <param name="progressDelegate">The progress delegate.</param>
		/// <param name="maxProcesses">The maximum number of parallel processes.</param>
        public static void Run(IList list, TaskDelegate parallelTask, ProgressDelegate progressDelegate, int maxProcesses)
		{
			// An empty list returns without any progress callback.
			if (list.Count == 0) return;
			stopPressed = false;
			errorOccured = false;
			processes.Clear();
			// A non-positive maximum means no limit. It is then capped by the item count and,
			// optionally, by the processor count: 10 items, 0 and 4 cores gives 4 threads.
			if (maxProcesses <= 0)
				maxProcesses = Int32.MaxValue;
			maxProcesses = Math.Min(list.Count, maxProcesses);
		    if (LimitToAvailableProcessors) 
                maxProcesses = Math.Min(Environment.ProcessorCount, maxProcesses);
            if (progressDelegate != null)
                progressDelegate(0.0);
			// With one worker the items run on the calling thread, so task exceptions propagate
			// directly instead of being logged.
			if (maxProcesses == 1)
			{
				total = list.Count;
				RunSequential(list, parallelTask, progressDelegate);
				return;
			}
			try
			{
				// Queue the tasks
                queue.Clear();
                task = parallelTask;
				Parallel.progress = progressDelegate;
				foreach (object item in list)
				{
					queue.Enqueue(item);
				}
                total = queue.Count;
				executed = 0;
				threads.Clear();
				for (int i = 0; i < maxProcesses; i++)
				{
					// Process the queue in a separate thread
					Thread thread = new Thread(RunTask);
					threads.Add(thread);
					// CurrentContext is thread-static, so it is handed to each worker, which would
					// otherwise see null.
					thread.Start(Context.CurrentContext);
				}
				// The error flag is checked only after every worker has finished. A failing worker
				// stops, while the others keep draining the queue.
				foreach (Thread thread in threads)
					thread.Join();
			}
			catch (ThreadAbortException)
			{
				Abort();
			}
			if (errorOccured)
				throw new Exception("Error occured in one of the parallel runs.");
		}

        /// <summary>
        /// Aborts this instance.
        /// </summary>
		public static void Abort()
		{
			// Processes registered through KillOnAbort are killed before the threads are stopped.
			stopPressed = true;
			foreach (Process process in processes.ToArray())
			{
				if (!process.HasExited)
					process.Kill();
			}
			foreach (Thread thread in threads)
			{
				switch (thread.ThreadState)
				{
					case System.Threading.ThreadState.Running:
						try
						{
							thread.Abort();
						}
						catch (ThreadAbortException)
						{
						}
						break;
					case System.Threading.ThreadState.WaitSleepJoin:
						thread.Interrupt();
						break;
				}
			}
			threads.Clear();
			processes.Clear();
		}

        /// <summary>
        /// Process should be killed when aborted
        /// </summary>
        /// <param name="process">The process.</param>
        public static void KillOnAbort(Process process)
		{
			// The list is cleared at the start of each Run, so registration must happen while that
			// run is active.
			processes.Add(process);
		}

		/// <summary>
		/// Runs the sequential.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="parallelTask">The parallel task.</param>
		/// <param name="progressDelegate">The progress delegate.</param>
        private static void RunSequential(IList list, TaskDelegate parallelTask, ProgressDelegate progressDelegate)
		{
			for(int i = 0; i< list.Count; i++)
			{
				parallelTask(list[i]);
				if (progressDelegate != null)
					progressDelegate(Convert.ToDouble(i + 1) / Convert.ToDouble(total));
			}
		}

		/// <summary>
		/// Runs the task.
		/// </summary>
		/// <param name="context">The context.</param>
		private static void RunTask(object context)
		{
			object item = null;
			Context.CurrentContext = context as IContext;
			do
			{
				lock (queue)
				{
					// The stop check and the dequeue share one lock, so no two workers take the
					// same item.
					if (stopPressed || queue.Count <= 0)
						break;
					item = queue.Dequeue();
				}
				try
				{
					if (!stopPressed)
						task(item);
				}
				catch (ThreadAbortException)
				{
					stopPressed = true;
				}
				catch (Exception exception)
				{
					// Logs the whole inner-exception chain as one error message per level.
					Exception current = exception;
					while (current != null)
					{
						// Log everything that went wrong
						LogManager.Add(new LogMessage(LogMessageType.Error, task,
						                              "Exception occurred in parallel run: " + current.Message + Environment.NewLine + "Stacktrace: " + Environment.NewLine + current.StackTrace));
						current = current.InnerException;
					}
					errorOccured = true;
					break;
				}
				finally
				{
					// Runs in finally, so a failed item also counts. The counter and the callback
					// run under the lock, so calls are serialized but happen on worker threads.
					// With 8 items, the first report is 0.125.
					if (progress != null && !stopPressed)
					{
						lock (queue) { progress(Convert.ToDouble(++executed) / Convert.ToDouble(total));}
					}
				}
			} while (true);
		}
    }
}
