using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Water
{
    /// <summary>
    /// Type representing a Mesh input for MacroStabilityInwave
    /// </summary>
    public class WaterMesh
    {
        /// <summary>
        /// The phreatic line (top).
        /// </summary>
        public WaternetLine PhreaticLine { get; set; }

        /// <summary>
        /// The <see cref="MeshPoints"/> to be used in MStab
        /// </summary>
        public ICollection<MeshPoint> MeshPoints { get; set; } = new List<MeshPoint>();

        /// <summary>
        /// The <see cref="MeshElements"/> to be used in MStab
        /// </summary>
        public ICollection<MeshElement> MeshElements { get; set; } = new List<MeshElement>();

        /// <summary>
        /// The name of the Mesh, this can be used to indicate the origin for instance
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the unit weight of water.
        /// </summary>
        /// <defaultValue>Default is 9.81 kN/m3</defaultValue>
        public double UnitWeightWater { get; set; } = 9.81;
    }
}
