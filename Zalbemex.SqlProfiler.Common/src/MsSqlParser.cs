/*
 * Adds nothing to the base parser, so SQL Server text is parsed with the default markers and
 * keyword list.
 */
namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// Summary description for MsSqlParser.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class MsSqlParser : SqlParserBase
	{
		public MsSqlParser(string objectName, string text) : base(objectName, text)
		{
		}
	}
}
