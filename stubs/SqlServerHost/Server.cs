// Stand-in for SQL Server's sessions, the host's side of the stand-in System.Data.SqlClient: the
// context connection runs in the calling session, whose values the host sets; any other connection
// opens a new session that records each command it executes, for the host to read.
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SqlServerHost
{
    /// <summary>
    /// One session of the stand-in server.
    /// </summary>
    public class Session
    {
        public string ConnectionString;
        public short Spid;
        public int DatabaseId;
        public int TranCount;

        /// <summary>
        /// The commands executed in this session, in order, with their text and parameters.
        /// </summary>
        public readonly List<SqlCommand> Executed = new List<SqlCommand>();
    }

    public static class Server
    {
        /// <summary>
        /// The session of the procedure that calls the trace point; "context connection=true" runs in it.
        /// </summary>
        public static Session CallingSession = new Session();

        /// <summary>
        /// The sessions that other connection strings opened, in order.
        /// </summary>
        public static readonly List<Session> Sessions = new List<Session>();
    }
}
