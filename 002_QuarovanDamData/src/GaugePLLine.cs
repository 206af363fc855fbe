using System.Collections.Generic;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A PL-line of the given type to be made from gauge readings: its points name the gauges
    /// that give their X and Z.
    /// </summary>
    public class GaugePLLine
    {
        public GaugePLLine(PLLineType plLineType)
        {
            PLLineType = plLineType;
        }

        public PLLineType PLLineType { get; }

        public List<GaugePLLinePoint> Points { get; } = new List<GaugePLLinePoint>();
    }
}
