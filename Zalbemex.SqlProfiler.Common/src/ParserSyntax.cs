namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// Summary description for ParserSyntax.
	/// </summary>
	public enum ParserSyntax
	{
		MsSqlServer2000 = 0,
		MsSqlServer2005 = 1,
		Sybase = 2,
		Oracle = 3,
		/// <summary>
		/// No parser exists for Unknown, so ParserServices.Parse returns null for it.
		/// </summary>
		Unknown = 4
	}
}
