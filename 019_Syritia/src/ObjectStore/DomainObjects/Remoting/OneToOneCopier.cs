/*
 * Copies a remote object store one-to-one into a destination store by overriding the copy hooks of
 * RemoteCopier. The overrides create or reuse destination catalogs and objects, and write property
 * values through reflection with DomainObjectsHelper. They also attach copied children and
 * suppliers to the matching properties, and copy metadata, string pool entries, repository
 * entries, images and extended properties. Images are buffered into memory streams before Icon or
 * Image objects are built from them. Progress is reported through WriteInfo, and property write
 * failures through WriteWarning.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Reflection;
using System.Drawing;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects.Remoting {
	/// <summary>
	/// Klasse für eine eins-zu-eins Kopie eines <see cref="RemoteObjectStore" />.
	/// </summary>
	public class OneToOneCopier : RemoteCopier {
		public OneToOneCopier (IObjectStore dstObjectStore, RObjectStore srcObjectStore) : base (dstObjectStore, srcObjectStore)
		{
		}
		/// <see cref="OneToOneCopier.OnCopyGlobalStringPoolEntry" />
		protected override void OnCopyGlobalStringPoolEntry (IGlobalStringPool dstStringPool, KeyValuePair<CultureInfo, string>[] entry)
		{
			// An entry the destination pool already contains is skipped, so copying the same entry
			// twice loads it only once.
			if (!dstStringPool.Contains (entry))
				dstStringPool.Load (entry);
		}
		/// <see cref="OneToOneCopier.OnCopyingMetadata" />
		protected override void OnCopyingMetadata (ISolutionInfo srcMetadata, ISolutionInfo dstMetadata)
		{
			// Scalar values overwrite the destination, but list values are appended: if
			// dstMetadata already holds items, the source items are added after them without a
			// duplicate check.
			dstMetadata.Abstract = srcMetadata.Abstract;
			foreach (string alternative in srcMetadata.Alternatives)
				dstMetadata.Alternatives.Add (alternative);
			dstMetadata.Audience = srcMetadata.Audience;
			dstMetadata.Available = srcMetadata.Available;
			foreach (string citation in srcMetadata.BibliographicCitations)
				dstMetadata.BibliographicCitations.Add (citation);
			foreach (string contributor in srcMetadata.Contributors)
				dstMetadata.Contributors.Add (contributor);
			dstMetadata.Coverage = srcMetadata.Coverage;
			dstMetadata.Created = srcMetadata.Created;
			foreach (string creator in srcMetadata.Creators)
				dstMetadata.Creators.Add (creator);
			dstMetadata.Date = srcMetadata.Date;
			dstMetadata.DateAccepted = srcMetadata.DateAccepted;
			dstMetadata.DateCopyrighted = srcMetadata.DateCopyrighted;
			dstMetadata.DateSubmitted = srcMetadata.DateSubmitted;
			dstMetadata.Description = srcMetadata.Description;
			dstMetadata.EducationLevel = srcMetadata.EducationLevel;
			dstMetadata.Extent = srcMetadata.Extent;
			dstMetadata.Format = srcMetadata.Format;
			dstMetadata.Identifier = srcMetadata.Identifier;
			dstMetadata.Issued = srcMetadata.Issued;
			dstMetadata.Language = srcMetadata.Language;
			foreach (string licence in srcMetadata.Licenses)
				dstMetadata.Licenses.Add (licence);
			dstMetadata.Mediator = srcMetadata.Mediator;
			foreach (string element in srcMetadata.Modifies)
				dstMetadata.Modifies.Add (element);
			foreach (string publisher in srcMetadata.Publishers)
				dstMetadata.Publishers.Add (publisher);
			foreach (string relation in srcMetadata.Relations)
				dstMetadata.Relations.Add (relation);
			foreach (string resource in srcMetadata.Resources)
				dstMetadata.Resources.Add (resource);
			dstMetadata.Rights = srcMetadata.Rights;
			foreach (string subject in srcMetadata.Subjects)
				dstMetadata.Subjects.Add (subject);
			foreach (string contents in srcMetadata.TableOfContents)
				dstMetadata.TableOfContents.Add (contents);
			dstMetadata.Title = srcMetadata.Title;
			dstMetadata.Type = srcMetadata.Type;
			dstMetadata.Valid = srcMetadata.Valid;
		{
			// Extended info is copied only when the source returns a non-null collection;
			// otherwise the destination's extended info is left untouched.
			NameValueCollection extended = srcMetadata.GetExtendedInfo ();
			if (extended != null)
				dstMetadata.SetExtendedInfo (extended);
		}
		}
		/// <see cref="OneToOneCopier.OnAddGlobalCatalog" />
		protected override IDomainCatalog OnAddGlobalCatalog (ISolution solution, string connectionString, string catalogName)
		{
			this.WriteInfo ("Füge globalen Katalog {0} hinzu.", catalogName);
			// The catalog name is used only for the log message; the result is null if AddCatalog
			// returns something that is not an IDomainCatalog.
			return solution.AddCatalog (connectionString) as IDomainCatalog;
		}
		/// <see cref="OneToOneCopier.OnCreateLocalCatalog" />
		protected override IDomainCatalog OnCreateLocalCatalog (ISolution solution, string catalogName, CatalogMode mode)
		{
			this.WriteInfo ("Erzeuge lokalen Katalog {0}...", catalogName);
			// An existing catalog of the same name is reused only if it is local and has the
			// requested mode; for example, an existing local catalog in another mode raises an
			// ApplicationException rather than being replaced.
			if (solution.Catalogs.ContainsKey (catalogName)) {
				IDomainCatalog result = (IDomainCatalog) solution.Catalogs[catalogName];
				if (!result.IsLocal || result.Mode != mode)
					throw new ApplicationException("Invalid catalog.");
				return result;
			}
			return solution.CreateCatalog (catalogName, mode) as IDomainCatalog;
		}
		/// <see cref="OneToOneCopier.OnSetPropertyValue" />
		protected override void OnSetPropertyValue (IDomainObject obj, string propertyName, object value)
		{
			// An unknown property name yields null, and the value is then dropped without a
			// warning.
			PropertyInfo propertyInfo = DomainObjectsHelper.GetProperty (obj, propertyName);
			if (propertyInfo != null) {
				try {
					bool isStatic = DomainObjectsHelper.IsStatic (propertyInfo);
					// Non-static properties are always written, while static ones are written only
					// when the destination manager finds no subject for obj.
					if (!isStatic || DestinationObjectStore.DomainObjectManager.GetSubject (obj) == null) {
						object existValue = propertyInfo.GetValue (obj, null);
						// The setter runs only when the value differs, and object.Equals handles
						// nulls on both sides: an existing null compared with a null value causes
						// no write.
						if (!object.Equals (existValue, value))							
							propertyInfo.SetValue (obj, value, null);
					}
				} 
				catch (Exception exception) {
					// Any exception from reading or writing the property becomes a warning, so one
					// failing property does not abort the copy.
					WriteWarning ("Der Wert der Eigenschaft {0} kann nicht gesetzt werden: {1}", propertyInfo.Name, exception.Message);
				}
			}
		}
		/// <see cref="OneToOneCopier.OnCopyContent" />
		protected override void OnCopyContent (IList<IDomainObject> dstContents, RDomainObject srcContent)
		{
			// CopyDomainObject may return null, in which case nothing is added to the contents.
			IDomainObject destObj = CopyDomainObject (srcContent);
			if (destObj != null)
				dstContents.Add (destObj);
		}
		/// <see cref="OneToOneCopier.OnUpdateModuleType" />
		protected override void OnUpdateModuleType (IDomainModuleType dstModuleType, RDomainModuleType srcModuleType)
		{
			// Only the name, display name and description are taken from the source type.
			dstModuleType.Name = srcModuleType.Name;
			dstModuleType.DisplayName = srcModuleType.DisplayName;
			dstModuleType.Description = srcModuleType.Description;
		}
		/// <see cref="OneToOneCopier.OnCopyModule" />
		protected override void OnCopyModule (IList<IDomainObject> dstContents, RDomainModule srcModule)
		{
			this.WriteInfo ("Kopiere Modul vom Typ {0}...", srcModule.ModuleType.Name);
			// The new module is added to dstContents before its contents are copied, and its
			// module type is updated last.
			IDomainModule dstModule = (IDomainModule) CreateDomainObject (srcModule);
			dstContents.Add (dstModule);
			CopyDomainObject (srcModule, dstModule);
			OnUpdateModuleType (dstModule.ModuleType, srcModule.ModuleType);
		}
		/// <see cref="OneToOneCopier.OnCopySpecializedModule" />
		protected override void OnCopySpecializedModule (IList<IDomainObject> dstContents, RDomainModule srcModule)
		{
			this.WriteInfo ("Erzeuge abgeleitetes Modul vom Typ {0}...", srcModule.ModuleType.Name);
			// Follows the same order as OnCopyModule, but the module is created through
			// CreateSpecializedModule.
			IDomainModule dstModule = CreateSpecializedModule (srcModule);
			dstContents.Add (dstModule);
			CopyDomainObject (srcModule, dstModule);
			OnUpdateModuleType (dstModule.ModuleType, srcModule.ModuleType);
		}
		/// <see cref="OneToOneCopier.OnCreateExemplar" />
		protected override IDomainModule OnCreateExemplar (RDomainModule srcExemplar)
		{
			this.WriteInfo ("Erzeuge Exemplar vom Typ {0}...", srcExemplar.ModuleType.Name);
			// The destination counterpart of the source type's member module is preferred; if
			// there is none, the member of the destination module type with the same name is used.
			RDomainModule srcMemberModule = srcExemplar.ModuleType.Member;
			IDomainModule memberModule = GetDestinationModule (srcMemberModule);
			if (memberModule == null) {
				string moduleTypeName = srcExemplar.ModuleType.Name;
				IDomainModuleType moduleType = DestinationObjectStore.DomainObjectManager.GetModuleType (moduleTypeName);
				memberModule = moduleType.Member;
			}
			IDomainRoot root = GetCorrespondingRoot (srcExemplar.Root);
			// The exemplar is a copy of that member module, placed under the destination root that
			// corresponds to the source root.
			return (IDomainModule) DestinationObjectStore.DomainObjectManager.Copy (memberModule, root);
		}
		/// <see cref="OneToOneCopier.OnCopyChild" />
		protected override void OnCopyChild (IDomainObject dstObj, string compositionName, RDomainObject srcChild)
		{
			PropertyInfo propertyInfo = DomainObjectsHelper.GetProperty (dstObj, compositionName);
			if (propertyInfo != null) {
				IDomainObject dstChild = CopyDomainObject (srcChild);
				if (dstChild != null) {
					Type propertyType = propertyInfo.PropertyType;
					// A property of a domain object type receives the child directly; any other
					// property value is cast to IList and the child is appended to it.
					if (DomainObjectsHelper.IsDomainObjectType (propertyType))
						propertyInfo.SetValue (dstObj, dstChild, null);
					else {
						IList list = (IList) propertyInfo.GetValue (dstObj, null);
						list.Add (dstChild);
					}
				}
			}
		}
		/// <see cref="OneToOneCopier.OnBindToType" />
		protected override Type OnBindToType (string qualifiedName)
		{
			return Type.GetType (qualifiedName);
		}
		/// <see cref="OneToOneCopier.OnAddSupplier" />
		protected override bool OnAddSupplier (IDomainObject consumer, string associationName, IDomainObject supplier)
		{
			// Returns true whenever the supplier is non-null, even if the consumer has no such
			// property; false only for a null supplier.
			if (supplier != null) {
				PropertyInfo propertyInfo = DomainObjectsHelper.GetProperty (consumer, associationName);
				if (propertyInfo != null) {
					IList list = (IList) propertyInfo.GetValue (consumer, null);
					// The Contains check keeps a supplier from being listed twice when the same
					// association is copied again.
					if (!list.Contains (supplier))
						list.Add (supplier);
				}
				return true;
			}
			return false;
		}
		/// <see cref="OneToOneCopier.OnSetSupplier" />
		protected override bool OnSetSupplier (IDomainObject consumer, string associationName, IDomainObject supplier)
		{
			if (supplier != null) {
				PropertyInfo propertyInfo = DomainObjectsHelper.GetProperty (consumer, associationName);
				if (propertyInfo != null)
					propertyInfo.SetValue (consumer, supplier, null);
				return true;
			}
			return false;
		}
		/// <see cref="OneToOneCopier.OnGetDestinationFolder" />
		protected override IDomainObject OnGetDestinationFolder (RDomainCatalogFolder srcFolder)
		{
			// The folder is created through the generic path, and only its display name and
			// description are copied here.
			IDomainCatalogFolder result = (IDomainCatalogFolder) CreateDomainObject (srcFolder);
			result.DisplayName = srcFolder.DisplayName;
			result.Description = srcFolder.Description;
			return result;
		}
		/// <see cref="OneToOneCopier.OnCopyRepositoryEntry" />
		protected override void OnCopyRepositoryEntry (IRepository srcRepository, int srcKey, IRepository dstRepository)
		{
			string name = srcRepository.GetName (srcKey);
			// The source stream is disposed once the destination repository has added it under the
			// same name.
			using (Stream source = srcRepository.OpenRead (srcKey))
				dstRepository.Add (name, source);
		}
		/// <see cref="OneToOneCopier.OnCopyDefaultImage" />
		protected override int OnCopyDefaultImage (IGlobalImagePool srcPool, int srcKey, string name, IGlobalImagePool dstPool)
		{
			this.WriteInfo ("Kopiere Bild {0}.", name);
			// A case-insensitive .ico extension selects Icon, otherwise Image; the key returned by
			// the destination pool is the method's result.
			if (IsIcon (name))
				using (Stream source = srcPool.OpenRead (srcKey))
				using (Icon sourceImage = new Icon (ToMemoryStream (source)))
					return dstPool.Add (name, sourceImage);
			else
				using (Stream source = srcPool.OpenRead (srcKey))
				using (Image sourceImage = Image.FromStream (ToMemoryStream (source)))
					return dstPool.Add (name, sourceImage);
		}
		/// <see cref="OneToOneCopier.OnCopyLocalizedImage" />
		protected override void OnCopyLocalizedImage (IGlobalImagePool srcPool, int srcKey, string name, CultureInfo culture, IGlobalImagePool dstPool, int dstKey)
		{
			// A null or empty name skips the localized copy entirely.
			if (string.IsNullOrEmpty(name)) return;
			this.WriteInfo ("Kopiere Bild {0} für die Kultur {1}.", name, culture);
			if (IsIcon (name))
			{
				// If no variant exists for this culture, OpenRead yields null and nothing is
				// added; disposing a null resource in a using statement is allowed.
				using (Stream source = srcPool.OpenRead (srcKey, culture))
				if (source != null)
				using (Icon sourceImage = new Icon (ToMemoryStream (source)))
				dstPool.Add (dstKey, culture, name, sourceImage);
			}
			else
				using (Stream source = srcPool.OpenRead (srcKey, culture))
				if (source != null)
				using (Image sourceImage = Image.FromStream (source))
				dstPool.Add (dstKey, culture, name, sourceImage);
		}
		/// <see cref="OneToOneCopier.OnCopyExtendedProperty" />
		protected override void OnCopyExtendedProperty (RProperty srcProp, IDomainObject dstObj, CreateExtendedPropertyDelegate createExtendedProperty)
		{
			this.WriteInfo ("Kopiere Eigenschaft {0} = {1}", srcProp.Name, srcProp.Value);
			// The delegate creates the property with its name and value, and the remaining
			// attributes are set on the returned property afterwards.
			IProperty dstProp = createExtendedProperty (dstObj, srcProp.Name, srcProp.Value);
			dstProp.DisplayName = srcProp.DisplayName;
			dstProp.Description = srcProp.Description;
			dstProp.Unit = srcProp.Unit;
			dstProp.Constant = srcProp.Constant;
		}
		// Helfermethoden
		
		static private bool IsIcon (string name)
		{
			// For example, "logo.ICO" gives ".ICO", which matches ignoring case, while "logo"
			// gives an empty extension and returns false.
			string extension = Path.GetExtension (name);
			return string.Compare (".ico", extension, true) == 0;
		}
		static private MemoryStream ToMemoryStream (Stream stream)
		{
			// Reads the whole stream in 32 KB chunks; the source stream is left at its end and is
			// not disposed here.
			MemoryStream result = new MemoryStream ();
			int count;
			byte[] buffer = new byte[32768];
			while ((count = stream.Read (buffer, 0, buffer.Length)) > 0)
				result.Write (buffer, 0, count);
			// Rewinds to the start so the Icon or Image constructor reads from the first byte.
			result.Position = 0;
			return result;
		}
	}
}
