namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Defines the line load for adding additional load in a <see cref="ConstructionStage"/>.
    /// </summary>
    public class LineLoad
    {
        /// <summary>
        /// The name of the <see cref="LineLoad"/>.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// X coordinate of the <see cref="LineLoad"/>.
        /// </summary>
        public double XCentre { get; set; }

        /// <summary>
        /// Z coordinate of the <see cref="LineLoad"/>.
        /// </summary>
        public double YCentre { get; set; }

        /// <summary>
        /// Defines the angle of load distribution in relation to the horizontal axis.
        /// </summary>
        public double DistributionAngle { get; set; }

        /// <summary>
        /// Defines the angle of action in relation to the normal the horizontal axis.
        /// </summary>
        public double DirectionAngle { get; set; }

        /// <summary>
        /// The total load of the line.
        /// </summary>
        public double Force { get; set; }
    }
}
