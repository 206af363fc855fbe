namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A PL-line of the given type to be made from gauge readings.
    /// </summary>
    public class GaugePLLine
    {
        public GaugePLLine(PLLineType plLineType)
        {
            PLLineType = plLineType;
        }

        public PLLineType PLLineType { get; }
    }
}
