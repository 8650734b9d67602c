/*
 * Calls the trace-point functions in-process against the SqlServerHost types, brought in through
 * the sqlhost extern alias, and inspects the sessions and commands they record. The constructor
 * clears the recorded sessions, sets a calling session with spid 53, database 7 and transaction
 * count 2, and sets a connection string padded with trailing spaces. Logged then expects exactly
 * one new session, opened on the string without that padding, with exactly one executed command.
 * Each test checks the EXECUTE text built from the guid and the values bound to its fifteen
 * parameters.
 */
extern alias sqlhost;
using System;
using System.Linq;
using Xunit;
using sqlhost::SqlServerHost;
using SqlCommand = sqlhost::System.Data.SqlClient.SqlCommand;
using SqlXml = sqlhost::System.Data.SqlTypes.SqlXml;
using TracePoints = sqlhost::RunIndependentlyFunctions;

namespace Zalbemex.SqlProfiler.Tests
{
    /// <summary>
    /// The trace-point functions of RunIndependentlyFunctions, run on the stand-in SQL Server of
    /// stubs/SqlServerHost.
    /// </summary>
    public class TracePointTests
    {
        /// <summary>
        /// Fifteen parameter names follow the procedure name in every EXECUTE, and the bound
        /// parameters come in the same order.
        /// </summary>
        const string Parameters = " @xpid, @procname, @offset, @line, @tranCount,@r1, @v1, @r2, @v2, @r3, @v3, @r4, @v4, @r5, @v5";

        public TracePointTests()
        {
            Server.Sessions.Clear();
            Server.CallingSession = new Session { Spid = 53, DatabaseId = 7, TranCount = 2 };
            TracePoints.CONN_STRING = "Data Source=logger;Initial Catalog=Log      ";
        }

        static SqlCommand Logged()
        {
            Session session = Assert.Single(Server.Sessions);
            Assert.Equal("Data Source=logger;Initial Catalog=Log", session.ConnectionString);
            return Assert.Single(session.Executed);
        }

        [Fact]
        public void TracePointClrExecutesTheLoggingProcedureInANewSessionWithTheCallersSessionValues()
        {
            Assert.Equal(0, TracePoints._ZalbeMex_PFD_TracePointCLR("A1", "dbo.Orders", 120, 7,
                "@id", 42, "@name", "Smith", null, DBNull.Value, "@when", null, null, 2.5));
            SqlCommand command = Logged();
            Assert.Equal("EXECUTE [ZalbeMex_PFDA1].[_ZalbeMex_PFD_ProfiledTrackOuterA1]" + Parameters, command.CommandText);
            Assert.Equal(new[] { "@xpid", "@procname", "@offset", "@line", "@tranCount", "@r1", "@v1", "@r2", "@v2", "@r3", "@v3", "@r4", "@v4", "@r5", "@v5" },
                command.Parameters.Select(p => p.ParameterName));
            // The spid is bound as a short and the caller's transaction count, 2, follows the line
            // number; a null name becomes DBNull.Value, while values pass through as given, null
            // included.
            Assert.Equal(new object[] { (short)53, "dbo.Orders", 120, 7, 2, "@id", 42, "@name", "Smith", DBNull.Value, DBNull.Value, "@when", null, DBNull.Value, 2.5 },
                command.Parameters.Select(p => p.Value).ToArray());
        }

        [Fact]
        public void TracePointClrXmlExecutesTheXmlLoggingProcedureWithTheXmlValuesAsGiven()
        {
            SqlXml order = new SqlXml("<order id=\"42\"/>");
            // The transaction count is read from the calling session at call time, so the 0 set
            // here is the one bound.
            Server.CallingSession.TranCount = 0;
            Assert.Equal(0, TracePoints._ZalbeMex_PFD_TracePointCLRXml("A1", "dbo.Orders", 188, 9,
                "@order", order, null, null, "@empty", null, null, null, null, null));
            SqlCommand command = Logged();
            Assert.Equal("EXECUTE [ZalbeMex_PFDA1].[_ZalbeMex_PFD_ProfiledTrackOuterXmlA1]" + Parameters, command.CommandText);
            // The same rule holds for XML values: the SqlXml instance is bound as given, each null
            // name becomes DBNull.Value, and each null value stays null.
            Assert.Equal(new object[] { (short)53, "dbo.Orders", 188, 9, 0, "@order", order, DBNull.Value, null, "@empty", null, DBNull.Value, null, DBNull.Value, null },
                command.Parameters.Select(p => p.Value).ToArray());
        }

        [Fact]
        public void ABracketInTheGuidIsDoubledInBothNamesAndANullGuidAddsNothing()
        {
            // Each call opens its own session. A ] in the guid is doubled in both bracketed names,
            // so the whole argument stays inside them, and a null guid leaves only the fixed
            // prefixes.
            TracePoints._ZalbeMex_PFD_TracePointCLR("x];DROP TABLE t--", "p", 0, 0, null, 1, null, 2, null, 3, null, 4, null, 5);
            TracePoints._ZalbeMex_PFD_TracePointCLRXml("x]", "p", 0, 0, null, null, null, null, null, null, null, null, null, null);
            TracePoints._ZalbeMex_PFD_TracePointCLR(null, "p", 0, 0, null, 1, null, 2, null, 3, null, 4, null, 5);
            Assert.Equal(new[]
                {
                    "EXECUTE [ZalbeMex_PFDx]];DROP TABLE t--].[_ZalbeMex_PFD_ProfiledTrackOuterx]];DROP TABLE t--]" + Parameters,
                    "EXECUTE [ZalbeMex_PFDx]]].[_ZalbeMex_PFD_ProfiledTrackOuterXmlx]]]" + Parameters,
                    "EXECUTE [ZalbeMex_PFD].[_ZalbeMex_PFD_ProfiledTrackOuter]" + Parameters,
                },
                Server.Sessions.Select(s => Assert.Single(s.Executed).CommandText));
        }
    }
}
