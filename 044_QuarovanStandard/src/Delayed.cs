using System.Collections.Generic;
using System;

namespace Quarovan.Standard
{
    /// <summary>
    /// Use Delayed to start a series of operations that can be performed delayed
    /// Store these operations using Delayed.Invoke(someMethodToLater) on the
    /// delayed list until you call EndDelay()
    /// </summary>
    public static class Delayed
	{
		/// <summary>
		/// Begins the delay.
		/// </summary>
		public static void BeginDelay()
		{
			// Delays nest: queued tasks run only when the outermost EndDelay brings the level back
			// to zero.
			delayLevel ++;
			delayed = true;
		}

		private static int delayLevel;
		private static bool delayed;

		/// <summary>
		/// Ends the delay.
		/// </summary>
		public static void EndDelay()
		{
			// Surplus EndDelay calls never drive the level below zero. At zero they run whatever
			// is queued.
			if (delayLevel > 0) delayLevel--;
			if (delayLevel == 0)
			{
				// Tasks that run here may queue new tasks, because delayed is still true. The
				// outer loop repeats until none remain, and the snapshot lets the list change
				// during iteration.
				while (tasks.Count > 0)
				{
					DelayedTask[] executeTasks = tasks.ToArray();
					foreach (DelayedTask task in executeTasks)
					{
						task.Execute();
						tasks.Remove(task);
					}
				}
				delayed = false;
			}
		}

        /// <summary>
        /// Invokes the specified method.
        /// </summary>
        /// <param name="method">The method.</param>
        public static void Invoke(EmptyDelegate method)
        {
            var task = new DelayedTask(method);
            if (delayed)
            {
                // While delaying, a request equal to one already queued (same delegate and equal
                // argument) is kept once, so it runs once at the end.
                if (!tasks.Contains(task)) tasks.Add(task);
            }
        	else
				task.Execute();
        }

        /// <summary>
        /// Invokes the specified method.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="argument">The argument.</param>
        public static void Invoke(TaskDelegate method, object argument)
        {
            var task = new DelayedTask(method, argument);
            if (delayed)
            {
                if (!tasks.Contains(task))
                    tasks.Add(task);
            }
			else
				task.Execute();
		}

        /// <summary>
        /// Clears the delayed task from the task pool 
        /// </summary>
        public static void ClearDelayed()
        {
             // Drops queued tasks without running them. The delay level is unchanged.
             tasks.Clear();
        }

        private static readonly List<DelayedTask> tasks = new List<DelayedTask>();
    }

    /// <summary>
    /// This delayed task will perform a specified action after some time
    /// </summary>
    internal class DelayedTask : IEquatable<DelayedTask>
	{
		private readonly object argument;

		/// <summary>
		/// Initializes a new instance of the <see cref="DelayedTask"/> class.
		/// </summary>
		/// <param name="task">The task.</param>
		public DelayedTask(EmptyDelegate task)
		{
			this.task = task;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DelayedTask"/> class.
		/// </summary>
		/// <param name="task">The task.</param>
		/// <param name="argument">The argument.</param>
		public DelayedTask(TaskDelegate task, object argument)
		{
			this.task = task;
			this.argument = argument;
		}

		/// <summary>
		/// Holds either an EmptyDelegate or a TaskDelegate, and Execute dispatches on which one it
		/// is.
		/// </summary>
		private readonly object task;

		/// <summary>
		/// Executes this instance.
		/// </summary>
		public void Execute()
		{
			if ((task as EmptyDelegate) != null)
				(task as EmptyDelegate)();
			else
				if ((task as TaskDelegate) != null)
					(task as TaskDelegate)(argument);
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		public bool Equals(DelayedTask other)
		{
			// Delegates are equal when their target and method match. Arguments compare by Equals,
			// and two nulls count as equal.
			return task.Equals(other.task) && ((argument == null && other.argument == null) || (argument != null && argument.Equals(other.argument)));
		}
	}
}
