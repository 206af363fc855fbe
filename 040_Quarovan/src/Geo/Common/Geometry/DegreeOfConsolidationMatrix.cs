namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// The degrees of consolidation of a construction stage; the matrix itself is <see cref="DegreeofConsolidationMatrix"/>,
    /// which the kernel's own classes name with a capital "Of".
    /// </summary>
    public class DegreeOfConsolidationMatrix : DegreeofConsolidationMatrix
    {
    }
}
