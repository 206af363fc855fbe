/*
 * Declares five Predicate-based lookups in the style of List<T>: first match, all matches, first
 * index, last match and last index.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Standard.Data
{
    /// <summary>
    /// Definition of a searchable list.
    /// </summary>
    internal interface IFindList<T>
    {
        T Find(Predicate<T> match);

        List<T> FindAll(Predicate<T> match);

        int FindIndex(Predicate<T> match);

        T FindLast(Predicate<T> match);

        int FindLastIndex(Predicate<T> match);
    }
}
