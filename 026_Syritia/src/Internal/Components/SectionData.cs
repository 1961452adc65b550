/*
 * Holds one configuration section: its name, an assembly-qualified type name, and the objects
 * stored in it. A section can be built from a type name, from one configuration object, from an
 * array of list items, or by deserializing an XML element, and WriteXml serializes it back. A
 * section whose type derives from SyritiaComponentConfigurationListItem is a list; any other type
 * gives a single-instance section. Type lookups drop the version, culture and key parts of the
 * name so that files stay loadable across assembly versions.
 */
using Syritia.Components;

namespace Syritia.Internal.Components
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Serialization;

    using static Syritia.Components.Tracing;


    public class SectionData : ISectionData
    {
        #region ISectionData Member

        public string Name { get; private set; }

        public string TypeName { get; private set; }

        public bool IsSingleInstance { get; private set; }
        #endregion ISectionData Members

        /// <summary>
        /// For a single-instance section this holds the one configuration object; for a list
        /// section it holds the items in file order.
        /// </summary>
        private ArrayList extensions = new ArrayList(10);

        public SectionData(string name, string typeName)
        {
            this.Name = name;
            this.TypeName = typeName;
            Type extensionType = Type.GetType(this.GetVersionIndependentTypeName());
            // Types deriving from SyritiaComponentConfigurationListItem make a list section; any other
            // type is a single-instance section.
            this.IsSingleInstance = !typeof(SyritiaComponentConfigurationListItem).IsAssignableFrom(extensionType);
            if (this.IsSingleInstance)
            {
                // Single-instance sections start with one default-constructed object, so a reader
                // always finds a value.
                this.AddEmptyExtension();
            }
        }

        public SectionData(string name, SyritiaComponentConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            this.IsSingleInstance = true;
            this.Name = name;
            this.TypeName = configuration.GetType().AssemblyQualifiedName;
            this.extensions.Add(configuration);
        }

        public SectionData(string name, SyritiaComponentConfigurationListItem[] objects)
        {
            if (objects == null)
            {
                throw new ArgumentNullException("objects");
            }

            this.IsSingleInstance = false;
            this.Name = name;
            // Stores the element type of the array, not the array type, so that the name matches
            // the type used by the other constructors.
            this.TypeName = objects.GetType().GetElementType().AssemblyQualifiedName;
            foreach (SyritiaComponentConfiguration configuration in objects)
            {
                this.extensions.Add(configuration);
            }
        }

        /// <summary>
        /// Expects the reader to be on the section's start element. The element name becomes the
        /// section name and its "type" attribute becomes the type name.
        /// </summary>
        public SectionData(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            this.Name = reader.Name;
            this.TypeName = reader["type"];
            Type extensionType = null;
            try
            {
                // Passing true makes a failed load throw, so each failure kind below is traced
                // with its message.
                extensionType = Type.GetType(this.GetVersionIndependentTypeName(), true);
            }
            catch (System.IO.FileLoadException ex)
            {
                SyritiaComponentFramework.TraceEvent(
                    TraceEventType.Error, 0, "Cannot find type for extension section: {0}\n{1}", this.TypeName, ex.Message);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                SyritiaComponentFramework.TraceEvent(
                    TraceEventType.Error, 0, "Cannot find type for extension section: {0}\n{1}", this.TypeName, ex.Message);
            }
            catch (TargetInvocationException ex)
            {
                SyritiaComponentFramework.TraceEvent(
                    TraceEventType.Error, 0, "Cannot find type for extension section: {0}\n{1}", this.TypeName, ex.Message);
            }
            catch (TypeLoadException ex)
            {
                SyritiaComponentFramework.TraceEvent(
                    TraceEventType.Error, 0, "Cannot find type for extension section: {0}\n{1}", this.TypeName, ex.Message);
            }

            if (extensionType == null)
            {
                SyritiaComponentFramework.TraceEvent(
                    TraceEventType.Error, 0, "Cannot find type for extension section: " + this.TypeName);

                // read into the next node
                reader.Skip();
                return;
            }

            this.IsSingleInstance = !typeof(SyritiaComponentConfigurationListItem).IsAssignableFrom(extensionType);
            var deserializer = new XmlSerializer(extensionType);

            // Moves inside the element. From here, Deserialize consumes each child element, other
            // nodes such as whitespace are read past, and the section's end element ends the loop.
            reader.ReadStartElement();

            bool done = false;
            do
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    try
                    {
                        this.extensions.Add(deserializer.Deserialize(reader));
                    }
                    catch (InvalidOperationException ex)
                    {
                        SyritiaComponentFramework.TraceEvent(
                            TraceEventType.Error, 0, "Error reading XML file: \n{0}", ex.ToString());
                        // Stops at the first child that cannot be deserialized, leaving the reader
                        // at the point of failure.
                        break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // Returns without consuming the end element.
                    return;
                }
                else
                {
                    done = !reader.Read();
                }
            }
            while (!done);
        }

        #region ISectionData Member
        public ArrayList Extensions
        {
            get
            {
                return this.extensions;
            }
        }
        #endregion ISectionData Member

        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            writer.WriteStartElement(this.Name);

            // Writes the version-independent name, so a file saved by one build still resolves
            // under a later assembly version.
            writer.WriteAttributeString("type", this.GetVersionIndependentTypeName());
            writer.WriteWhitespace("\r\n");

            var xmls = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding xsi
            // and xsd declarations to each element.
            xmls.Add(string.Empty, string.Empty);

            var serializer = new XmlSerializer(Type.GetType(this.GetVersionIndependentTypeName()));
            foreach (object extension in this.extensions)
            {
                // The tab and CRLF whitespace only lay out the file for reading; the section's
                // element and type attribute carry the data.
                writer.WriteWhitespace("\t");
                serializer.Serialize(writer, extension, xmls);
                writer.WriteWhitespace("\r\n");
            }

            writer.WriteEndElement();
            writer.WriteWhitespace("\r\n");
        }

        private string GetVersionIndependentTypeName()
        {
            string[] typeParts = this.TypeName.Split(',');
            string versionIndependentTypeName
                = string.Format(CultureInfo.InvariantCulture, "{0},{1}", typeParts[0], typeParts[1]);
            return versionIndependentTypeName;
        }

        public void AddEmptyExtension()
        {
            // Uses the full type name, and the type needs a public parameterless constructor.
            this.extensions.Add(Activator.CreateInstance(Type.GetType(this.TypeName)));
        }

        public void AddExtension(SyritiaComponentConfigurationListItem extensionConfiguration)
        {
            this.extensions.Add(extensionConfiguration);
        }
    }
}
