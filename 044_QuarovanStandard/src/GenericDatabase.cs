/*
 * Runs one query per call over a connection the subclass supplies, opening it for the query and
 * closing it afterwards even if the query or callback throws.
 */
using System.Data.Common;

namespace Quarovan.Standard
{
    public class GenericDatabase
    {
        protected GenericDatabase(DbConnection aConnection, string aConnectionString)
        {
            Connection = aConnection;
            Connection.ConnectionString = aConnectionString;
        }

        public void DoQuery(string aQuery, OnQueryEndDelegate aOnQueryEnd)
        {
            try
            {
                Connection.Open();
                ExecuteQuery(aOnQueryEnd, CreateCommand(aQuery));
            }
            finally
            {
                Connection.Close();
            }
        }

        protected DbConnection Connection { get; private set; }

        private static void ExecuteQuery(OnQueryEndDelegate aOnQueryEnd, DbCommand command)
        {
            // The reader is disposed when the callback returns, so the callback must read all it
            // needs before then; CloseConnection also closes the connection with the reader.
            using (DbDataReader reader = command.ExecuteReader( System.Data.CommandBehavior.CloseConnection))
            {
                aOnQueryEnd(reader);
            }
        }

        private DbCommand CreateCommand(string aQuery)
        {
            var command = Connection.CreateCommand();
            command.CommandText = aQuery;
            return command;
        }
    }
}
