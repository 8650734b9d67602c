namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// Oracle parser.
	/// </summary>
	public class OracleParser:SqlParserBase
	{
		///  <summary>
		///  Create new parser object.
		///  </summary>
		public OracleParser(  string objectName, string text):base(objectName, text)
		{

		}

		// Keywords
		internal override string[] Keywords
		{
			get
			{
				// An empty list means no word counts as a keyword for this dialect.
				return new string[0];
			}
		}
	}
}
