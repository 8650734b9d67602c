namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// How to add traces to procedure
	/// </summary>
	public enum TraceMode
	{
		/// <summary>
		/// None is zero, so it is the value of an unset field.
		/// </summary>
		None					  = 0,
		TracePoints				  = 1,
		TracePointsWithVariables  = 2,
		Enveloped				  = 3,
		TempTables				  = 4,
		AffectedData			  = 5

	}

}
