using System;
using System.Text;
using System.Resources;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    [Serializable]
    public abstract class AbstractBaseDocumentElement : AbstractBaseElement
    {
        #region Constructors
		/// <summary>
		/// Constructor used for instanciation from program.
		/// </summary>
		/// <param name="resourceManager">Resources with strings for error log.</param>
		/// <param name="nodeId">Node id of this instance.</param>
        protected AbstractBaseDocumentElement(ResourceManager resourceManager, string nodeId) : base(resourceManager, nodeId)
        {
        }

		/// <summary>
		/// Constructor used for instanciation from deserialization.
		/// </summary>
		/// <param name="xmlReader">XmlReader, that delivers the data to create this instance.</param>
        protected AbstractBaseDocumentElement(ResourceManager resourceManager, System.Xml.XmlReader xmlReader)
			: base(resourceManager, xmlReader)
        {
        }

        /// <summary>
        /// Passes an empty node id to the base constructor.
        /// </summary>
        protected AbstractBaseDocumentElement(ResourceManager resourceManager)
			: base(resourceManager, string.Empty)
        { 
        }

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="abstractBaseDocumentElement">AbstractBaseDocumentElement, that will be copied by clone.</param>
        protected AbstractBaseDocumentElement(AbstractBaseDocumentElement abstractBaseDocumentElement)
            : base(abstractBaseDocumentElement)
        {
        }
        #endregion

        #region Methods
		/// <summary>
		/// Creates a string containing the first element of a transaction file with the used schemes.
		/// </summary>
		/// <param name="elementName">Name of first element.</param>
        /// <param name="defaultSchema">Default schema.</param>
		/// <param name="schemaPrefix1">Part of element name, that defines the first schema.</param>
		/// <param name="SchemaString1">Name of first schema.</param>
		/// <param name="schemaPrefix2">Part of element name, that defines the second schema.</param>
		/// <param name="SchemaString2">Name of second schema.</param>
		/// <param name="schemaPrefix3">Part of element name, that defines the third schema.</param>
		/// <param name="SchemaString3">Name of third schema.</param>
		/// <returns>String with first element and its schema settings.</returns>
		internal static string CreateFirstElementWithSchemaText(string elementName, string defaultSchema, string schemaPrefix1,
			string SchemaString1, string schemaPrefix2, string SchemaString2, string schemaPrefix3, string SchemaString3)
		{
			// Builds the opening tag by hand as text rather than through an XmlWriter, so no value
			// here is escaped. A quote or angle bracket in a name or schema would produce broken
			// markup.
			StringBuilder stringBuilder = new StringBuilder("<");
			stringBuilder.Append(elementName);
            stringBuilder.Append(" xmlns=\"");
            stringBuilder.Append(defaultSchema);
            // A prefix is added only when both its prefix and its schema string are non-empty; if
            // either is missing the whole declaration is skipped. Each block first closes the
            // quote of the value written before it.
            if (!String.IsNullOrEmpty(schemaPrefix1) && !String.IsNullOrEmpty(SchemaString1))
            {
                stringBuilder.Append("\" xmlns:");
                stringBuilder.Append(schemaPrefix1);
                stringBuilder.Append("=\"");
                stringBuilder.Append(SchemaString1);
            }
            if (!String.IsNullOrEmpty(schemaPrefix2) && !String.IsNullOrEmpty(SchemaString2))
			{
				stringBuilder.Append("\" xmlns:");
				stringBuilder.Append(schemaPrefix2);
				stringBuilder.Append("=\"");
				stringBuilder.Append(SchemaString2);
			}
			if (!String.IsNullOrEmpty(schemaPrefix3) && !String.IsNullOrEmpty(SchemaString3))
			{
				stringBuilder.Append("\" xmlns:");
				stringBuilder.Append(schemaPrefix3);
				stringBuilder.Append("=\"");
				stringBuilder.Append(SchemaString3);
			}
			// Closes the last open attribute value and the tag. Example: element "Root", default
			// "a", prefix "p" with schema "b" gives <Root xmlns="a" xmlns:p="b">.
			stringBuilder.Append("\">");
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Creates a string containing the first element of a transaction file with the used schemes.
		/// </summary>
		/// <param name="elementName">Name of first element.</param>
        /// <param name="defaultSchema">Default schema.</param>
        /// <param name="schemaPrefix1">Part of element name, that defines the first schema.</param>
		/// <param name="SchemaString1">Name of first schema.</param>
		/// <param name="schemaPrefix2">Part of element name, that defines the second schema.</param>
		/// <param name="SchemaString2">Name of second schema.</param>
		/// <returns>String with first element and its schema settings.</returns>
		internal static string CreateFirstElementWithSchemaText(string elementName, string defaultSchema, string schemaPrefix1,
            string SchemaString1, string schemaPrefix2, string SchemaString2)
        {
			// Passing nulls for the third pair makes it fail the non-empty check, so no third
			// declaration is written.
			return CreateFirstElementWithSchemaText(elementName, defaultSchema, schemaPrefix1, SchemaString1, schemaPrefix2, SchemaString2, null, null);
		}

		/// <summary>
		/// Creates a string containing the first element of a transaction file with the used schemes.
		/// </summary>
		/// <param name="elementName">Name of first element.</param>
        /// <param name="defaultSchema">Default schema.</param>
        /// <param name="schemaPrefix">Part of element name, that defines the schema.</param>
		/// <param name="SchemaString">Name of schema.</param>
		/// <returns>String with first element and its schema settings.</returns>
		internal static string CreateFirstElementWithSchemaText(string elementName, string defaultSchema,
            string schemaPrefix, string SchemaString)
        {
				// Only one prefixed schema is declared; the second and third pairs are null and
				// are skipped.
				return CreateFirstElementWithSchemaText(elementName, defaultSchema, schemaPrefix, SchemaString, null, null, null, null);
        }
        #endregion
    }
}
