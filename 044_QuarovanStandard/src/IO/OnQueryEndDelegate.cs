/*
 * Delegate that receives a DbDataReader and returns nothing.
 */
using System.Data.Common;

namespace Quarovan.Standard.IO;

public delegate void OnQueryEndDelegate(DbDataReader aReader);
