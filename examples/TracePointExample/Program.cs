using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using SqlServerHost;

// Does SQL Server's part for the trace-point functions of RunIndependentlyFunctions, on the stand-in
// host, and prints what reached the logging session.
static class Program
{
    static void Main()
    {
        // The session of the profiled procedure, as SQL Server sets it.
        Server.CallingSession = new Session { Spid = 57, DatabaseId = 5, TranCount = 1 };
        // The deploying program writes the logging connection into the padded literal.
        RunIndependentlyFunctions.CONN_STRING = "Data Source=(local);Initial Catalog=ProfilerLog;Integrated Security=SSPI"
            .PadRight(RunIndependentlyFunctions.CONN_STRING.Length);

        // SELECT dbo._ZalbeMex_PFD_TracePointCLR('6F9619FF]01', 'dbo.usp_Orders', 120, 7, '@id', 42, '@name', N'Smith', NULL, NULL, ...)
        RunIndependentlyFunctions._ZalbeMex_PFD_TracePointCLR("6F9619FF]01", "dbo.usp_Orders", 120, 7,
            "@id", 42, "@name", "Smith", null, DBNull.Value, null, DBNull.Value, null, DBNull.Value);
        RunIndependentlyFunctions._ZalbeMex_PFD_TracePointCLRXml("6F9619FF]01", "dbo.usp_Orders", 188, 9,
            "@order", new SqlXml("<order id=\"42\"/>"), null, null, null, null, null, null, null, null);

        foreach (Session session in Server.Sessions)
        {
            Console.WriteLine("Session: " + session.ConnectionString);
            foreach (SqlCommand command in session.Executed)
            {
                Console.WriteLine(command.CommandText);
                foreach (SqlParameter parameter in command.Parameters)
                {
                    Console.WriteLine("    " + parameter.ParameterName + " = " + Show(parameter.Value));
                }
            }
        }
    }

    static string Show(object value)
    {
        if (value == null) return "(null)";
        if (value == DBNull.Value) return "NULL";
        SqlXml xml = value as SqlXml;
        return xml != null ? xml.Value : value + " (" + value.GetType().Name + ")";
    }
}
