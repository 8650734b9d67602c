// Stand-in for the framework's System.Data.SqlClient, with only the members that
// RunIndependentlyFunctions.cs calls (and that its host reads), running on the sessions of Server.cs.
using System.Collections;
using System.Collections.Generic;
using SqlServerHost;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : IDisposable
    {
        private const string ContextConnection = "context connection=true";
        private readonly string connectionString;
        internal Session Session;

        public SqlConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void Open()
        {
            if (string.Equals(connectionString, ContextConnection, StringComparison.OrdinalIgnoreCase))
            {
                Session = Server.CallingSession;
            }
            else
            {
                Session = new Session { ConnectionString = connectionString };
                Server.Sessions.Add(Session);
            }
        }

        public SqlCommand CreateCommand()
        {
            return new SqlCommand(this);
        }

        public void Close()
        {
            Session = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public sealed class SqlCommand : IDisposable
    {
        private const string SessionQuery = "SELECT @@spid,db_id(),@@trancount";
        private readonly SqlConnection connection;
        private readonly SqlParameterCollection parameters = new SqlParameterCollection();

        internal SqlCommand(SqlConnection connection)
        {
            this.connection = connection;
        }

        public string CommandText { get; set; }

        public SqlParameterCollection Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// Knows the calling session's query, and answers it with one row typed as SQL Server types
        /// it: smallint, int, int.
        /// </summary>
        public SqlDataReader ExecuteReader()
        {
            Session session = OpenSession();
            if (session != Server.CallingSession || CommandText != SessionQuery)
            {
                throw Unknown();
            }
            return new SqlDataReader(new object[] { session.Spid, session.DatabaseId, session.TranCount });
        }

        /// <summary>
        /// Knows EXECUTE statements in a session of its own, and records them there.
        /// </summary>
        public int ExecuteNonQuery()
        {
            Session session = OpenSession();
            if (session == Server.CallingSession || !CommandText.StartsWith("EXECUTE ", StringComparison.Ordinal))
            {
                throw Unknown();
            }
            session.Executed.Add(this);
            // Always -1 here, whereas the real SqlCommand returns the number of rows the
            // statements affected, and -1 only when none are counted.
            return -1;
        }

        private Session OpenSession()
        {
            if (connection.Session == null)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
            return connection.Session;
        }

        private Exception Unknown()
        {
            return new InvalidOperationException("The stand-in server does not know this command here: " + CommandText);
        }

        public void Dispose()
        {
        }
    }

    public sealed class SqlParameter
    {
        internal SqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; private set; }

        /// <summary>
        /// Read-only here, unlike SqlParameter, whose Value can be set after construction.
        /// </summary>
        public object Value { get; private set; }
    }

    public sealed class SqlParameterCollection : IEnumerable<SqlParameter>
    {
        private readonly List<SqlParameter> items = new List<SqlParameter>();

        public SqlParameter AddWithValue(string parameterName, object value)
        {
            SqlParameter parameter = new SqlParameter(parameterName, value);
            items.Add(parameter);
            return parameter;
        }

        public SqlParameter this[string parameterName]
        {
            // A name that is not in the collection gives null in this stub, unlike
            // SqlParameterCollection, which throws IndexOutOfRangeException.
            get { return items.Find(p => p.ParameterName == parameterName); }
        }

        public IEnumerator<SqlParameter> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class SqlDataReader : IDisposable
    {
        private readonly object[] row;
        private int position = -1;

        internal SqlDataReader(object[] row)
        {
            this.row = row;
        }

        /// <summary>
        /// The answer has one row.
        /// </summary>
        public bool Read()
        {
            position++;
            return position == 0;
        }

        /// <summary>
        /// Reads only a smallint: unboxing any other type throws InvalidCastException, as SqlDataReader does.
        /// </summary>
        public short GetInt16(int i)
        {
            return (short)Column(i);
        }

        /// <summary>
        /// Reads only an int.
        /// </summary>
        public int GetInt32(int i)
        {
            return (int)Column(i);
        }

        private object Column(int i)
        {
            if (position != 0)
            {
                throw new InvalidOperationException("Invalid attempt to read when no data is present.");
            }
            return row[i];
        }

        public void Dispose()
        {
        }
    }
}
