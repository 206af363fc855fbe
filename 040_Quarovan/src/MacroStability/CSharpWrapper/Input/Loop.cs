using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// <see cref="Loop"/> that defines a polygon from existing <see cref="Curve"/> in the <see cref="Geometry"/> specified as input:
    /// </summary>
    public class Loop
    {
        /// <summary>
        /// Collection of <see cref="Curve"/> that identify the <see cref="Loop"/> in the light of the <see cref="Geometry"/> input.
        /// </summary>
        public ICollection<Curve> Curves { get; set; } = new List<Curve>();
    }
}
