/*
 * Turns the user-visible DTM types of the mediator's catalog into an HTML page. CreateHtmlDocument
 * first collects the distinct vendor and bus-category names. It then writes an XML tree of DTMs
 * grouped by vendor into memory, runs it through an XSLT style sheet taken from the resource
 * assembly and saves the result as HtmlCatalog.html in the temp folder. Show opens that file
 * through the shell, so it relies on CreateHtmlDocument having written it first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace Syritia.Fdt.Mediator
{
	internal class HtmlCatalog
    {
		/// <summary>
		/// Resource sets from the FDTResources assembly, created anew on each CreateHtmlDocument
		/// call: this one holds the style sheet, the next one the localized labels.
		/// </summary>
		private ResourceManager fdtResourcesAssembly;
		private ResourceManager fdtResourceManagerStrings;
		/// <summary>
		/// Distinct names gathered by BuildFilterList, compared without regard to case and then
		/// sorted; the vendor list sets the order of the Vendor elements.
		/// </summary>
		private readonly List<string> vendorList;
		private readonly List<string> protocolList;

		public HtmlCatalog()
        {
			vendorList = new List<string>(1);
			protocolList = new List<string>(1);
		}

		private void Vendor(FdtMediator fdtMediator, XmlWriter xmlWriter)
        {
			// Each vendor scans the whole type list with an exact name match. The Vendor element
			// opens at its first matching DTM and is closed only if one was written, so a vendor
			// without matches adds no empty element.
			foreach (var vendorName in vendorList)
            {
				var entryCount = 0;
				foreach (var dtm in fdtMediator.SyritiaFdtContainer.DtmCatalog.DtmTypes)
                {
					if (!dtm.IsUserCatalogObject || dtm.Vendor != vendorName)
                        continue;
					if (entryCount++ == 0)
                    {
						xmlWriter.WriteStartElement("Vendor");
						xmlWriter.WriteAttributeString("Name", dtm.Vendor);
					}

					xmlWriter.WriteStartElement("DTM");
					xmlWriter.WriteAttributeString("Name", dtm.Name);
					xmlWriter.WriteAttributeString("DeviceTypeId", dtm.DeviceTypeId);
					xmlWriter.WriteAttributeString("Version", dtm.Version);
					xmlWriter.WriteEndElement();
				}
				if (entryCount > 0)
				{
					xmlWriter.WriteEndElement();
				}
			}
		}

		private void BuildFilterList(FdtMediator fdtMediator)
        {
			foreach (var dtm in fdtMediator.SyritiaFdtContainer.DtmCatalog.DtmTypes)
            {
				if (!dtm.IsUserCatalogObject)
                    continue;
				//Get all vendors
				if (!ListEntryAlreadyExists(vendorList, dtm.Vendor))
                {
					vendorList.Add(dtm.Vendor);
				}
				//Get all protocols

				foreach (var busCategory in dtm.BusCategories)
                {
					if (!ListEntryAlreadyExists(protocolList, busCategory.BusCategoryName))
                    {
						protocolList.Add(busCategory.BusCategoryName);
					}
				}
			}
			vendorList.Sort();
			protocolList.Sort();
		}
		
		/// <summary>
		/// Case-insensitive linear search: with the list holding "Abc", the entry "ABC" lowers to
		/// "abc" and counts as present. A null entry throws at ToLower.
		/// </summary>
		private static bool ListEntryAlreadyExists(IList<string> list, string listEntry)
        {
			bool entAlreadyExists = false;
			string lowerEntry = listEntry.ToLower();

			foreach (var strItem in list)
            {
				if (strItem.ToLower() == lowerEntry)
                {
					entAlreadyExists = true;	
					break;
				}
			}
			return entAlreadyExists;
		}

		public void CreateHtmlDocument(IWin32Window mainWinHandle, FdtMediator fdtMediator)
        {
			if(fdtMediator != null)
            {
				// Clearing keeps names from an earlier call out of this run.
				vendorList.Clear();
				protocolList.Clear(); 
				
				BuildFilterList(fdtMediator);

				fdtResourcesAssembly = new ResourceManager("FDTResources.HtmlCatalog", System.Reflection.Assembly.Load("FDTResources"));
				fdtResourceManagerStrings = new ResourceManager("FDTResources.Strings", System.Reflection.Assembly.Load("FDTResources"));
				try
				{
					var xmlSb = new System.Text.StringBuilder();
					var xSettings = new XmlWriterSettings
					{
						Indent = true,
						Encoding = System.Text.Encoding.UTF8,
					};
					var xmlWriter = XmlWriter.Create(xmlSb, xSettings);
					xmlWriter.WriteStartDocument();
					xmlWriter.WriteStartElement("DTMCatalog");

					Vendor(fdtMediator, xmlWriter);

					xmlWriter.WriteEndElement();
					xmlWriter.WriteEndDocument();
					// Closing flushes the writer, so the StringBuilder holds the complete XML
					// before it is read back below.
					xmlWriter.Close();

					var xstXReader = new XmlTextReader(new StringReader(fdtResourcesAssembly.GetString("DtmCatalogStyle")));
					var xmlReader = new XmlTextReader(new StringReader(xmlSb.ToString()));

					var transformedXml = new XslCompiledTransform();
					transformedXml.Load(xstXReader);

					// Show opens this same path, so the two must stay in step.
					var fileResult = Path.GetTempPath() + "\\HtmlCatalog.html";
					var sw = XmlWriter.Create(fileResult, transformedXml.OutputSettings);

					var xArgs = new XsltArgumentList();
					// The style sheet receives its localized column labels as parameters in the
					// empty namespace.
					xArgs.AddParam("DtmCatalog", "", fdtResourceManagerStrings.GetString("HtmlCatalog.DtmCatalog"));
					xArgs.AddParam("Name", "", fdtResourceManagerStrings.GetString("HtmlCatalog.Name"));
					xArgs.AddParam("DeviceType", "", fdtResourceManagerStrings.GetString("HtmlCatalog.DeviceType"));
					xArgs.AddParam("Version", "", fdtResourceManagerStrings.GetString("HtmlCatalog.Version"));

					transformedXml.Transform(xmlReader, xArgs, sw, new XmlUrlResolver());

					sw.Close();
					xmlReader.Close();
					xstXReader.Close();
				}

				catch (IOException)
				{
				}
			}
		}

		public void Show()
        {
			var p = new Process
			{
				StartInfo =
				{
					UseShellExecute = true,
					FileName = Path.GetTempPath() + "\\HtmlCatalog.html"
				}
			};
			p.Start();
		}
    }
}
