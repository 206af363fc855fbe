namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// The degrees of consolidation of a construction stage; the matrix itself is <see cref="DegreeofConsolidationMatrix"/>,
    /// whose name some callers spell with a lower case "of".
    /// </summary>
    public class DegreeOfConsolidationMatrix : DegreeofConsolidationMatrix
    {
    }
}
