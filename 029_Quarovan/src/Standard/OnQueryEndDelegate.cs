using System.Data.Common;

namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate invoked at the end of a query.
    /// </summary>
    internal delegate void OnQueryEndDelegate(DbDataReader aReader);
}
