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

		/// <summary>
		/// Nodes of the same FileName are equal, so that RegistryStorageManager.Add moves a file
		/// opened again to the top instead of listing it twice.
		/// </summary>
		public override bool Equals(object obj)
		{
			RecentFilesNode node = obj as RecentFilesNode;
			return node != null && node.FileName == FileName;
		}

		public override int GetHashCode()
		{
			return FileName != null ? FileName.GetHashCode() : 0;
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
