/*
 * Gives T-SQL code two scalar functions that record a trace point by running a logging procedure
 * on a second connection. Each function first calls GetSpid_DbID, which reads the calling
 * session's id, database id and transaction count through the context connection. It then opens a
 * connection from the trimmed CONN_STRING and executes a procedure whose schema and name are built
 * from userGUID via QuoteIdentifierPart. The object variant passes values as given, and the SqlXml
 * variant calls the Xml-suffixed procedure. Both send null labels as DBNull and return 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

public class RunIndependentlyFunctions
{
    /// <summary>
    /// Read only through GetConnectionString, which trims the trailing space padding before the
    /// string reaches SqlConnection. As a public static field, any code in the assembly can change
    /// it between calls.
    /// </summary>
    public static string CONN_STRING = 
        "TEMPLATE_CONN_STRING                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                  ";
    /// <summary>
    /// Returns 0 on every completed call; the trace is recorded as a side effect of the procedure
    /// call, and any SQL error escapes as an exception to the calling query.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true, DataAccess = DataAccessKind.Read)]
    [CLSCompliant(false)]
    public static int _ZalbeMex_PFD_TracePointCLR
        (string userGUID, string procname, int offset, int line, string r1, object v1, string r2, object v2, string r3,
         object v3, string r4, object v4, string r5, object v5)
    {
        short spid;
        short dbId;
        int tranCount;
        // Must run before the second connection opens, because that connection is its own session
        // and @@spid or @@trancount read there would describe it rather than the caller.
        GetSpid_DbID(out spid, out dbId, out tranCount);
        using (SqlConnection conn = new SqlConnection(GetConnectionString(dbId)))
        {
            conn.Open();
            using (SqlCommand cmd = conn.CreateCommand())
            {
                // userGUID is appended to both the schema and the procedure name.
                // QuoteIdentifierPart doubles any ']' so the value cannot end the bracketed
                // identifier early: 'a]b' gives [ZalbeMex_PFDa]]b], which SQL Server reads as
                // ZalbeMex_PFDa]b.
                cmd.CommandText =
                    "EXECUTE [ZalbeMex_PFD" + QuoteIdentifierPart(userGUID) + "].[_ZalbeMex_PFD_ProfiledTrackOuter" + QuoteIdentifierPart(userGUID) +
                    "] @xpid, @procname, @offset, @line, @tranCount,@r1, @v1, @r2, @v2, @r3, @v3, @r4, @v4, @r5, @v5";

                // The caller's session id is sent as @xpid, so the logged row names the session
                // that hit the trace point, not the logging connection.
                cmd.Parameters.AddWithValue("@xpid", spid);
                cmd.Parameters.AddWithValue("@procname", procname);
                cmd.Parameters.AddWithValue("@offset", offset);
                cmd.Parameters.AddWithValue("@line", line);
                cmd.Parameters.AddWithValue("@tranCount", tranCount);

                // A null label is sent as DBNull so the procedure receives SQL NULL; the same
                // pattern repeats for r2 to r5.
                if (r1 == null)
                {
                    cmd.Parameters.AddWithValue("@r1", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@r1", r1);
                }
                // The value goes through AddWithValue unchanged, so the parameter's SQL type is
                // inferred from the object's runtime type.
                cmd.Parameters.AddWithValue("@v1", v1);
                if (r2 == null)
                {
                    cmd.Parameters.AddWithValue("@r2", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@r2", r2);
                }
                cmd.Parameters.AddWithValue("@v2", v2);
                if (r3 == null)
                {
                    cmd.Parameters.AddWithValue("@r3", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@r3", r3);
                }
                cmd.Parameters.AddWithValue("@v3", v3);
                if (r4 == null)
                {
                    cmd.Parameters.AddWithValue("@r4", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@r4", r4);
                }
                cmd.Parameters.AddWithValue("@v4", v4);
                if (r5 == null)
                {
                    cmd.Parameters.AddWithValue("@r5", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@r5", r5);
                }
                cmd.Parameters.AddWithValue("@v5", v5);
                // Executed for its effect only; the row count returned by ExecuteNonQuery is
                // discarded.
                cmd.ExecuteNonQuery();
            }
            conn.Close();
        }
        return 0;
    }

    /// <summary>
    /// Same as _ZalbeMex_PFD_TracePointCLR, except the values are SqlXml and go to the Xml variant
    /// of the logging procedure.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true, DataAccess = DataAccessKind.Read)]
        [CLSCompliant(false)]
    public static int _ZalbeMex_PFD_TracePointCLRXml
        (string userGUID, string procname, int offset, int line, string r1, SqlXml v1, string r2, SqlXml v2, string r3,
         SqlXml v3, string r4, SqlXml v4, string r5, SqlXml v5)
    {
        short spid;
        short dbId;
        int tranCount;
        // Captured before the second connection opens, for the same reason as in the object
        // variant.
        GetSpid_DbID(out spid, out dbId, out tranCount);
        using (SqlConnection conn = new SqlConnection(GetConnectionString(dbId)))
        {
            conn.Open();
            using (SqlCommand cmd = conn.CreateCommand())
            {
                // Same name building as the object variant but with the Xml suffix on the
                // procedure name, so both procedures are looked up in the same per-userGUID
                // schema.
                cmd.CommandText =
                    "EXECUTE [ZalbeMex_PFD" + QuoteIdentifierPart(userGUID) + "].[_ZalbeMex_PFD_ProfiledTrackOuterXml" + QuoteIdentifierPart(userGUID) +
                    "] @xpid, @procname, @offset, @line, @tranCount,@r1, @v1, @r2, @v2, @r3, @v3, @r4, @v4, @r5, @v5";

                cmd.Parameters.AddWithValue("@xpid", spid);
                cmd.Parameters.AddWithValue("@procname", procname);
                cmd.Parameters.AddWithValue("@offset", offset);
                cmd.Parameters.AddWithValue("@line", line);
                cmd.Parameters.AddWithValue("@tranCount", tranCount);

                if (r1 == null)
                {
                    cmd.Parameters.AddWithValue("@r1", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@r1", r1);
                }
                // Passing the SqlXml itself lets AddWithValue type the parameter as xml rather
                // than inferring it from a plain CLR object.
                cmd.Parameters.AddWithValue("@v1", v1);
                if (r2 == null)
                {
                    cmd.Parameters.AddWithValue("@r2", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@r2", r2);
                }
                cmd.Parameters.AddWithValue("@v2", v2);
                if (r3 == null)
                {
                    cmd.Parameters.AddWithValue("@r3", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@r3", r3);
                }
                cmd.Parameters.AddWithValue("@v3", v3);
                if (r4 == null)
                {
                    cmd.Parameters.AddWithValue("@r4", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@r4", r4);
                }
                cmd.Parameters.AddWithValue("@v4", v4);
                if (r5 == null)
                {
                    cmd.Parameters.AddWithValue("@r5", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@r5", r5);
                }
                cmd.Parameters.AddWithValue("@v5", v5);
                cmd.ExecuteNonQuery();
            }
            conn.Close();
        }
        return 0;
    }

    /// <summary>
    /// Reads all three caller values in one query over the context connection, which runs inside
    /// the calling session.
    /// </summary>
    private static void GetSpid_DbID(out short spid, out short dbId, out int tranCount)
    {
        // Out parameters must be assigned on every path, so they start at 0; if the reader returns
        // no row, all three stay 0.
        spid = 0;
        dbId = 0;
        tranCount = 0;
        using (SqlConnection conn = new SqlConnection("context connection=true"))
        {
            conn.Open();
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT @@spid,db_id(),@@trancount";

            using (SqlDataReader rdr = cmd.ExecuteReader())
            {
                if (rdr.Read())
                {
                    spid = rdr.GetInt16(0);
                    // @@spid is smallint, so GetInt16 matches its type; db_id() and @@trancount
                    // are int and need GetInt32.
                    dbId = (short)rdr.GetInt32(1);
                    tranCount = rdr.GetInt32(2);
                }
            }
            conn.Close();
        }
    }

    private static string GetConnectionString(short dbId)
    {
            // Trims the space padding of CONN_STRING; the result opens the second connection used
            // by both trace functions.
            return CONN_STRING.Trim();
    }

    private static string QuoteIdentifierPart(string value)
    {
        // A null value is treated as empty, so the names become "[ZalbeMex_PFD]" and
        // "_ZalbeMex_PFD_ProfiledTrackOuter" with nothing appended.
        return (value ?? string.Empty).Replace("]", "]]");
    }
}
