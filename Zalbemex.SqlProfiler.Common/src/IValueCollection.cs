using System.Collections;

namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// An interface for value collections
	/// </summary>
	public interface IValueCollection
	{
		/// <summary>
		/// Load assigns values through this indexer under the same names that Save enumerated.
		/// </summary>
		object this[string valName]{get;set;}	
	
		IDictionaryEnumerator GetEnumerator();

		object GetValue(string key);
	}
}
