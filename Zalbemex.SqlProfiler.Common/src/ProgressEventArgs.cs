/*
 * Carries a message and a progress value to ProgressEventHandler subscribers; both are set only by
 * the constructor and exposed read-only.
 */
using System;

namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// Summary description for ProgressEventArgs.
	/// </summary>
	public class ProgressEventArgs:System.EventArgs
	{
		private int _progress=0;
		private string _message="";

		public ProgressEventArgs(string message, int progress)
		{
			_progress = progress;
			_message  = message;
		}

		public string Message
		{
			get{return _message;}
		}

		public int Progress
		{
			get{return _progress;}
		}
	}
}
