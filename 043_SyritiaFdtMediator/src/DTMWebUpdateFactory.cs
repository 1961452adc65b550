using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.Fdt.Mediator.Configuration;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Syritia.Fdt.Mediator
{
	/// <summary>
	/// Factory class returning IDtmWebUpdate instance
	/// This implementation return generic DtmWebUpdate instance 
	/// </summary>
	internal sealed class DTMWebUpdateFactory
	{
		/// <summary>
		/// Looks for the DTMWebService node in the config file
		/// Inside this node the IDtmWebUpdate implementation for each Vendor must be defined
		/// 
		/// Example:
		/// <config>
		///		<DTMWebService>
		///			<mappings>
		///				<map vendorKey="000000" implementationType="Company.Service.ITWebService, Company.Service" />
		///			</mappings>
		///		</DTMWebService>
		///	</config>
		/// </summary>
		/// <param name="vendorKey">Vendor number of DTM Catalog</param>
		/// <returns></returns>
		public static IDtmWebUpdate CreateServiceInstance(string vendorKey)
		{
			// Read from the application configuration on each call. GetSection returns null when
			// no section of that name is declared.
			var section = (DTMWebServiceSection)ConfigurationManager.GetSection(DTMWebServiceSection.SectionName);

			if (section == null)
			{
				throw new ApplicationException("No Web Services Configured");
			}

			// A vendor key without a mapping is reported here instead of failing later in
			// CreateInstance.
			if (section.TypeMappings[vendorKey] == null)
			{
				throw new ApplicationException("No Web Service Configured for vendor: " + vendorKey);
			}

			// The type is created through its parameterless constructor. The check below rejects
			// types that do not implement IDtmWebUpdate.
			var instance = Activator.CreateInstance(section.TypeMappings[vendorKey].ImplementationType);

			if (instance is IDtmWebUpdate == false)
			{
				throw new ApplicationException(string.Format("Web Service for vendor {0} does not implement a proper IDtmWebUpdate interface", vendorKey));
			}

			return instance as IDtmWebUpdate;
		}

		/// <summary>
		/// Returns a list of vendors having specific services
		/// </summary>
		/// <returns></returns>
		public static IList<string> GetInstalledVendors()
		{
			// A missing section yields an empty list here, whereas CreateServiceInstance throws.
			var listOfVendors = new List<string>(1);

			var section = (DTMWebServiceSection)ConfigurationManager.GetSection(DTMWebServiceSection.SectionName);

			if (section == null)
			{
				return listOfVendors;
			}

			foreach (DTMWebServiceSettings serviceSettings in section.TypeMappings)
			{
				listOfVendors.Add(serviceSettings.VendorKey);
			}

			return listOfVendors;
		}

		/// <summary>
		/// Category used when multiple implementations exist -> we don't need it for now
		/// </summary>
		internal const string DefaultQualifier = "Default";

		/// <summary>
		/// Only static members; the private constructor prevents instances.
		/// </summary>
		private DTMWebUpdateFactory()
		{
		}
	}

	/// <summary>
	/// This class implements the configuration section, 
	/// which contains IDtmWebUpdate implementation NS and class type which must be used for each vendor
	/// To each vendor must be assigned an IDtmWebUpdate implementation using vendorKey parameter which is typically the same as Vendor Number in the DTMLibrary
	/// </summary>
	public class DTMWebServiceSection : ConfigurationSection
	{
		/// <summary>
		/// Because of IsRequired, the configuration system reports an error when the section has no
		/// mappings element.
		/// </summary>
		private readonly ConfigurationProperty typeMappings =
					new ConfigurationProperty("mappings",
					typeof(DTMWebServiceSettingsCollection), null,
					ConfigurationPropertyOptions.IsRequired);

		private ConfigurationPropertyCollection properties = new ConfigurationPropertyCollection();

		public DTMWebServiceSection() : base()
		{
			// The mappings property must be registered before the section is read, because
			// Properties exposes only this collection.
			properties.Add(typeMappings);
		}

		/// <summary>
		/// This is the Mapping of the VendorKey to DTM Web Service
		/// </summary>
		public DTMWebServiceSettingsCollection TypeMappings
		{
			get
			{
				return (DTMWebServiceSettingsCollection)this[typeMappings];
			}
		}

		/// <summary>
		/// Replaces the base property set, so mappings is the only property this section knows.
		/// </summary>
		protected override ConfigurationPropertyCollection Properties
		{
			get
			{
				return this.properties;
			}
		}

		public static string SectionName = "DTMWebServiceSection";
	}
}
