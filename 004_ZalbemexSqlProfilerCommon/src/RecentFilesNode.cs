namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// Recent file node.
	/// </summary>
	public class RecentFilesNode:HashbasedValueCollection
	{
		/// <summary>
		/// This text is shown in the menu, and an item without a FileName value shows "-".
		/// </summary>
		public override string ToString()
		{
			object val = this["FileName"];
			return val != null ? val.ToString() : "-";
		}

		public string FileName
		{
			get
			{
				return (string)this["FileName"];
			}
			set
			{
				this["FileName"] = value;
			}
		}
	}
}
