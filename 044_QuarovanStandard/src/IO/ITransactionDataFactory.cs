/*
 * Extends IDataFactory with the transaction calls Start, Commit and Abort.
 */
namespace Quarovan.Standard.IO;

public interface ITransactionDataFactory : IDataFactory
{
    void Start();
    void Commit();
    void Abort();
}
