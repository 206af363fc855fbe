using System.Data;

namespace Quarovan.Soilbase
{
    /// <summary>
    /// The tables of an old geometry database that MGeobaseDB reads: the 1D geometries and their layers.
    /// MGeobaseDB reads their columns by position, so the columns are taken from the file as they stand.
    /// </summary>
    public class SoilProfileDataSet : DataSet
    {
        public SoilProfileDataSet()
        {
            DataSetName = "SoilProfileDataSet";
            ODGEOMETRIES = Tables.Add("ODGEOMETRIES");
            ODGEOLAYERS = Tables.Add("ODGEOLAYERS");
        }

        public DataTable ODGEOMETRIES { get; }
        public DataTable ODGEOLAYERS { get; }
    }
}
