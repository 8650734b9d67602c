namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// Summary description for ProgressEventHandler.
	/// </summary>
	public delegate void ProgressEventHandler( object sender, ProgressEventArgs e ); 
}
