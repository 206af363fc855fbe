namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Computes the solicitations of model tasks of a project, in parallel as far as their model allows.
    /// </summary>
    public class TaskRunner
    {
        private readonly ProbabilisticProject project;

        public TaskRunner(ProbabilisticProject project)
        {
            this.project = project;
        }

        /// <summary>
        /// Computes the result of every task with the task's model; tasks without a project get this runner's project.
        /// </summary>
        public void ComputeSolicitations(ModelTask[] tasks)
        {
            if (tasks.Length == 0)
            {
                return;
            }

            foreach (var task in tasks)
            {
                if (task.Project == null)
                {
                    task.Project = project;
                }
            }

            EventedParallel.Run(tasks, ModelTask.ComputeSolicitation, tasks[0].Model);
        }
    }
}
