using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Syritia.Archive;
using Syritia.Components;
using Syritia.Internal.Archive;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Data.File;
using Syritia.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.Model
{
  /// <summary>
  /// Holds the catalogs loaded into one solution, the project catalog and the clipboard among
  /// them; names are matched case-insensitively, as for projects.
  /// </summary>
  public class CatalogManager : RootManager, IEnumerable<Catalog>
  {
    /// <summary>The name of the catalog that holds a project's own module types.</summary>
    internal const string ProjectCatalogName = "ProjectCatalog";

    /// <summary>The name of the catalog that copied objects go to.</summary>
    internal const string ClipboardName = "Clipboard";

    private List<Catalog> catalogs = new List<Catalog>();
    private Catalog projectCatalog;
    private Catalog clipboard;
    private IArchive clipboardArchive;
    private string clipboardPath;

    internal CatalogManager(Solution solution) : base(solution)
    {
    }

    public int Count
    {
      get { return catalogs.Count; }
    }

    /// <summary>The first catalog, or null.</summary>
    public Catalog First
    {
      get { return catalogs.Count == 0 ? null : catalogs[0]; }
    }

    /// <summary>The catalog local to the solution, or null when the solution has none.</summary>
    public Catalog ProjectCatalog
    {
      get { return projectCatalog; }
    }

    /// <summary>The catalog that copied objects go to, or null.</summary>
    public Catalog Clipboard
    {
      get { return clipboard; }
    }

    #region Create, Open

    public Catalog CreateCatalog(IArchive archive, string containerName, string catalogName, CatalogMode mode)
    {
      if (archive == null) { throw new ArgumentNullException("archive"); }
      if (containerName == null) { throw new ArgumentNullException("containerName"); }
      if (catalogName == null) { throw new ArgumentNullException("catalogName"); }

      if (this.Contains(catalogName))
      {
        throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture, ModelResources.CatalogAlreadyLoaded, catalogName));
      }

      // Reuses a container already registered for this archive and name, as projects do.
      IDac container = this.ObjectStore.GetDac(archive, containerName);
      if (container == null)
      {
        container = new XmlEngine(new Builder(this.ObjectStore));
        container.Create(archive, containerName);
        this.ObjectStore.RegisterDac(container);
      }

      try
      {
        Catalog catalog = this.ObjectManager.CreateCatalog(typeof(Catalog), catalogName, mode, container);
        catalogs.Add(catalog);
        return catalog;
      }
      catch (Exception exc)
      {
        this.ObjectStore.UnregisterUnusedDac(container);
        throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture, ModelResources.CreateCatalogFailed, catalogName), exc);
      }
    }

    public Catalog OpenCatalog(IArchive archive, string containerName, string catalogName)
    {
      return OpenCatalog(archive, containerName, catalogName, null);
    }

    /// <summary>
    /// A loaded catalog is returned as it is; a version mismatch of a catalog read from the
    /// archive is only logged, of a loaded one it throws.
    /// </summary>
    public Catalog OpenCatalog(IArchive archive, string containerName, string catalogName, Version expectedVersion)
    {
      if (archive == null) { throw new ArgumentNullException("archive"); }
      if (containerName == null) { throw new ArgumentNullException("containerName"); }
      if (catalogName == null) { throw new ArgumentNullException("catalogName"); }

      Catalog catalog = this[catalogName];
      if (catalog != null)
      {
        if (catalog.Version != null && expectedVersion != null && catalog.Version != expectedVersion)
        {
          throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture, ModelResources.CatalogVersionConflict, catalog.DisplayName, catalog.Version, expectedVersion));
        }
        return catalog;
      }

      IDac container = this.ObjectStore.GetDac(archive, containerName);
      try
      {
        if (container == null)
        {
          container = new XmlEngine(archive, containerName, new Builder(this.ObjectStore));
          this.ObjectStore.RegisterDac(container);
        }

        catalog = container.GetRoot(catalogName) as Catalog;
        if (catalog == null)
        {
          throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture, ModelResources.CatalogDoesnotExist, catalogName));
        }

        Version actualVersion = catalog.Version;
        if (actualVersion != null && expectedVersion != null && actualVersion != expectedVersion)
        {
          Syritia.ObjectStore.Tracing.TraceWarning(string.Format(CultureInfo.CurrentCulture, ModelResources.CatalogVersionConflict, catalogName, expectedVersion, actualVersion));
        }

        catalogs.Add(catalog);
        catalog.Open();
        return catalog;
      }
      catch (Exception exc)
      {
        if (catalog != null)
        {
          catalogs.Remove(catalog);
          ObjectManager.OnOpenCatalogFailed(catalog);
        }
        ObjectStore.UnregisterUnusedDac(container);
        throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture, ModelResources.OpenCatalogFailed, catalogName, archive.DataSource), exc);
      }
    }

    /// <summary>
    /// Opens the project catalog from the solution's archive, or creates it there.
    /// </summary>
    internal Catalog CreateProjectCatalog()
    {
      if (projectCatalog == null)
      {
        IArchive archive = Solution.Archive;
        if (archive == null)
          return null;

        projectCatalog = archive.FolderExists(ProjectCatalogName)
          ? OpenCatalog(archive, ProjectCatalogName, ProjectCatalogName)
          : CreateCatalog(archive, ProjectCatalogName, ProjectCatalogName, CatalogMode.Standard);
      }
      return projectCatalog;
    }

    /// <summary>
    /// Creates the clipboard: a catalog of the mode Clipboard in an archive of its own, a
    /// directory in the temporary folder that goes away with the clipboard.
    /// </summary>
    internal Catalog CreateClipboard()
    {
      if (clipboard == null)
      {
        string path = Path.Combine(Path.GetTempPath(), "Syritia.Clipboard." + Guid.NewGuid().ToString("N"));
        FlatArchive archive = new FlatArchive();
        archive.Create(path);
        clipboardArchive = archive;
        clipboardPath = path;
        clipboard = CreateCatalog(archive, ClipboardName, ClipboardName, CatalogMode.Clipboard);
      }
      return clipboard;
    }

    #endregion

    #region Contains, Indexer, IndexOf

    public bool Contains(string catalogName)
    {
      return this[catalogName] != null;
    }

    public bool Contains(Catalog catalog)
    {
      return catalogs.Contains(catalog);
    }

    /// <summary>
    /// Returns null instead of throwing when no catalog has the name.
    /// </summary>
    public Catalog this[string name]
    {
      get
      {
        foreach (Catalog catalog in catalogs)
        {
          if (string.Compare(catalog.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
            return catalog;
        }
        return null;
      }
    }

    public Catalog this[int index]
    {
      get { return catalogs[index]; }
    }

    public int IndexOf(Catalog catalog)
    {
      return catalogs.IndexOf(catalog);
    }

    #endregion

    #region Catalog users

    /// <summary>The catalogs that use the catalog.</summary>
    public ICollection<Catalog> GetCatalogUsers(Catalog catalog)
    {
      List<Catalog> result = new List<Catalog>();
      foreach (Catalog user in catalogs)
      {
        if (user != catalog && user.IsUsingCatalog(catalog))
          result.Add(user);
      }
      return result;
    }

    #endregion

    #region Remove, Close

    internal void Remove(Catalog catalog)
    {
      if (catalog == null) { throw new ArgumentNullException("catalog"); }

      if (catalogs.Contains(catalog))
      {
        catalog.Close();
        OnCatalogRemoved(catalog);
      }
    }

    internal void Close()
    {
      // Iterates a copy because Close calls back into OnCloseCatalog, which removes from the list.
      foreach (Catalog catalog in catalogs.ToArray())
      {
        catalog.Close();
      }
      catalogs.Clear();
      projectCatalog = null;
      clipboard = null;

      if (clipboardArchive != null)
      {
        // Closing the clipboard catalog may have closed its archive already.
        clipboardArchive.Close();
        clipboardArchive.Delete(clipboardPath);
        clipboardArchive = null;
      }
    }

    internal void OnCloseCatalog(Catalog catalog)
    {
      catalogs.Remove(catalog);
      if (catalog == projectCatalog)
        projectCatalog = null;
      if (catalog.Container != null)
        ObjectStore.UnregisterUnusedDac(catalog.Container);
    }

    /// <summary>
    /// Does nothing for a catalog not in the list, so the container is not unregistered twice.
    /// </summary>
    internal void OnCatalogRemoved(Catalog catalog)
    {
      if (catalogs.Contains(catalog))
      {
        OnCloseCatalog(catalog);
      }
    }

    #endregion

    #region Validation

    internal void Validate(ValidationReport report)
    {
      foreach (Catalog catalog in catalogs)
      {
        if (catalog == null) { report.ReportError(this, "Contains an invalid catalog (null reference)!"); }
      }
    }

    #endregion

    internal IDictionary<string, ICatalog> AsDictionary()
    {
      Dictionary<string, ICatalog> dict = new Dictionary<string, ICatalog>();
      foreach (Catalog catalog in catalogs)
      {
        dict.Add(catalog.Name, catalog);
      }
      return dict;
    }

    public IEnumerator<Catalog> GetEnumerator()
    {
      return catalogs.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
