using System;
using System.Configuration;
using System.Collections.Specialized;
using Microsoft.Win32;

namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// A custom .Net settings provider, using a registry branch as storage.
	/// </summary>
	public class RegistrySettingsProvider : SettingsProvider
	{
		/// <summary>
		/// The trailing backslash is needed because SubKey() is appended directly.
		/// </summary>
		private const string key = @"Software\Zalbemex\SqlProfiler\1.0\Analyzer\";


		public RegistrySettingsProvider()
		{
		}

		//Should be overridden in derived classes. It is used by GetRegKey().  
		public virtual string SubKey() 
		{
			return "Settings";
		}

		//Application Name
		public override string ApplicationName
		{
			get
			{
				return "Analyzer"; 
			}

			// The name is fixed, and assignments are ignored.
			set      				  
			{    				  
				//  do nothing            
			}       		 
		}

		//Initialization
		public override void Initialize(string name, NameValueCollection col)
		{
			// ApplicationName replaces the name argument, so the provider always initializes as
			// Analyzer.
			base.Initialize(ApplicationName, col);
		}

		//Set value to Registry
		public override void SetPropertyValues(System.Configuration.SettingsContext context, SettingsPropertyValueCollection propvals)
		{ 
			foreach(SettingsPropertyValue value in propvals)   
			{							
				// In order to correctly handle the user-scoped strings, 
				// We should use SerializedValue property, if its available.
				try
				{
					// The serialized form is preferred, falling back to the raw value when it is
					// null. An error on one value is swallowed so the others are still written.
					object serializedValue = value.SerializedValue;
					if (serializedValue == null)
						serializedValue = value.PropertyValue;

					using(RegistryKey regKey = GetRegKey(value.Property, true))
					{
						regKey.SetValue(value.Name, serializedValue);
					}
				}
				catch
				{}			
			}

		}    

		//Get Values from registry
		public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection props)
		{   
			SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

			foreach(SettingsProperty prop in props)
			{ 
				SettingsPropertyValue value = new SettingsPropertyValue(prop);

				// A missing registry value yields a null serialized value.
				value.IsDirty = false;

				// In order to correctly handle the user-scoped strings, 
				// we should use SerializedValue property, it returns the serialized
				// representation of the local value (e.g. a string)
				using(RegistryKey regKey = GetRegKey(prop, false))
				{
					value.SerializedValue = regKey == null ? null : regKey.GetValue(prop.Name);
				}

				values.Add(value);

			}

			return values;

		}   

		//Get Registry; a key opened for reading is null when it is missing
		private RegistryKey GetRegKey(SettingsProperty prop, bool writable)
		{
			RegistryKey hive;			

			if(IsUserScoped(prop))
			{
				hive = Registry.CurrentUser;
			}			
			else
			{
				// Application-scoped settings use the machine hive, which a user who is no
				// administrator may read but not write, so reads open it without write access.
				hive = Registry.LocalMachine;
			}	      

			hive = writable ? hive.CreateSubKey(GetSubKeyPath()) : hive.OpenSubKey(GetSubKeyPath());

			return hive;
		}

		// IsUserScoped is a utility function to determine if
		// the given property has a UserScopedSettingAttribute attribute.
		private bool IsUserScoped(SettingsProperty prop)
		{
			foreach (System.Collections.DictionaryEntry a in prop.Attributes)
			{
				System.Attribute attr = (System.Attribute)a.Value;

				// Only an exact type match counts; a derived attribute type does not.
				if (attr.GetType() == typeof(UserScopedSettingAttribute))
				{					
					return true;
				}
			}
			return false;
		}

		//Returns "Software\Zalbemex\SqlProfiler\1.0\Analyzer\Settings"
		protected virtual string GetSubKeyPath()
		{
			return key + SubKey();			
		}

	}
}
