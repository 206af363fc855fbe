using System.Threading;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// The <see cref="ManualRunModel"/> model evaluates the location with a foreign, manual, calculation program.
    /// </summary>
    public class ManualRunModel : RunModel
    {
        /// <summary>
        /// AddMethod hooks every added task to SetPerformed, so marking a task done can wake the
        /// waiting thread.
        /// </summary>
        private readonly DelegatedList<ManualTask> tasks = new DelegatedList<ManualTask>();
        /// <summary>
        /// Keyed by the hash of X. A hash collision replaces the earlier entry, which is why
        /// GetManualTask also compares X.
        /// </summary>
        private readonly Dictionary<int, ManualTask> preparedTasks = new Dictionary<int, ManualTask>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ManualRunModel"/> class.
        /// </summary>
        public ManualRunModel()
        {
            // Assigned in the constructor so every task added to the list, including loaded ones,
            // gets the delegate.
            tasks.AddMethod = AddTask;
        }

        /// <summary>
        /// Gets a value indicating whether the model can store the model data itself (true)
        /// or has to ask the external program to store the model data (false).
        /// </summary>
        public override bool MemoryModelData {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="ManualRunModel"/> supports tasks.
        /// </summary>
        public override bool CanPrepareRun {
            get { return true; }
        }

        /// <summary>
        /// Gets the manual runs.
        /// </summary>
        [ReadOnly(true)]
        public IList<ManualTask> Tasks {
            get { return tasks; }
        }

        /// <summary>
        /// Sets the performed status of all runs.
        /// </summary>
        [Impact(Impact.Descriptive)]
        public void SetPerformedAll()
        {
            var list = Tasks.ToArray();
            foreach (var run in list)
            {
                run.Performed = true;
            }
        }

        /// <summary>
        /// Prepares (if needed) a run, based in <paramref name="x"/>.
        /// </summary>
        /// <param name="x">The <see cref="double"/> array indicating at what location the <see cref="RunModel"/> has
        /// to be evaluated.</param>
        public override void PrepareRun(double[] x)
        {
            if (x == null)
            {
                return;
            }

            ManualTask manualTask = null;
            var list = Tasks.ToArray();
            foreach (var task in list)
            {
                // An existing task is reused only while its location still exists on disk, so a
                // deleted folder leads to a fresh input being written.
                if (File.Exists(task.Location) || Directory.Exists(task.Location))
                {
                    if (task.XEqual(x))
                    {
                        manualTask = task;
                        break;
                    }
                }
            }

            if (manualTask == null)
            {
                var location = ModelData.ApplyInput(x, ModelData.Runs);
                manualTask = new ManualTask();
                manualTask.Location = location;
                manualTask.X = x;
                // tasks is not thread-safe, so adding and removing are done under the model lock.
                lock (this)
                {
                    Tasks.Add(manualTask);
                }
            }

            // A task that is already done releases any waiter at once instead of waiting for the
            // user.
            if (manualTask.Performed)
            {
                SetPerformed(manualTask);
            }

            preparedTasks[HashCodeSupport.GetHashCode(manualTask.X)] = manualTask;
        }

        /// <summary>
        /// Gets the response at location <paramref name="x"/>.
        /// </summary>
        /// <param name="x">The <see cref="double"/> array indicating at what location the <see cref="RunModel"/> has
        /// to be evaluated.</param>
        /// <param name="location">An <see cref="object"/> that can be set by the <see cref="RunModel"/>
        /// when it has returned a result. This <see cref="object"/> can be used in testing purposes,
        /// e.g. if the <see cref="RunModel"/> is a form of spreadsheet calculation model. This object
        /// will be stored in the sensitivity generic run information..</param>
        /// <returns>The <see cref="double"/> indicating the response value.</returns>
        public override double[] GetResponse(double[] x, ref string location)
        {
            var task = GetManualTask(x);
            if (task == null)
            {
                // Unprepared x: prepare it, show it to the user, then block until it is marked
                // performed.
                PrepareRun(x);
                DataEventPublisher.InvokeAndPublish(() => DataEventPublisher.DataListModified(Tasks));

                // PrepareRun always stores the task under this hash, so the lookup cannot return
                // null here.
                task = GetManualTask(x);
                task.WaitUntilPerformed();
            }

            lock (this)
            {
                // Once read, the task is dropped so that it is not offered to the user again.
                Tasks.Remove(task);
                preparedTasks.Remove(HashCodeSupport.GetHashCode(x));
            }

            if (!ModelData.CleanUpFiles)
            {
                location = task.Location;
            }

            // Results are read from the task location even when it is not reported back.
            return ModelData.GetResults(task.Location, 1);
        }

        /// <summary>
        /// Executes <see cref="RunModel"/> finalizing actions just after all requested runs have been
        /// prepared.
        /// </summary>
        public override void AfterPrepare()
        {
            DataEventPublisher.InvokeAndPublish(() => DataEventPublisher.DataListModified(Tasks));
            // Blocks the preparing thread until SetPerformed pulses once no task is left open.
            lock (this)
            {
                while (Tasks.Any(p => !p.Performed))
                {
#pragma warning disable DS2330
                    Monitor.Wait(this);
#pragma warning restore DS2330
                }
            }
        }

        /// <summary>
        /// Returns true if the <see cref="ManualRunModel"/> is valid for a model run.
        /// </summary>
        /// <returns>true if valid.</returns>
        public override bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Determines whether the <paramref name="property"/> is visible.
        /// </summary>
        /// <param name="property">the property name.</param>
        /// <returns>true if visible.</returns>
        public override bool IsVisible(string property)
        {
            // Manual runs are done by the user, so the thread count has no meaning here.
            if (property == nameof(UserModel.MaxParallelThreads))
            {
                return false;
            }

            return base.IsVisible(property);
        }

        private void AddTask(ManualTask task)
        {
            task.PerformedDelegate = SetPerformed;
        }

        private ManualTask GetManualTask(double[] x)
        {
            var hashCode = HashCodeSupport.GetHashCode(x);
            if (preparedTasks.ContainsKey(hashCode))
            {
                var task = preparedTasks[hashCode];
                if (HashCodeSupport.XEqual(task.X, x))
                {
                    return task;
                }
            }

            return null;
        }

        private void SetPerformed(ManualTask manualTask)
        {
            // Wakes AfterPrepare only when the last open task is done.
            if (!Tasks.Any(p => !p.Performed))
            {
                lock (this)
                {
                    Monitor.Pulse(this);
                }
            }
        }
    }

    /// <summary>
    /// The <see cref="ManualTask"/> is a task that has to be performed by a foreign, manual, calculation program.
    /// </summary>
    public class ManualTask
    {
        private bool performed;
        private SingleArgumentDelegate<ManualTask> performedDelegate;
        private string location = string.Empty;

        /// <summary>
        /// Gets or sets the model space variable values.
        /// </summary>
        [Browsable(false)]
        public double[] X { get; set; } = new double[0];

        /// <summary>
        /// Gets or sets the location of the calculation.
        /// </summary>
        [ReadOnly(true)]
        public string Location {
            get { return location; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Location));
                location = value;
                DataEventPublisher.AfterChange(this, nameof(Location));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the run has been performed.
        /// </summary>
        [Impact(Impact.Descriptive)]
        public bool Performed {
            get { return performed; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Performed));
                performed = value;
                DataEventPublisher.AfterChange(this, nameof(Performed));
                // Only a task that is part of the list has the delegate; the pulse then releases
                // WaitUntilPerformed on this task.
                if (performed && performedDelegate != null)
                {
                    performedDelegate(this);
                    lock (this)
                    {
                        Monitor.Pulse(this);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the delegate for when the manual task has been performed.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public SingleArgumentDelegate<ManualTask> PerformedDelegate {
            set { performedDelegate = value; }
        }

        /// <summary>
        /// Statisfies that the <paramref name="x"/> is equal to <see cref="X"/>.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <returns>true if equal, false if not.</returns>
        public bool XEqual(double[] x)
        {
            // Values are compared in their serialized form rather than as raw doubles, matching
            // the hash that is used to store the task.
            if (X.Length != x.Length)
            {
                return false;
            }

            for (var i = 0; i < x.Length; i++)
            {
                if (HashCodeSupport.SerializedX(X[i]) != HashCodeSupport.SerializedX(x[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Waits until the task has performed.
        /// </summary>
        public void WaitUntilPerformed()
        {
            // The wait loops on the performed flag, so a task marked done before the wait begins
            // does not leave the thread blocked.
            lock (this)
            {
                try
                {
#pragma warning disable DS2330
                    while (!performed)
                    {
                        Monitor.Wait(this);
                    }
#pragma warning restore DS2330
                }
                catch
                {
                    // Thread.Abort throws PlatformNotSupportedException on .NET 6, so the failed
                    // wait ends with that exception.
                    Thread.CurrentThread.Abort();
                }
            }
        }
    }
}
