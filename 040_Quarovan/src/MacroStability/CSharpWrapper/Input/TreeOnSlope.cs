namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that contains properties that are counted for tree load.
    /// </summary>
    public class TreeOnSlope
    {
        /// <summary>
        /// Gets or sets the name of the tree.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the x position of the tree.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the z position of the tree.
        /// </summary>
        public double Z { get; set; }

        /// <summary>
        /// Gets or sets the width of the root zone of the tree.
        /// </summary>
        public double WidthOfRootZone { get; set; }

        /// <summary>
        /// Gets or sets the wind force the tree has.
        /// </summary>
        public double WindForce { get; set; }

        /// <summary>
        /// Gets or sets the angle of the distribution of the wind force.
        /// </summary>
        public double AngleOfDistribution { get; set; }
    }
}
