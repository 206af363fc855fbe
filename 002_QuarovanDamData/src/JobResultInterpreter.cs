using System.Drawing;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The colour a job result is shown with on the map and in the tables.
    /// </summary>
    public static class JobResultInterpreter
    {
        public static Color GetJobResultColor(JobResult result)
        {
            switch (result)
            {
                case JobResult.Failed:
                    return Color.Black;
                case JobResult.Good:
                    return Color.Green;
                case JobResult.Bad:
                    return Color.Red;
                case JobResult.Mixed:
                    return Color.Orange;
                default:
                    return Color.Gray;
            }
        }
    }
}
