using System.Data;
using System.Data.Common;

namespace Quarovan.Standard.IO
{
    /// <summary> Generic database class, based on System.Data.Common implementations </summary>
    public class GenericDatabase
    {
        /// <summary> Creates an instance of type GenericDatabase; basic constructor, sets the connection and connection string </summary>
        /// <param name="aConnection">connection to be used</param>
        /// <param name="aConnectionString">connection string to be used</param>
        protected GenericDatabase(DbConnection aConnection, string aConnectionString)
        {
            Connection = aConnection;
            // Setting the connection string requires the connection to be closed.
            Connection.ConnectionString = aConnectionString;
        }

        /// <summary>Creates a DbCommand from a query string, executes the query and returns the result to the hanlder given</summary>
        /// <param name="aQuery"></param>
        /// <param name="aOnQueryEnd"></param>
        public void DoQuery(string aQuery, OnQueryEndDelegate aOnQueryEnd)
        {
            try
            {
                // The reader closes the connection as it is disposed, and the finally block closes
                // it again on every path, including failures before the reader exists.
                Connection.Open();
                ExecuteQuery(aOnQueryEnd, CreateCommand(aQuery));
            }
            finally 
            {
                Connection.Close();
            }
        }

        /// <summary>The connection to the database</summary>
        protected DbConnection Connection { get; }

        private static void ExecuteQuery(OnQueryEndDelegate aOnQueryEnd, DbCommand command)
        {
            // The reader is valid only inside the callback; it is disposed as soon as the callback
            // returns.
            using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
            {
                aOnQueryEnd(reader);
            }
        }

        private DbCommand CreateCommand(string aQuery)
        {
            DbCommand command = Connection.CreateCommand();
            command.CommandText = aQuery;
            return command;
        }
    }
}
