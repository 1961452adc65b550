// Stand-in for the shared parts of the Syncfusion Windows Forms controls: the visual styles, the
// Office 2007 colour table that the bars are painted with, and the serializer that keeps the state
// of the controls (here the docking layout) in a file. Only the members that the program calls.
namespace Syncfusion.Windows.Forms
{
    using System.Drawing;

    /// <summary>The look of the controls.</summary>
    public enum VisualStyle
    {
        Default,
        Office2003,
        Office2007,
        Office2010,
        VS2005,
    }

    /// <summary>The colours of the Office 2007 style; the bars read <see cref="Default"/>.</summary>
    public class Office2007Colors
    {
        private static readonly Office2007Colors DefaultColors = new Office2007Colors();

        public Office2007Colors()
        {
            this.CommandBarBorderColor = Color.FromArgb(101, 147, 207);
            this.CommandBarDarkColor = Color.FromArgb(177, 207, 244);
            this.CommandBarLightColor = Color.FromArgb(227, 239, 255);
            this.DockBarBackColor = Color.FromArgb(191, 219, 255);
            this.MenuColumnColor = Color.FromArgb(233, 238, 238);
            this.DropDownBarItemBorderColor = Color.FromArgb(255, 189, 105);
            this.DropDownBarItemDarkColor = Color.FromArgb(255, 231, 162);
            this.DropDownBarItemLightColor = Color.FromArgb(255, 251, 222);
            this.DropDownDarkColor = Color.FromArgb(246, 246, 246);
            this.DropDownLightColor = Color.FromArgb(250, 250, 250);
            this.DropDownHighlightDarkColor = Color.FromArgb(255, 231, 162);
            this.DropDownHighlightLightColor = Color.FromArgb(255, 251, 222);
            this.DropDownPressedDarkColor = Color.FromArgb(255, 171, 63);
            this.DropDownPressedLightColor = Color.FromArgb(255, 219, 117);
        }

        public static Office2007Colors Default
        {
            get { return DefaultColors; }
        }

        public Color CommandBarBorderColor { get; set; }

        public Color CommandBarDarkColor { get; set; }

        public Color CommandBarLightColor { get; set; }

        public Color DockBarBackColor { get; set; }

        public Color MenuColumnColor { get; set; }

        public Color DropDownBarItemBorderColor { get; set; }

        public Color DropDownBarItemDarkColor { get; set; }

        public Color DropDownBarItemLightColor { get; set; }

        public Color DropDownDarkColor { get; set; }

        public Color DropDownLightColor { get; set; }

        public Color DropDownHighlightDarkColor { get; set; }

        public Color DropDownHighlightLightColor { get; set; }

        public Color DropDownPressedDarkColor { get; set; }

        public Color DropDownPressedLightColor { get; set; }
    }
}

namespace Syncfusion.Runtime.Serialization
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.IO;
    using System.Xml;

    /// <summary>How the state is stored: an XML file (.xml) or a binary file (.bin).</summary>
    public enum SerializeMode
    {
        XMLFile,
        BinaryFile,
    }

    /// <summary>
    /// Keeps named values (strings, numbers, booleans) in a file beside the given path, with the
    /// extension of its mode. The file is read when the serializer is created.
    /// </summary>
    public class AppStateSerializer
    {
        private readonly Hashtable values = new Hashtable();
        private readonly SerializeMode mode;
        private readonly string fileName;

        public AppStateSerializer(SerializeMode mode, object persistPath)
        {
            this.mode = mode;
            this.fileName = persistPath + (mode == SerializeMode.XMLFile ? ".xml" : ".bin");
            try
            {
                if (File.Exists(this.fileName))
                {
                    this.Read();
                }
            }
            catch (Exception)
            {
                this.values.Clear();
                if (ShouldThrowException)
                {
                    throw;
                }
            }
        }

        /// <summary>Gets or sets whether a state file that cannot be read makes the constructor throw.</summary>
        public static bool ShouldThrowException { get; set; }

        /// <summary>Gets whether no value is stored.</summary>
        public bool IsEmpty
        {
            get { return this.values.Count == 0; }
        }

        public void SerializeObject(string key, object value)
        {
            this.values[key] = value;
        }

        /// <summary>Gets the stored value, or null.</summary>
        public object DeserializeObject(string key)
        {
            return this.values[key];
        }

        /// <summary>Writes the values into the file.</summary>
        public void PersistNow()
        {
            using (Stream stream = File.Create(this.fileName))
            {
                if (this.mode == SerializeMode.XMLFile)
                {
                    using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true }))
                    {
                        writer.WriteStartElement("AppState");
                        foreach (DictionaryEntry entry in this.values)
                        {
                            writer.WriteStartElement("Value");
                            writer.WriteAttributeString("Key", (string)entry.Key);
                            writer.WriteAttributeString("Type", entry.Value.GetType().FullName);
                            writer.WriteString(Convert.ToString(entry.Value, CultureInfo.InvariantCulture));
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }
                }
                else
                {
                    using (BinaryWriter writer = new BinaryWriter(stream))
                    {
                        writer.Write(this.values.Count);
                        foreach (DictionaryEntry entry in this.values)
                        {
                            writer.Write((string)entry.Key);
                            writer.Write(entry.Value.GetType().FullName);
                            writer.Write(Convert.ToString(entry.Value, CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
        }

        /// <summary>Drops all values, those in the file too.</summary>
        public void FlushSerializer()
        {
            this.values.Clear();
            if (File.Exists(this.fileName))
            {
                File.Delete(this.fileName);
            }
        }

        private void Read()
        {
            if (this.mode == SerializeMode.XMLFile)
            {
                XmlDocument document = new XmlDocument();
                document.Load(this.fileName);
                foreach (XmlElement element in document.DocumentElement.ChildNodes)
                {
                    this.Add(element.GetAttribute("Key"), element.GetAttribute("Type"), element.InnerText);
                }
            }
            else
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(this.fileName)))
                {
                    for (int count = reader.ReadInt32(); count > 0; count--)
                    {
                        this.Add(reader.ReadString(), reader.ReadString(), reader.ReadString());
                    }
                }
            }
        }

        private void Add(string key, string typeName, string text)
        {
            this.values[key] = Convert.ChangeType(text, Type.GetType(typeName, true), CultureInfo.InvariantCulture);
        }
    }
}
