namespace Quarovan.Standard.IO
{
	/// <summary>
    /// Definition of a transaction-based factory.
	/// </summary>
	interface ITransactionDataFactory : IDataFactory
	{
		/// <summary>
 		/// Start a trasaction.
 		/// </summary>
 		/// <remarks>Nested transactions are not allowed</remarks>
 		void Start();

 		/// <summary>
 		/// Commit a started transaction.
 		/// </summary>
 		void Commit();
 
 		/// <summary>
 		/// Abort a transaction.
 		/// </summary>
 		void Abort();
	}
}
