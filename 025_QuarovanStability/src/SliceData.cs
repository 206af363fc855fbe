namespace Quarovan.Stability
{
    /// <summary>
    /// The requested number of slices for circular models, for Spencer and for the other (lift)
    /// models.
    /// </summary>
    public class SliceData
    {
        public int StriveCircle { get; set; } = 30;

        public int StriveSpencer { get; set; } = 30;

        public int StriveLift { get; set; } = 30;
    }
}
