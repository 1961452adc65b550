using System;
using System.Configuration;

namespace Syritia.Fdt.Mediator.Configuration
{
	/// <summary>
	/// The DTMWebServiceSettingsCollection class is the configuration settings entry for all DTM WebService settings.
	/// </summary>
	[ConfigurationCollection(typeof(DTMWebServiceSettings))]
	public class DTMWebServiceSettingsCollection : ConfigurationElementCollection
	{
		/// <summary>
		/// Returns null when no element has that vendor key; callers must check before use.
		/// </summary>
		public DTMWebServiceSettings this[string name]
		{
			get
			{
				return (DTMWebServiceSettings) BaseGet(name);
			}
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			// VendorKey is the collection key, so two entries with the same VendorKey clash when
			// the section is loaded.
			return (element as DTMWebServiceSettings).VendorKey;
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new DTMWebServiceSettings();
		}
	}

	/// <summary>
	/// The <see cref="DTMWebServiceSettings"/> class is the configuration settings entry for a DTM WebService settings.
	/// </summary>
	public class DTMWebServiceSettings : ConfigurationElement
	{
		#region Fields

		private const string KWD_COMMA = ",";

		/// <summary>
		/// Optional; an element without a qualifier attribute reads back as "Default".
		/// </summary>
		private readonly ConfigurationProperty _qualifier = new ConfigurationProperty("qualifier",
			typeof(string), "Default", ConfigurationPropertyOptions.None);

		private readonly ConfigurationProperty _vendorKey = new ConfigurationProperty("VendorKey",
			typeof (string), "", ConfigurationPropertyOptions.IsRequired);

		private readonly ConfigurationProperty _implementationType = new ConfigurationProperty("implementationType",
			typeof(string), "", ConfigurationPropertyOptions.IsRequired);

		private ConfigurationPropertyCollection _properties = new ConfigurationPropertyCollection();
		#endregion

		#region Standard constructor

		/// <summary>
		/// The property list is per instance and must be filled here, because Properties returns it
		/// and the base class reads and validates attributes only through it.
		/// </summary>
		public DTMWebServiceSettings()
		{
			// Property init.
			_properties.Add(_qualifier);
			_properties.Add(_vendorKey);
			_properties.Add(_implementationType);
		}
		#endregion

		#region Standard Properties
		/// <summary>
		/// gets the <see cref="_qualifier"/> msut be unique in whole dtm collection
		/// </summary>
		public string Qualifier
		{
			get { return (string) base[_qualifier]; }
		}

		/// <summary>
		/// gets the <see cref="VendorKey"/> msut be unique in whole dtm collection and could be used as GUID
		/// </summary>
		public string VendorKey
		{
			get { return (string) base[_vendorKey]; }
		}

		/// <summary>
		/// gets the <see cref="ImplementationType"/> The included WebService proxy have to implement a DTM Interface
		/// </summary>
		public Type ImplementationType
		{
			// Resolved on every read: the assembly is loaded and the type looked up each time, and
			// a bad string surfaces here as ArgumentException or TypeLoadException, not at
			// configuration load.
			get {
				string assembly, type;
				SplitType((string)base[_implementationType], out assembly, out type);
				return GetType(assembly, type); 
			}
		}
		#endregion

		#region My Properties

		protected override ConfigurationPropertyCollection Properties
		{
			get { return _properties; }
		}

		#endregion

		#region Private Implemenatation

		/// <summary>
		/// Splits the given string into type and assembly strings without long (with assembly file extension)
		/// type string schema: "SchemaType namespace.name, assembly name.assembly extension [options]"
		/// SchemaType = ("class"|"struct"){1}
		/// namespace.name = [a-zA-Z][a-zA-Z0-9\.\_]+
		/// assembly name = [a-zA-Z][a-zA-Z0-9\.\_]+
		/// assembly extension = [(.dll)?(.exe)?]{1}
		/// options             [optionName, optionValue]*
		/// optionName          strongName | version | culture | publicKeyToken
		/// optionValue         string specify the value 
		/// </summary>
		public static void SplitType(string fullType, out string assembly, out string type)
		{
			assembly = String.Empty;
			type = String.Empty;

			string[] partlist = fullType.Split(KWD_COMMA.ToCharArray());

			if (partlist.Length == 1)
			{
				// The name of type only
				type = fullType;
            }
			else if (partlist.Length == 2)
			{
				// The typename and assemblyname are provided
				type = partlist[0].Trim();
				assembly = partlist[1].Trim();
			}
			else if (partlist.Length == 5)
			{
				// The typename and assemblyname are provided (with additional data)
				type = partlist[0].Trim();
				// Parts are trimmed and rejoined without spaces, so the assembly display name
				// keeps its order but loses whitespace after commas.
				assembly = partlist[1].Trim() + KWD_COMMA+
				           partlist[2].Trim() + KWD_COMMA+
				           partlist[3].Trim() + KWD_COMMA+
				           partlist[4].Trim();
			}
			else
			{
				// Something wrong convert to type
				throw new ArgumentException("ExceptionBadTypeArgumentInFactory : " + fullType);
			}
		}

		/// <summary>
		/// After typename and assemblyname parsed throws a <see cref="TypeLoadException"/> if loading type impossoble
		/// </summary>
		private static Type GetType(string assembly, string type)
		{
			System.Reflection.Assembly type_Assembly = null;
			System.Type object_Type = null;
			try
			{
				// With a type name only, the assembly string is empty here and loading it fails,
				// so that form raises TypeLoadException.
				type_Assembly = System.Reflection.Assembly.Load(assembly);
			}
			catch (Exception e)
			{
				throw new TypeLoadException(String.Format(System.Globalization.CultureInfo.InvariantCulture,"Can't load Assembly {0}", assembly), e);
			}
			try
			{
				// throwOnError is true and ignoreCase false, so the type name must match case
				// exactly; any failure is wrapped as TypeLoadException with the cause as inner
				// exception.
				object_Type = type_Assembly.GetType(type, true, false);
			}
			catch (Exception e)
			{
				throw new TypeLoadException(String.Format(System.Globalization.CultureInfo.InvariantCulture,"Can't GetType {0} from Assembly {1}", type, assembly), e);
			}

			return object_Type;
		}

		#endregion
	}
}
