/*
 * Serialized as an XML Provider element, this configuration entry maps a space-separated list of
 * document types to the component that handles them, and both values act as configuration keys.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Syritia.Components;

namespace Syritia.UIFramework
{
	[XmlRoot("Provider")]
	public class DocumentProviderConfiguration : SyritiaComponentConfigurationListItem
	{
		private string documentTypes = "";
		private string componentName = "";

		[SyritiaConfigurationKeyAttribute]
		[XmlAttribute]
		[Description("Space separated list of document types that the provider can handle e.g. 'text/html .cs .st'.")]
		public string DocumentTypes
		{
			get { return documentTypes; }
			set { documentTypes = value; }
		}

		[SyritiaConfigurationKeyAttribute]
		[XmlAttribute]
		[Description("Component that implements the document provider (IDocumentProvider).")]
		[TypeConverter("Syritia.Components.Design.SyritiaComponentNameConverter, Syritia.Components.Design")]
		public string ComponentName
		{
			get { return componentName; }
			set { componentName = value; }
		}

		private static readonly char[] spaceDelim = new char[] {' '};
		public string[] GetDocumentTypeArray()
		{
			// The list is split on single spaces only, so 'text/html .cs' gives two entries, a
			// double space gives an empty entry, and an empty list gives one empty string.
			return documentTypes.Split(spaceDelim);
		}

		public override string ToString()
		{
			// When no component is named, this falls back to the base text.
			if (string.IsNullOrEmpty(ComponentName))
				return base.ToString();

			return ComponentName;
		}
	}
}
