/*
 * Wraps a Jet .mdb file reached through OleDb, opening a new connection for every operation and
 * closing it when that operation ends. Create copies a blank database embedded in the assembly to
 * a new path, and the constructor then requires that the file exists. The update and insert
 * methods build their SQL text once and return delegates. Each call checks the supplied name/value
 * pairs against the column list, binds them as positional parameters in column order, and runs
 * through the ExecuteNonQuery or ExecuteOleDbCommand wrappers, which both sit on ExecuteCommand.
 * Table and column names pass through EscapeIdentifier before they are wrapped in square brackets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Quarovan.Soilbase
{
    public class Database
    {
        /// <summary>
        /// Name is a file path that must already exist on disk, and it becomes the Data Source of
        /// the connection string as given.
        /// </summary>
        public Database(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("name");
            }
            if (!File.Exists(name))
            {
                throw new FileNotFoundException("File not found", name);
            }
            Name = name;
        }

        /// <summary>
        /// ExecuteCommand reads this on every call, and subclasses can override it to point at
        /// another provider or file.
        /// </summary>
        protected internal virtual string ConnectionString
        {
            get
            {
                return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", Name);
            }
        }

        public string Name { get; private set; }

        /// <summary>
        /// The embedded resource name is the namespace of Database plus ".blank.mdb", for example
        /// "Quarovan.Soilbase.blank.mdb", and the copy happens before the constructor checks that
        /// the file exists.
        /// </summary>
        public static Database Create(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException("fileName");
            }
            if (File.Exists(fileName))
            {
                throw new ArgumentException("File already exists");
            }

            var assembly = typeof(Database);
            Database.CreateFile(assembly.Assembly, assembly.Namespace + ".blank.mdb", fileName);

            return new Database(fileName);
        }

        /// <summary>
        /// The last column name is the key used in WHERE, and the others are SET. For example,
        /// ("Samples", "Depth", "pH", "Id") gives "UPDATE [Samples] SET [Depth] = ?, [pH] = ? WHERE
        /// [Id] = ?", so the Id value binds to the final placeholder.
        /// </summary>
        public Action<IEnumerable<KeyValuePair<string, object>>> GetUpdateCommand(string tableName,
            params string[] columnNames)
        {
            ThrowIfTableNameIsEmpty(tableName);

            if (columnNames.Length <= 1)
            {
                throw new ArgumentException(
                    "No attributes specified. There should be at least two attributes. One column and one id field and their values");
            }

            string commandText = CreateUpdateCommandText(tableName, columnNames);

            return attributes =>
                {
                    // OleDb binds these parameters by position, not by name, so the parameters are
                    // built in columnNames order. The check below tests only membership and
                    // count.
                    ThrowIfAtrributesDontMatch(columnNames, attributes);
                    ExecuteNonQuery(cmd =>
                        {
                            cmd.CommandText = commandText;
                            cmd.Parameters.AddRange(CreateParameterArray(
                                columnNames.Select(name => attributes.First(attr => attr.Key == name))));
                        });
                };
        }

        public Func<IEnumerable<KeyValuePair<string, object>>, T> GetInsertCommand<T>(string tableName,
            params string[] columnNames)
        {
            ThrowIfTableNameIsEmpty(tableName);

            if (columnNames.Length == 0)
            {
                throw new ArgumentException(
                    "No column names specified. There should be at least one table column name specified.");
            }

            string commandText = CreateInsertCommandText(tableName, columnNames);

            return attributes =>
                {
                    ThrowIfAtrributesDontMatch(columnNames, attributes);
                    object id = null;
                    // The insert and the identity query share one connection because @@identity
                    // reports the last identity created on that connection. ExecuteNonQuery would
                    // also run the command once more after this action.
                    ExecuteOleDbCommand(cmd =>
                        {
                            cmd.CommandText = commandText;
                            cmd.Parameters.AddRange(CreateParameterArray(
                                columnNames.Select(name => attributes.First(attr => attr.Key == name))));
                            cmd.ExecuteNonQuery();
                            // The same command object is reused, so the insert parameters stay
                            // attached, but this query has no placeholders for them.
                            cmd.CommandText = "SELECT @@identity";
                            OleDbDataReader reader = cmd.ExecuteReader();
                            while (reader != null && reader.Read())
                            {
                                id = reader[0];
                            }
                        });
                    // This unboxing cast succeeds only when T is the exact runtime type of the
                    // value, or its nullable form. If no row was read, id stays null, and the cast
                    // throws for a non-nullable value type T.
                    return (T)id;
                };
        }

        /// <summary>
        /// The count is left at 0 if the reader yields no row, and otherwise holds the value from
        /// the last row read.
        /// </summary>
        public int GetRecordCount(string tableName)
        {
            int count = 0;
            ExecuteOleDbCommand(cmd =>
                {
                    cmd.CommandText = string.Format("SELECT COUNT(*) FROM [{0}]", EscapeIdentifier(tableName));
                    cmd.ExecuteNonQuery();
                    OleDbDataReader reader = cmd.ExecuteReader();
                    while (reader != null && reader.Read())
                    {
                        count = (int)reader[0];
                    }
                });
            return count;
        }

        /// <summary>
        /// The using block closes the connection even when the action throws, so no connection
        /// outlives a single call.
        /// </summary>
        protected internal virtual void ExecuteCommand(Action<OleDbConnection> action)
        {
            // The builder fails first where OleDb is missing (Mono), before a connection exists
            // whose finalizer would throw on the finalizer thread.
            using (OleDbConnection connection = new OleDbConnection(new OleDbConnectionStringBuilder(ConnectionString).ConnectionString))
            {
                connection.Open();
                action(connection);
            }
        }

        /// <summary>
        /// The command is disposed inside the connection's scope, so it is released before the
        /// connection closes.
        /// </summary>
        protected internal virtual void ExecuteOleDbCommand(Action<OleDbCommand> action)
        {
            ExecuteCommand(conn =>
                {
                    using (OleDbCommand cmd = conn.CreateCommand())
                    {
                        action(cmd);
                    }
                });
        }

        /// <summary>
        /// The action only configures the command, and execution happens afterwards here, so
        /// actions must not execute it themselves.
        /// </summary>
        protected internal virtual void ExecuteNonQuery(Action<OleDbCommand> action)
        {
            ExecuteOleDbCommand(cmd =>
                {
                    action(cmd);
                    cmd.ExecuteNonQuery();
                });
        }

        /// <summary>
        /// All actions share one connection, and each gets its own command. No transaction is
        /// opened here, so if one statement fails, the earlier ones stay applied and the later ones
        /// do not run.
        /// </summary>
        protected internal virtual void ExecuteNonQueryBatch(IEnumerable<Action<OleDbCommand>> actions)
        {
            ExecuteCommand(conn =>
            {
                foreach (var action in actions)
                {
                    using (OleDbCommand cmd = conn.CreateCommand())
                    {
                        action(cmd);
                        cmd.ExecuteNonQuery();
                    }
                }
            });
        }

        /// <summary>
        /// The table is filled while the connection is open and returned after it closes, so the
        /// data it holds is disconnected.
        /// </summary>
        protected internal DataTable GetDataTable(string tableName)
        {
            Database.ThrowIfTableNameIsEmpty(tableName);

            DataTable table = new DataTable(tableName);

            ExecuteCommand(conn =>
                {
                    OleDbDataAdapter adapter = new OleDbDataAdapter(CreateSelectCommandText(tableName), conn);
                    adapter.Fill(table);
                });
            return table;
        }

        internal static void ThrowIfTableNameIsEmpty(string tableName)
        {
            if (string.IsNullOrWhiteSpace(tableName))
            {
                throw new ArgumentException("tableName");
            }
        }

        /// <summary>
        /// Every pair key must appear in columnNames, and the number of pairs must equal the number
        /// of column names. Because callers require at least one column, an empty sequence of pairs
        /// always fails the count test.
        /// </summary>
        internal static void ThrowIfAtrributesDontMatch(string[] columnNames, IEnumerable<KeyValuePair<string, object>> attributes)
        {
            int count = 0;
            foreach (KeyValuePair<string, object> attr in attributes)
            {
                if (!columnNames.Contains(attr.Key))
                {
                    throw new ArgumentException(
                        string.Format("Invalid attribute list. The attribute '{0}' is not specified in the set of column names", attr.Key));
                }
                count++;
            }
            if (count != columnNames.Length)
            {
                throw new ArgumentException("Invalid attribute list. The length of the attribute list is not the same as list length of the column names");
            }
        }

        internal static string CreateSelectCommandText(string tableName)
        {
            return "SELECT * FROM [" + EscapeIdentifier(tableName) + "]";
        }

        internal static string CreateUpdateCommandText(string tableName, string[] columnNames)
        {
            // Take(Length - 1) leaves the final name out of SET because that name is the WHERE
            // key.
            string sqlSetPart = Database.CreateSqlColumnsPart(
                columnNames.Select(attr => EscapeIdentifier(attr)).Take(columnNames.Length - 1),
                "[{0}] = ?");

            string sqlIdPart = EscapeIdentifier(columnNames.Last());

            return string.Format("UPDATE [{0}] SET {1} WHERE [{2}] = ?", EscapeIdentifier(tableName), sqlSetPart, sqlIdPart);
        }

        internal static string CreateInsertCommandText(string tableName, string[] columnNames)
        {
            string sqlFieldsPart = Database.CreateSqlColumnsPart(columnNames.Select(attr => EscapeIdentifier(attr)), "[{0}]");
            // Placeholders are positional. For example, ["Depth", "pH"] gives "VALUES
            // (?, ?)", and the values bind in parameter order.
            string sqlValuesPart = Database.CreateSqlColumnsPart(columnNames.Select(attr => attr), "?");
            return string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", EscapeIdentifier(tableName), sqlFieldsPart, sqlValuesPart);
        }

        /// <summary>
        /// With pattern "[{0}] = ?" and the names ["Depth", "pH"], the result is "[Depth] = ?, [pH]
        /// = ?".
        /// </summary>
        internal static string CreateSqlColumnsPart(IEnumerable<string> attributes, string pattern)
        {
            return string.Join(", ", attributes.Select(attr => string.Format(pattern, attr)).ToArray());
        }

        internal static OleDbParameter[] CreateParameterArray(IEnumerable<KeyValuePair<string, object>> attributes)
        {
            // The "@" names are for readability only, because binding follows array order.
            return attributes.Select(attr => new OleDbParameter("@" + attr.Key, attr.Value)).ToArray();
        }

        /// <summary>
        /// Doubling the closing bracket keeps a name inside its brackets, so "a]b" becomes "a]]b".
        /// A null name is returned as null.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }

        private static void CopyStream(Stream input, Stream output)
        {
            // The stream is copied in 8192-byte chunks until Read returns 0. The last chunk may be
            // shorter, which is why only bytesRead bytes are written.
            byte[] buffer = new byte[8192];
            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }

        /// <summary>
        /// GetManifestResourceStream returns null when no resource has that name. By the time
        /// CopyStream fails, File.Create has already created the output file.
        /// </summary>
        private static void CreateFile(Assembly assembly, string resourceName, string path)
        {
            using (Stream input = assembly.GetManifestResourceStream(resourceName))
            using (Stream output = File.Create(path))
            {
                Database.CopyStream(input, output);
            }
        }
    }
}
