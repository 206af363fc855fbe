namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The job of a dike: one location job per location.
    /// </summary>
    public class DikeJob : CompositeJob
    {
        public DikeJob()
        {
        }

        public DikeJob(Dike dike) : base(dike)
        {
        }
    }
}
