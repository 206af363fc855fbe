namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The job of a water board: one dike job per dike.
    /// </summary>
    public partial class WaterBoardJob : CompositeJob
    {
        public WaterBoardJob()
        {
        }

        public WaterBoardJob(WaterBoard waterBoard) : base(waterBoard)
        {
        }
    }
}
