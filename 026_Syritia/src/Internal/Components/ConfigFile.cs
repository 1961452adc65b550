using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Globalization;

using Syritia.Components;

namespace Syritia.Internal.Components
{
	/// <summary>
	/// Represents an Syritia.SyritiaComponentFramework config file in memory - see documentation of Syritia.SyritiaComponentFramework.config
	/// </summary>
	public class ConfigFile
	{
		private static string configurationSectionHandlerTypeName;
		/// <summary>
		/// The handler type is written as "FullName, AssemblyName" without version or key, and
		/// WriteSectionTypes matches on this exact text to add allowExeDefinition.
		/// </summary>
		static ConfigFile()
		{
			Type ourType = typeof(Syritia.Internal.ConfigurationSectionHandler);
			System.Reflection.AssemblyName assName = ourType.Assembly.GetName();
			configurationSectionHandlerTypeName = string.Format(CultureInfo.InvariantCulture,
				"{0}, {1}", ourType.FullName, assName.Name);
		}

		private string fileName;
		private Hashtable sections = new Hashtable(50);
		private ArrayList foreignSections = new ArrayList(20);
		private Hashtable htSectionTypes = new Hashtable(50);

		private SectionData componentsSection;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigFile"/> class.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		public ConfigFile(string fileName)
		{
			this.fileName = fileName;
		}

		/// <summary>
		/// Attributes holds every attribute of a section declaration except name and type, so
		/// unknown ones survive a read and write round trip.
		/// </summary>
		struct SectionInformation
		{
			public SectionInformation(string name, string type)
			{
				this.Name = name;
				this.Type = type;
				this.Attributes = new Dictionary<string, string>();
			}
			public string Name;
			public string Type;
			public Dictionary<string, string> Attributes;
		}

		/// <summary>
		/// Reads the specified config file into this object. 
		/// </summary>
		/// <param name="reader">XmlReader containing the contents of the file.</param>
		public void Read(XmlReader reader)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			try
			{
				// Every branch that continues has already moved the reader past its element, so it
				// must not call Read again or the next sibling would be skipped.
				reader.MoveToContent();
				reader.ReadStartElement("configuration");
				bool cont = true;
				do
				{
					if (reader.NodeType==XmlNodeType.Element)
					{
						if (reader.Name == "configSections")
						{
							ReadSectionTypes(reader);
							continue;
						}
						else if (reader.Name == "Syritia.SyritiaComponentFramework.Components")
						{
							componentsSection = new SectionData(reader);
							MergeSection(componentsSection);
							continue;
						}
						else if (!htSectionTypes.Contains(reader.Name)) 
						{
							ForeignSections.Add(reader.ReadOuterXml());
							continue;
						}
						else if (((SectionInformation)htSectionTypes[reader.Name]).Type.StartsWith(
							"Syritia.Internal.ConfigurationSectionHandler", StringComparison.Ordinal))
						{
							SectionData currentSection = new SectionData(reader);
							MergeSection(currentSection);
							continue;
						}
						else
						{
							// section types that we cannot handle are kept as they are
							ForeignSections.Add(reader.ReadOuterXml());
							continue;
						}
					}
					cont = reader.Read();
				} while (cont);
			}
			catch (XmlException e)
			{
				Tracing.SyritiaComponentFramework.TraceEvent(
					System.Diagnostics.TraceEventType.Error, 0, 
					"Invalid XML in '{0}':\n{1}", fileName, e.Message);
			}
		}

		/// <summary>
		/// Merges all information from a section into the
		/// contents of this ConfigFile.
		/// </summary>
		/// <param name="data"></param>
		private void MergeSection(SectionData data)
		{
			// A section that appears more than once is merged into one, with the extensions of
			// later occurrences appended in file order.
			SectionData existing = (SectionData)sections[data.Name];
			if (existing == null)
			{
				sections.Add(data.Name, data);
			}
			else
			{
				existing.Extensions.AddRange(data.Extensions);
			}
		}

		/// <summary>
		/// Writes the contents of this object as a config file.
		/// </summary>
		/// <param name="writer"></param>
		public void Write(XmlWriter writer)
		{
			if (writer == null) throw new ArgumentNullException("writer");
			writer.WriteStartDocument();
			writer.WriteStartElement("configuration");

			WriteSectionTypes(writer);
			writer.WriteWhitespace("\r\n");
			foreach (string outerXml in ForeignSections)
			{
				writer.WriteRaw(outerXml);
				writer.WriteWhitespace("\r\n");
			}
			// Sections are written in name order so the output does not depend on hashtable order.
			SortedList outputList = new SortedList(sections.Count);
			foreach (SectionData data in sections.Values)
			{
				outputList.Add(data.Name, data);
			}
			foreach (SectionData data in outputList.Values)
			{
				data.WriteXml(writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Gets the configuration for a given section
		/// </summary>
		/// <param name="sectionName"></param>
		/// <returns></returns>
		public object GetConfig(string sectionName)
		{
			SectionData section = this.GetSection(sectionName);
			if (section == null)
				return null;
			if (section.IsSingleInstance)
			{
				// An empty single-instance section is removed so Write does not produce a section
				// with no content.
				if (section.Extensions.Count > 0)
					return section.Extensions[0];
				else
				{
					// delete list of extensions with no extensions - it cannot be re-written
					ClearSection(sectionName);
					return null;
				}
			}
			else
				return section.Extensions.ToArray(Type.GetType(section.TypeName));
		}

		/// <summary>
		/// Returns the SectionData for a given section name
		/// </summary>
		/// <param name="sectionName"></param>
		/// <returns></returns>
		public SectionData GetSection(string sectionName)
		{
			return (SectionData)sections[sectionName];
		}

		/// <summary>
		/// Deletes all data for a given section
		/// </summary>
		/// <param name="sectionName"></param>
		public void ClearSection(string sectionName)
		{
			sections.Remove(sectionName);
		}

		/// <summary>
		/// Deletes any existing SectionData for the given section and replaces it with the supplied data
		/// </summary>
		/// <param name="sectionName"></param>
		/// <param name="extensionObjects"></param>
		public void SetSection(string sectionName, SyritiaComponentConfigurationListItem[] extensionObjects)
		{
			this.sections.Remove(sectionName);
			this.EnsureSettingsSectionDeclaration(sectionName);
			this.sections.Add(sectionName, new SectionData(sectionName, extensionObjects));
		}

		/// <summary>
		/// Replaces the single configuration object stored in a single instance section
		/// If the component does not already have a SectionData object, it is added
		/// If the component does not have a section declaration, it is added
		/// The structure of the hash of sections is not altered
		/// </summary>
		/// <param name="sectionName"></param>
		/// <param name="configurationData"></param>
		public void SetSection(string sectionName, SyritiaComponentConfiguration configurationData)
		{
			SectionData sectionData = GetSection(sectionName);
			if (sectionData == null)
			{
				// Creating the SectionData from configurationData is assumed to give Extensions at
				// least one slot for the assignment below.
				sectionData = new SectionData(sectionName, configurationData);
				sections.Add(sectionName, sectionData);
			}
			// A section read from a file without an extension has no slot to replace yet.
			if (sectionData.Extensions.Count == 0)
				sectionData.Extensions.Add(configurationData);
			else
				sectionData.Extensions[0] = configurationData;
			this.EnsureSettingsSectionDeclaration(sectionName);
		}

		/// <summary>
		/// Adds the proper declaration of the given section to the configSections part of the file, unless already there
		/// </summary>
		/// <param name="sectionName"></param>
		public void EnsureSettingsSectionDeclaration(string sectionName)
		{
			if (this.htSectionTypes.Contains(sectionName))
				return;

			SectionInformation sectionInformation = new SectionInformation(sectionName, configurationSectionHandlerTypeName);
			htSectionTypes.Add(sectionName, sectionInformation);
		}

		/// <summary>
		/// Full file name of the file to read/write to
		/// </summary>
		public string FileName
		{
			get { return fileName; }
		}

		/// <summary>
		/// Name of the executable calling the config file (without extension)
		/// </summary>
		public string ExeName
		{
			get { return Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName)); }
		}

		/// <summary>
		/// Returns the hashtable containing section name as key, and section as data
		/// </summary>
		public IDictionary Sections
		{
			get { return sections; }
		}

		/// <summary>
		/// Returns the hashtable containing section name as key, and section type object as data
		/// </summary>
		public IDictionary SectionTypes
		{
			get { return htSectionTypes; }
		}

		/// <summary>
		/// Returns the SectionData holding the Components section if it exists in this config file.
		/// If it does not exist, a new instance is created empty but null is never returned.
		/// </summary>
		public SectionData Components
		{
			get
			{
				if (componentsSection == null)
				{
					// Create a default components section data declaration
					componentsSection = new SectionData("Syritia.SyritiaComponentFramework.Components", typeof(Syritia.Internal.ConfigurationSectionHandler).AssemblyQualifiedName);
					sections.Add(componentsSection.Name, componentsSection);
				}
				return componentsSection;
			}
		}

		/// <summary>
		/// The list of sections that are not created internally
		/// </summary>
		public ArrayList ForeignSections
		{
			get { return foreignSections; }
		}


		private void ReadSectionTypes(XmlReader reader)
		{
			// An empty configSections element, as Write makes it without declarations, has no
			// end element; the reader is only moved past it.
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}
			int depth = reader.Depth;
			while (reader.Read())
			{
				// Reads section declarations, also those in a sectionGroup, until the end element
				// of configSections.
				if (reader.NodeType == XmlNodeType.Element
					&& reader.Name == "section")
				{
					string sectionName = reader["name"];
					// The first declaration of a name wins; later duplicates are ignored.
					if (!htSectionTypes.ContainsKey(sectionName))
					{
						SectionInformation sectionInformation = new SectionInformation(sectionName, reader["type"]);
						if (reader.HasAttributes)
						{
							while (reader.MoveToNextAttribute())
							{
								string name = reader.Name;
								string val = reader.Value;
								if (name != "name" && name != "type")
								{
									sectionInformation.Attributes[name] = val;
								}
							}
						}
						// The reader is moved back to the element so the loop continues from the
						// element and not from its last attribute.
						reader.MoveToElement();
						htSectionTypes.Add(sectionName, sectionInformation);
					}
				}
				if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
				{
					break;
				}
			}
		}
		private void WriteSectionTypes(XmlWriter writer)
		{
			writer.WriteStartElement("configSections");
			SortedList outputList = new SortedList(htSectionTypes.Count);
			foreach (DictionaryEntry de in htSectionTypes)
			{
				outputList.Add(de.Key, de);
			}
			foreach (DictionaryEntry de in outputList.Values)
			{
				SectionInformation sectionInformation = (SectionInformation)de.Value;
				writer.WriteStartElement("section");
				writer.WriteAttributeString("name", sectionInformation.Name);
				writer.WriteAttributeString("type", sectionInformation.Type);
				// special handling for ConfigurationSectionHandler
				if (sectionInformation.Type == configurationSectionHandlerTypeName)
				{
					// The handler type always gets MachineToLocalUser, whatever value was read
					// from the file.
					writer.WriteAttributeString("allowExeDefinition", "MachineToLocalUser");
				}
				else if (sectionInformation.Attributes.ContainsKey("allowExeDefinition"))
				{
					writer.WriteAttributeString("allowExeDefinition", sectionInformation.Attributes["allowExeDefinition"]);
				}
				foreach (KeyValuePair<string,string> propAndVal in sectionInformation.Attributes)
				{
					string prop = propAndVal.Key;
					string val = propAndVal.Value;
					// allowExeDefinition is skipped here because it was already written above, and
					// XmlWriter rejects a duplicate attribute.
					if (prop != "allowExeDefinition")
					{
						writer.WriteAttributeString(prop, val);
					}
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

	}

}
