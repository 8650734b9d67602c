using System;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;

using Microsoft.Win32;

namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// Provides save and load operations for a list of structures stored in the registry. 
	/// </summary>
	public class RegistryStorageManager
	{
		public RegistryStorageManager()
		{
			_files = new ArrayList();
		}

		// Load values from registry
		public void Load(string regKey)
		{
			// The list is cleared first, so a missing key leaves it empty.
			_files.Clear();
			_regKey = regKey;

			RegistryKey top = Registry.CurrentUser.OpenSubKey(_regKey, false);
			if(top == null)
				return;			

			try
			{
				string[] keys = top.GetSubKeyNames();
				// Items are read in the order of their number (Item1, Item2 ... Item10), as Save wrote them.
				Array.Sort(keys, delegate(string a, string b) { return a.Length != b.Length ? a.Length - b.Length : string.Compare(a, b, StringComparison.OrdinalIgnoreCase); });
				foreach (string key in keys)     
				{
					// Open subkey
					RegistryKey itemKey = top.OpenSubKey(key);
					string[] valueNames = itemKey.GetValueNames();

					// Read data
					Hashtable ht = new Hashtable();

					foreach (string valueName in valueNames)
					{
						ht.Add(valueName, itemKey.GetValue(valueName, ""));
					}

					// Create collection item
					// RecentItemType must be set before Load to a type with a public parameterless
					// constructor that implements IValueCollection, or this call or the cast below
					// throws.
					object recentItemInstance = Activator.CreateInstance(_recentItemType);
					System.Diagnostics.Debug.Assert(recentItemInstance != null, "Can not create recent object instance via Activator.CreateInstance.");

					IValueCollection recentItemObj = (IValueCollection)recentItemInstance;
					// Set data
					IDictionaryEnumerator ide = ht.GetEnumerator();
					while(ide.MoveNext())
					{
						// Only values named after a public property of the item type are kept; the
						// rest are dropped.
						PropertyInfo pi = this._recentItemType.GetProperty( ide.Key.ToString() );
						if(pi != null)
						{
							Type propertyType = pi.PropertyType;
							object val = null;
							try
							{
								// Enums are parsed by name, case-sensitive. A value that fails to
								// convert is skipped, and the item is still added.
								if(propertyType.IsEnum	&& ide.Value != null)
								{
									val = Enum.Parse(propertyType, ide.Value.ToString(), false);
								}
								else
								{
									val = Convert.ChangeType(ide.Value, propertyType);
								}

								recentItemObj[ ide.Key.ToString() ] = val;
							}
							catch
							{}

						}
					}
					itemKey.Close();

					_files.Add(recentItemInstance);
				}
			}
			finally
			{
				top.Close();
			}
		}

		// Save values to registry
		public void Save(string regKey)
		{
			_regKey = regKey;
			RegistryKey top = Registry.CurrentUser.CreateSubKey(_regKey);
			

			try
			{
				// Remove old items
				string[] keys = top.GetSubKeyNames();
				// Everything under the key is removed first, so entries beyond the new list don't
				// remain.
				for(int i=0; i < keys.Length; ++i)
				{
					top.DeleteSubKey( keys[i] );
				}
			
				string[] valueNames = top.GetValueNames();
				for(int i=0; i < valueNames.Length; ++i)
				{
					top.DeleteValue( valueNames[i] );
				}

				// Add new items
				for(int i=0; i < _count && i < _files.Count; ++i)
				{
					// At most MruListCount items are written, named Item1, Item2 and so on, in
					// list order.
					RegistryKey itemKey = top.CreateSubKey("Item" + (i+1 ).ToString());
					IValueCollection itemObj = (IValueCollection) _files[i];
					
					IDictionaryEnumerator ide = itemObj.GetEnumerator();
					while(ide.MoveNext())
					{
						itemKey.SetValue(ide.Key.ToString(), ide.Value);
					}
					itemKey.Close();
				}
			}
			finally
			{
				top.Close();
			}
		}

		// Add new item to the list
		public void Add(object info)
		{
			IValueCollection ic = (IValueCollection) info;

			// An equal item, as the item type's Equals defines it, is removed so it moves to the
			// top instead of appearing twice.
			for(int index=0; index < _files.Count; ++index)
			{
				if( _files[index].Equals(ic) )
				{
					_files.RemoveAt(index);
					break;
				}
			}

			// The list is trimmed to one below the limit to leave room; with the default of 10,
			// nine stay.
			while(_files.Count >= _count)
			{
				_files.RemoveAt( _files.Count-1 );
			}

			// Add new item
			if(_files.Count >0)
			{
				_files.Insert(0, info);
			}
			else
			{
				_files.Add(info);
			}

			// Raise event
			if(this.RecentItemAdded != null)
			{
				this.RecentItemAdded.Invoke(this, EventArgs.Empty);
			}

			UpdateMenu();
		}

		// Update recent menu UI
		public void UpdateMenu()
		{
			if(_menu != null)
			{
				_menu.DropDownItems.Clear();
				for(int i=0; i < _files.Count; ++i)
				{
					string index = (i+1).ToString();
					// Items 1 to 9 get their digit as access key, and item 10 shows as "1&0" so
					// that 0 selects it. Later items get no access key.
					if( i<9)
					{
						index = "&" + index;
					}
					else if(i == 9)
					{
						index = index[0] + "&" + index[1];
					}

					ToolStripItem item = _menu.DropDownItems.Add(index + " " + _files[i].ToString(), null, this.MruItemClick);
					item.Tag = _files[i];
				}
				// The menu is disabled while the list is empty.
				_menu.Enabled = _menu.DropDownItems.Count > 0;
			}
		}
		

		// Properties
		// Recent item type - IValueCollection
		public Type RecentItemType
		{
			get{return _recentItemType;}
			set{_recentItemType = value;}
		}

		// Registry path
		public string RegKey
		{
			get{return _regKey;}
			set{_regKey = value;}
		}

		// Recent files count
		public int MruListCount
		{
			get{return _count;}
			set
			{
				_count = value;
				// Lowering the limit drops the oldest items at once.
				while(_files.Count > _count)
				{
					_files.RemoveAt( _files.Count-1 );
				}
				UpdateMenu();
			}
		}

		// Recent files menu
		public ToolStripMenuItem MenuItem
		{
			get{return _menu;}
			set
			{
				_menu = value;
				UpdateMenu();
			}
		}


		// Recent files
		public ArrayList Items
		{
			get{return _files;}
		}
		



		// Data
		// Recent items
		private ArrayList _files;

		// Registry path
		private string _regKey;

		// Max numbet of recent items
		private int _count = 10;

		// Recent files menu
		private ToolStripMenuItem _menu;

		// Type of recent item
		private Type _recentItemType;

		// Recent file - clicked
		public EventHandler MruItemClick;
		public EventHandler RecentItemAdded;




		
	}
}
