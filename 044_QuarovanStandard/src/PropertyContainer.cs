/*
 * Declares a delegate type that receives a DbDataReader.
 */
namespace Quarovan.Standard
{
	public delegate void OnQueryEndDelegate(System.Data.Common.DbDataReader aReader);
}
