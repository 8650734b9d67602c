// Stand-in for the framework's Microsoft.SqlServer.Server attributes that
// RunIndependentlyFunctions.cs puts on its functions; SQL Server reads them when it registers them.
namespace Microsoft.SqlServer.Server
{
    public enum DataAccessKind
    {
        None = 0,
        Read = 1,
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class SqlFunctionAttribute : System.Attribute
    {
        public bool IsDeterministic { get; set; }

        public DataAccessKind DataAccess { get; set; }
    }
}
