/*
 * Builds a printable text catalog of the user-visible DTM types, grouped by vendor, from text
 * templates in the FDTResources assembly, and hands it to DocumentPrinter. Print gathers the
 * distinct vendor names, then appends the header, one block per vendor and the footer to a single
 * string. It fills the date and time placeholders and stores the result in Document before
 * printing. Template tokens starting with ## take localized labels; those starting with $$ take
 * data values.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Windows.Forms;

namespace Syritia.Fdt.Mediator
{
	public class PrintCatalog
    {
		private ResourceManager fdtResourcesAssembly;
		private ResourceManager fdtResourceManagerSrings;
		private readonly List<string> vendorList;
		private readonly List<string> protocolList;

		public PrintCatalog()
        {
			vendorList = new List<string>(1);
			protocolList = new List<string>(1);
		}
		
		/// <summary>
		/// Templates are stored as byte arrays and read as ASCII text; for a missing resource name
		/// GetObject returns null and GetString throws.
		/// </summary>
		private string GetResourceString(string resourcename)
        {
			var bytes = (byte[])fdtResourcesAssembly.GetObject(resourcename);
			return System.Text.Encoding.ASCII.GetString(bytes);
		}

		private static object GetPropertyValue(object workingInstance, string identifier)
        {
			var pi = workingInstance.GetType().GetProperty(identifier);
			return pi != null ? pi.GetValue(workingInstance, null) : null;
		}

		private void ParameterMain(IDtmDocumentationVariable dtmdoc, ref string stream)
        {
			var parameter = GetResourceString("Print.Catalog.Parameter.Main");
			stream += parameter;
		}

		/// <summary>
		/// For each sorted vendor, the head template is appended before its first DTM and one
		/// filled row per DTM follows. The footer is appended after each vendor's rows with no
		/// count check.
		/// </summary>
		private void Vendor(FdtMediator fdtMediator, ref string stream)
        {
			var vendorballance = GetResourceString("Print.Catalog.Vendor.Row");
			var vendorHead = GetResourceString("Print.Catalog.Vendor.Head");
			vendorHead = vendorHead.Replace("##Name", fdtResourceManagerSrings.GetString("Print.Catalog.Vendor.Head.Name"));
			vendorHead = vendorHead.Replace("##Devicetype", fdtResourceManagerSrings.GetString("Print.Catalog.Vendor.Head.Devicetype"));
			vendorHead = vendorHead.Replace("##Version", fdtResourceManagerSrings.GetString("Print.Catalog.Vendor.Head.Version"));
			var vendorFooter = GetResourceString("Print.Catalog.Vendor.Footer");

			foreach (var vendorName in vendorList)
            {
				var entryCount = 0;
				foreach (var dtm in fdtMediator.SyritiaFdtContainer.DtmCatalog.DtmTypes)
                {
					// Starting each DTM from the unfilled row template keeps earlier rows' values
					// out of later rows.
					var vendor = vendorballance;
					if (!dtm.IsUserCatalogObject || dtm.Vendor != vendorName)
                        continue;
					if (entryCount++ == 0)
                    {
						// Only the head's $$Name gets the vendor here; its ## labels were filled
						// once before the loop.
						stream += vendorHead.Replace("$$Name", dtm.Vendor);
					}
					vendor = vendor.Replace("$$Name", dtm.Name);
					vendor = vendor.Replace("$$DeviceTypeId", dtm.DeviceTypeId);
					vendor = vendor.Replace("$$Version", dtm.Version);
					stream += vendor;
				}
				stream += vendorFooter;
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
		/// Same case-insensitive check as in HtmlCatalog: "Abc" in the list makes "ABC" a
		/// duplicate, and a null entry throws at ToLower.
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

		public void Print(IWin32Window mainWinHandle, FdtMediator fdtMediator)
        {
			if(fdtMediator != null)
            {
				// Clearing keeps names from an earlier Print out of this run.
				vendorList.Clear();
				protocolList.Clear(); 
				
				BuildFilterList(fdtMediator);

				fdtResourcesAssembly = new ResourceManager("FDTResources.PrintTemplates", System.Reflection.Assembly.Load("FDTResources"));
				fdtResourceManagerSrings = new ResourceManager("FDTResources.Strings", System.Reflection.Assembly.Load("FDTResources"));
				// The catalog's DTMs grouped by vendor, between the header and the footer.
				var document = string.Empty;
				Header(ref document);
				Vendor(fdtMediator, ref document);
				Footer(ref document);
				// Placeholders are filled last so that tokens from every template, header to
				// footer, are replaced in one pass.
				ReplaceConstants(ref document);
				Document = document;
				DocumentPrinter.Print(mainWinHandle, fdtMediator, fdtResourceManagerSrings.GetString("Print.Catalog.Title"), document);
			}
		}

		/// <summary>
		/// Gets the text that the last <see cref="Print"/> filled and printed.
		/// </summary>
		public string Document { get; private set; }
		
		private void ReplaceConstants(ref string stream)
        {
			var currentDtTm = DateTime.Now;
			// $$DateTime must be replaced before $$Date, since $$Date is its prefix: in the other
			// order "$$DateTime" would become the date text followed by "Time".
			stream = stream.Replace("$$DateTime", currentDtTm.ToString("f"));
			stream = stream.Replace("$$Time", currentDtTm.ToString("t"));
			stream = stream.Replace("$$Date", currentDtTm.ToString("f"));
		}

		private void Header(ref string stream)
        {
			var footer = GetResourceString("Print.Catalog.Header");	
			stream += footer;
		}

		private void Footer(ref string stream)
        {
			var footer = GetResourceString("Print.Catalog.Footer");
			stream += footer;
		}
    }
}
