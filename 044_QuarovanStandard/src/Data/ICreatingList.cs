/*
 * Extends the non-generic IList with Create, which returns a new object.
 */
using System.Collections;

namespace Quarovan.Standard.Data;

public interface ICreatingList : IList
{
    object Create();
}
