/*
 * Holds short string codes for database object kinds as constants, including three separate UDF
 * codes, so callers compare type codes without literals.
 */
namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// Summary description for ObjectTypeIDs.
	/// </summary>
	public class ObjectTypeIDs
	{
		public const string StoredProcedure			= "P";
		public const string Trigger					= "TR";
		public const string UDF1					= "FN";		
		public const string UDF2					= "IF";
		public const string UDF3					= "TF";
		public const string ExtendedStoredProcedure	= "X";
		public const string CLRProcedure			= "PC";
	}
}
