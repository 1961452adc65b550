/*
 * XML-serializable record of an object descriptor under the root element "ObjectDescriptor". The
 * three paths are written as child elements, while the association name and role become attributes
 * of that root. It is a plain data holder, and its setters do no checks.
 */
using System.Xml.Serialization;
using Syritia.ObjectStore.DomainObjects;


namespace Syritia.Internal.ObjectStore.Model
{
	[XmlRoot("ObjectDescriptor")]
	public class ObjectDescriptorData
	{
		private string path;
		private string consumerPath;
		private string supplierPath;
		private string associationName;
		private AssociationRole associationRole;

		
		[XmlElement]
		public string Path
		{
			get { return path; }
			set { path = value; }
		}

		[XmlElement]
		public string ConsumerPath
		{
			get { return consumerPath; }
			set { consumerPath = value; }
		}

		[XmlElement]
		public string SupplierPath
		{
			get { return supplierPath; }
			set { supplierPath = value; }
		}

		[XmlAttribute]
		public string AssociationName
		{
			get { return associationName; }
			set { associationName = value; }
		}
		
		[XmlAttribute]
		public AssociationRole AssociationRole
		{
			get { return associationRole; }
			set { associationRole = value; }
		}

	}
}
