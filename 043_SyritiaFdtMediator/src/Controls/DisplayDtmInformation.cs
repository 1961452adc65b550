/*
 * Fills a three-column list (element, attribute, value) from a DTM's information XML: the
 * constructor takes the caption from the proxy's name, then ShowInformation parses the text and
 * hands the root to AddElement. AddElement walks the tree depth-first, adding rows in document
 * order.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.Mediator.Controls
{
	/// <summary>
	/// Shows the information that a DTM gives about itself (IDtmInformation.GetInformation): one
	/// row per attribute of the information document, with the element it stands on.
	/// </summary>
	public class DisplayDtmInformation : UserControl
	{
		private ListView informationListView;

		public DisplayDtmInformation(string informationXml, IDtmProxy dtmProxy)
		{
			this.InitializeComponent();
			this.Name = "DisplayDtmInformation";
			this.Text = dtmProxy != null ? dtmProxy.Name : string.Empty;
			this.ShowInformation(informationXml);
		}

		/// <summary>
		/// Lists the attributes of the document; a document that cannot be read is shown as text.
		/// </summary>
		private void ShowInformation(string informationXml)
		{
			XmlDocument document = new XmlDocument();
			try
			{
				document.LoadXml(informationXml);
			}
			catch (XmlException)
			{
				// Unparsable input becomes one row with only the value column filled, holding the
				// raw text.
				this.informationListView.Items.Add(new ListViewItem(new string[] { string.Empty, string.Empty, informationXml }));
				return;
			}
			this.AddElement(document.DocumentElement);
		}

		private void AddElement(XmlElement element)
		{
			foreach (XmlAttribute attribute in element.Attributes)
			{
				// Namespace declarations, both xmlns and xmlns:prefix, are skipped so they take no
				// row.
				if (attribute.Prefix == "xmlns" || attribute.Name == "xmlns")
				{
					continue;
				}
				this.informationListView.Items.Add(new ListViewItem(new string[] { element.LocalName, attribute.LocalName, attribute.Value }));
			}
			foreach (XmlNode child in element.ChildNodes)
			{
				XmlElement childElement = child as XmlElement;
				if (childElement != null)
				{
					this.AddElement(childElement);
				}
				else if (child is XmlText)
				{
					// A text child gets a row under its parent element with an empty attribute
					// column.
					this.informationListView.Items.Add(new ListViewItem(new string[] { element.LocalName, string.Empty, child.Value }));
				}
			}
		}

		private void InitializeComponent()
		{
			this.informationListView = new ListView();
			this.SuspendLayout();
			this.informationListView.Dock = DockStyle.Fill;
			this.informationListView.View = View.Details;
			this.informationListView.FullRowSelect = true;
			this.informationListView.Columns.Add("Element", 160);
			this.informationListView.Columns.Add("Attribute", 140);
			this.informationListView.Columns.Add("Value", 240);
			this.Controls.Add(this.informationListView);
			this.Size = new System.Drawing.Size(560, 320);
			this.ResumeLayout(false);
		}
	}
}
