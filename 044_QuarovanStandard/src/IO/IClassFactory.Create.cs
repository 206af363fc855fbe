/*
 * Adds Create, which returns an object for a Type, to the partial IClassFactory.
 */
using System;
namespace Quarovan.Standard.IO;

public partial interface IClassFactory
{
    object Create(Type type);
}
