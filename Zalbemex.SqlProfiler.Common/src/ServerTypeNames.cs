/*
 * Keeps names of database server types as static read-only strings, one field per server type.
 */
namespace Zalbemex.SqlProfiler.Common
{
	public class ServerTypeNames
	{
		public static readonly string SqlServer		= "SQL Server";
		public static readonly string Sybase		= "Sybase";
		public static readonly string Oracle		= "Oracle";
		public static readonly string DB2			= "DB2";
		public static readonly string Interbase		= "Interbase";

	}
}
