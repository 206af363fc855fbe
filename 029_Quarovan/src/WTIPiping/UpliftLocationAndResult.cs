namespace Quarovan.WTIPiping
{
    /// <summary>
    /// A surface line point evaluated by the <see cref="ExitPointDeterminator"/>, with the uplift
    /// results found there.
    /// </summary>
    public class UpliftLocationAndResult : PipingPoint
    {
        /// <summary>
        /// Copies the location (and type) of the evaluated point.
        /// </summary>
        public UpliftLocationAndResult(PipingPoint point)
            : base(point, point.Type)
        {
        }

        /// <summary>
        /// Factor of safety against uplift at this point.
        /// </summary>
        public double UpliftFactor { get; set; }

        /// <summary>
        /// Limit state value for uplift; negative means uplift.
        /// </summary>
        public double Zu { get; set; }

        /// <summary>
        /// Critical head in the aquifer at this point [m + NAP].
        /// </summary>
        public double Phicu { get; set; }

        /// <summary>
        /// Head in the aquifer at this point [m + NAP].
        /// </summary>
        public double Phi { get; set; }

        /// <summary>
        /// Name of the aquifer layer the result belongs to.
        /// </summary>
        public string LayerWhereUpliftOccuresId { get; set; }
    }
}
