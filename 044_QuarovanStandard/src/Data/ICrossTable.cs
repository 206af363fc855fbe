using System.Collections;

namespace Quarovan.Standard.Data;

public interface ICrossTable
{
    /// <summary>
    /// If multi dimensional, wherein each key is a list.
    /// </summary>
    /// <param name="keys"></param>
    /// <returns></returns>
    object this[params object[] keys] { get; set; }

    /// <summary>
    /// Dimensions are numbered in the same order as the indexer keys.
    /// </summary>
    IList GetKeys(int dimension);

    IList GetElements();
}
