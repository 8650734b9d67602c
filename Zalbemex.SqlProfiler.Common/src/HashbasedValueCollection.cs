/*
 * Keeps named values in a Hashtable: reading an unknown name yields null, and writing adds the
 * entry or replaces the existing one.
 */
using System.Collections;
using System.Diagnostics;

namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// Summary description for HashbasedValueCollection.
	/// </summary>
	public class HashbasedValueCollection : IValueCollection
	{
		public object this[string name]
		{
			get 
			{
				if(_values.ContainsKey(name))
				{
					return _values[name];
				}
				return null;
			}
			set
			{
				if(!_values.ContainsKey(name))
				{
					_values.Add(name, value);
				}
				else
				{
					_values[name] = value;
				}
			}
		}
		public IDictionaryEnumerator GetEnumerator()
		{
			return _values.GetEnumerator();
		}

		/// <summary>
		/// Reads a public property of this object's runtime type by name through reflection, not an
		/// entry of the table; an unknown name fails the assert.
		/// </summary>
		public object GetValue(string name)
		{
			System.Reflection.PropertyInfo pi = GetType().GetProperty(name);
			Debug.Assert(pi != null);
			return pi.GetValue(this, new object[0]);
		}

		private Hashtable _values = new Hashtable();
	}
}
