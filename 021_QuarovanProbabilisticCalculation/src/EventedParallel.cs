using System.Collections;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Run tasks in parallel and communicate between model and tasks
    /// </summary>
    public class EventedParallel
    {
        /// <summary>
        /// Run tasks in parallel and communicate between model and tasks
        /// </summary>
        /// <param name="action">Action to be called. In the action communication between task and model can be perfomed</param>
        /// <param name="tasks">Tasks to perform</param>
        public static void Run(IList tasks, TaskDelegate action, IModel model)
        {
            // Tasks stop data event publishing while they run (possibly on this thread); the
            // state of before the run is restored after it.
            bool publishStopped = DataEventPublisher.IsDataEventPublishStopped;
            try
            {
                RunTasks(tasks, action, model);
            }
            finally
            {
                DataEventPublisher.IsDataEventPublishStopped = publishStopped;
            }
        }

        private static void RunTasks(IList tasks, TaskDelegate action, IModel model)
        {
            // Models that can prepare runs get every task's x values ahead of time, so they can
            // set up all evaluations before any run starts.
            if (model is IPrepareRun && ((IPrepareRun) model).CanPrepareRun)
            {
                IPrepareRun prepareModel = (IPrepareRun) model;
                // prepare all runs
                foreach (var task in tasks)
                {
                    // Only tasks that expose x values and say they need preparation are passed on;
                    // other tasks are run without it.
                    if (task is IXValues && ((IXValues) task).ShouldPrepare())
                    {
                        prepareModel.PrepareRun(((IXValues) task).GetFullX());
                    }
                }

                // AfterPrepare is called once, after all PrepareRun calls and before the parallel
                // run, so preparation is complete when evaluations start.
                prepareModel.AfterPrepare();

                // hide max parallel threads in model
                Parallel.Run(tasks, action, model.GetMaxParallelThreads());
            }
            else
            {
                // hide max parallel threads in model
                Parallel.Run(tasks, action, model.GetMaxParallelThreads());
            }
        }
    }
}
