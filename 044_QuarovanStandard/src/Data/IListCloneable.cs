/*
 * Declares Clone, which takes an IList and returns an object.
 */
using System.Collections;

namespace Quarovan.Standard.Data;

public interface IListCloneable
{
    object Clone(IList list);
}
