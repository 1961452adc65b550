namespace Syritia.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// Handles every configuration section of the framework in the .NET configuration system. A section
    /// names the type of its content in its attribute "type"; each child element is an instance of that
    /// type as the <see cref="XmlSerializer"/> writes it. A type derived from
    /// <see cref="SyritiaComponentConfigurationListItem"/> makes a list section, any other type a
    /// single-instance section.
    /// </summary>
    public sealed class ConfigurationSectionHandler : ConfigurationSection
    {
        private readonly SyritiaConfigElementCollection elements = new SyritiaConfigElementCollection();

        /// <summary>Gets or sets the assembly-qualified name of the type of the section's content.</summary>
        public string TypeName { get; set; }

        /// <summary>Gets or sets whether the section holds one instance rather than a list.</summary>
        public bool IsSingleInstance { get; set; }

        /// <summary>Gets the name of the section.</summary>
        public string Name
        {
            get { return this.SectionInformation.Name; }
        }

        /// <summary>Gets the content of the section.</summary>
        public SyritiaConfigElementCollection Elements
        {
            get { return this.elements; }
        }

        /// <summary>Gets the type of the section's content, or null when it cannot be loaded.</summary>
        public Type GetElementType()
        {
            return string.IsNullOrEmpty(this.TypeName) ? null : Type.GetType(this.TypeName, false);
        }

        /// <summary>
        /// Removes the entries that a merge of two files doubled: of the entries with equal keys (the
        /// properties marked with <see cref="SyritiaConfigurationKeyAttribute"/>, or the whole entry when it
        /// has none) the first one stays.
        /// </summary>
        public void CleanupEntriesAfterMerge()
        {
            var seen = new HashSet<string>();
            for (int index = 0; index < this.elements.Count; )
            {
                if (seen.Add(GetKey(this.elements[index].Data)))
                    index++;
                else
                    this.elements.RemoveAt(index);
            }
        }

        /// <summary>Takes over the content of the section on the level above.</summary>
        protected override void Reset(ConfigurationElement parentElement)
        {
            base.Reset(parentElement);
            this.elements.Clear();
            ConfigurationSectionHandler parent = parentElement as ConfigurationSectionHandler;
            if (parent != null)
            {
                this.TypeName = parent.TypeName;
                this.IsSingleInstance = parent.IsSingleInstance;
                foreach (SyritiaConfigElement element in parent.elements)
                    this.elements.Add(element);
            }
        }

        /// <summary>Reads the section: a single instance replaces the one above, list items are added.</summary>
        protected override void DeserializeSection(XmlReader reader)
        {
            reader.MoveToContent();
            string typeName = reader.GetAttribute("type");
            if (!string.IsNullOrEmpty(typeName))
                this.TypeName = typeName;

            Type type = this.GetElementType();
            this.IsSingleInstance = type == null || !typeof(SyritiaComponentConfigurationListItem).IsAssignableFrom(type);
            if (type == null || reader.IsEmptyElement)
            {
                reader.Skip();
                return;
            }

            XmlSerializer serializer = new XmlSerializer(type);
            reader.ReadStartElement();
            while (reader.MoveToContent() == XmlNodeType.Element)
            {
                SyritiaConfigElement element = new SyritiaConfigElement(serializer.Deserialize(reader));
                if (this.IsSingleInstance)
                    this.elements.Clear();
                this.elements.Add(element);
            }

            reader.ReadEndElement();
        }

        /// <summary>Writes the section as <see cref="DeserializeSection"/> reads it.</summary>
        protected override string SerializeSection(ConfigurationElement parentElement, string name, ConfigurationSaveMode saveMode)
        {
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true };
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (StringWriter text = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
            {
                using (XmlWriter writer = XmlWriter.Create(text, settings))
                {
                    writer.WriteStartElement(name);
                    if (!string.IsNullOrEmpty(this.TypeName))
                        writer.WriteAttributeString("type", this.TypeName);
                    Type type = this.GetElementType();
                    if (type != null)
                    {
                        XmlSerializer serializer = new XmlSerializer(type);
                        foreach (SyritiaConfigElement element in this.elements)
                            serializer.Serialize(writer, element.Data, namespaces);
                    }

                    writer.WriteEndElement();
                }

                return text.ToString();
            }
        }

        /// <summary>Tells the configuration system that the section has changed content.</summary>
        protected override bool IsModified()
        {
            return this.elements.Count > 0 || base.IsModified();
        }

        private static string GetKey(object data)
        {
            if (data == null)
                return string.Empty;

            var key = new System.Text.StringBuilder();
            foreach (PropertyInfo property in data.GetType().GetProperties())
            {
                if (property.IsDefined(typeof(SyritiaConfigurationKeyAttribute), true))
                    key.Append(property.Name).Append('=').Append(property.GetValue(data, null)).Append(';');
            }

            if (key.Length > 0)
                return key.ToString();

            using (StringWriter text = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
            {
                new XmlSerializer(data.GetType()).Serialize(text, data);
                return text.ToString();
            }
        }
    }

    /// <summary>
    /// An entry of a <see cref="ConfigurationSectionHandler"/>: one configuration object.
    /// </summary>
    public sealed class SyritiaConfigElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaConfigElement"/> class.
        /// </summary>
        /// <param name="data">The configuration object.</param>
        public SyritiaConfigElement(object data)
        {
            this.Data = data;
        }

        /// <summary>Gets or sets the configuration object.</summary>
        public object Data { get; set; }

        /// <summary>Gets the assembly-qualified name of the configuration object's type, without version.</summary>
        public string TypeName
        {
            get { return this.Data == null ? null : this.Data.GetType().FullName + ", " + this.Data.GetType().Assembly.GetName().Name; }
        }
    }

    /// <summary>
    /// The entries of a <see cref="ConfigurationSectionHandler"/>.
    /// </summary>
    public sealed class SyritiaConfigElementCollection : List<SyritiaConfigElement>
    {
        /// <summary>Copies the configuration objects into an array of the given element type.</summary>
        public Array ToDataArray(Type elementType)
        {
            Array result = Array.CreateInstance(elementType, this.Count);
            for (int index = 0; index < this.Count; index++)
                result.SetValue(this[index].Data, index);
            return result;
        }
    }
}
