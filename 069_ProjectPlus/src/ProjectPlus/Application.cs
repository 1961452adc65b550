/*
 * Supplies the entry assembly's company, product name and version, plus per-user, machine-wide,
 * documents and startup folders, and exports them for MEF composition as IApplication. Each value
 * is computed once, on first read, through a static LazySlim that every instance shares. The
 * folder values are built from the name and version values and create their directory on first
 * access, so reading a folder property also triggers the attribute lookups.
 */
using Syritia.Common;
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ProjectPlus
{
	/// <summary>
	/// Provides basic information about the current application.
	/// </summary>
	[Export(typeof(IApplication))]
	class Application : IApplication
	{
		private static readonly LazySlim<string> companyName = new LazySlim<string>(InitializeCompanyName);

		private static readonly LazySlim<string> productName = new LazySlim<string>(InitializeProductName);
		
		private static readonly LazySlim<string> productVersion = new LazySlim<string>(InitializeProductVersion);

		private static readonly LazySlim<string> userApplicationData = new LazySlim<string>(InitializeUserApplicationData);

		private static readonly LazySlim<string> commonApplicationData = new LazySlim<string>(InitializeCommonApplicationData);

		private static readonly LazySlim<string> myDocuments = new LazySlim<string>(InitializeMyDocuments);

		private static readonly LazySlim<string> startupPath = new LazySlim<string>(InitializeStartupPath);
		
		#region Private methods

		private static string InitializeProductVersion()
		{
			// First() throws if the entry assembly has no AssemblyInformationalVersionAttribute;
			// this string becomes the last segment of every data and documents folder.
			return Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false).OfType<AssemblyInformationalVersionAttribute>().First().InformationalVersion;
		}
		
		private static string InitializeCompanyName()
		{
			return Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false).OfType<AssemblyCompanyAttribute>().First().Company;
		}
		
		private static string InitializeProductName()
		{
			// As with the version, First() throws if there is no AssemblyProductAttribute at all,
			// even though an empty value is handled below.
			var attribute = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false).OfType<AssemblyProductAttribute>().First();
			var productName = attribute.Product;
			
			// A null or empty Product falls back to the assembly's simple name, so path segments
			// never come out empty from this side.
			if (string.IsNullOrEmpty(productName))
			{
				productName = Assembly.GetEntryAssembly().GetName().Name;
			}
			
			return productName;
		}
		
		private static string InitializeUserApplicationData()
		{
			var basePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			return GetDataPath(basePath);
		}

		private static string InitializeCommonApplicationData()
		{
			var basePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			return GetDataPath(basePath);
		}
		
		private static string InitializeMyDocuments()
		{
			var basePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// SpecialFolder.Personal is the user's documents folder; unlike the data folders, no
			// company segment is added.
			return GetDocumentPath(basePath);
		}
		
		private static string InitializeStartupPath()
		{
			// This is the directory that holds the entry assembly file, taken from its Location.
			return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
		}
		
		/// <summary>
		/// Joins the parts with backslashes, e.g. base "D", company "Co", product "Prod" and
		/// version "1.0" give D\Co\Prod\1.0.
		/// </summary>
		private static string GetDataPath(string basePath)
		{
			// <Application Data Directory>\<Company Name>\<Product Name>\<Product Version>
			var result = string.Format(CultureInfo.CurrentCulture, @"{0}\{1}\{2}\{3}", basePath, companyName.Value, productName.Value, productVersion.Value);
			
			// The folder is created on first use, so callers get a path that exists.
			if (!Directory.Exists(result))
			{
				Directory.CreateDirectory(result);
			}
			
			return result;
		}
		
		private static string GetDocumentPath(string basePath)
		{
			// Same as GetDataPath without the company segment, e.g. D\Prod\1.0.
			var result = string.Format(CultureInfo.CurrentCulture, @"{0}\{1}\{2}", basePath, productName.Value, productVersion.Value);
			
			if (!Directory.Exists(result))
			{
				Directory.CreateDirectory(result);
			}
			
			return result;
		}
		
		#endregion

		/// <summary>
		/// See <see cref="IApplication.CompanyName"/>
		/// </summary>
		public string CompanyName
		{
			get
			{
				return companyName.Value;
			}
		}
		
		/// <summary>
		/// See <see cref="IApplication.ProductName"/>
		/// </summary>
		public string ProductName
		{
			get
			{
				return productName.Value;
			}
		}
		
		/// <summary>
		/// See <see cref="IApplication.ProductVersion"/>
		/// </summary>
		public string ProductVersion
		{
			get
			{
				return productVersion.Value;
			}
		}
		
		/// <summary>
		/// See <see cref="IApplication.UserApplicationData"/>
		/// </summary>
		public string UserApplicationData
		{
			get
			{
				return userApplicationData.Value;
			}
		}
		
		/// <summary>
		/// See <see cref="IApplication.CommonApplicationData"/>
		/// </summary>
		public string CommonApplicationData
		{
			get
			{
				return commonApplicationData.Value;
			}
		}

		/// <summary>
		/// See <see cref="IApplication.MyDocuments"/>
		/// </summary>
		public string MyDocuments
		{
			get
			{
				return myDocuments.Value;
			}
		}

		/// <summary>
		/// See <see cref="IApplication.StartupPath"/>
		/// </summary>
		public string StartupPath
		{
			get
			{
				return startupPath.Value;
			}
		}
	}
}
