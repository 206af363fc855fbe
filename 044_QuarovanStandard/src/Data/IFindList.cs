/*
 * Declares predicate-based searches over items of T, with the same signatures as the search
 * methods of List<T>.
 */
using System;
using System.Collections.Generic;
namespace Quarovan.Standard.Data;

public interface IFindList<T>
{
    T Find(Predicate<T> match);
    List<T> FindAll(Predicate<T> match);
    int FindIndex(Predicate<T> match);
    T FindLast(Predicate<T> match);
    int FindLastIndex(Predicate<T> match);
}
