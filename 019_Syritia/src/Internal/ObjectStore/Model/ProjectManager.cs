/*
 * Keeps the list of projects open in a solution and routes creating, opening, closing and catalog
 * bookkeeping through it. Projects are matched by name without regard to case. Creating or opening
 * first looks up an IDac container for the archive and container name in the shared ObjectStore,
 * and builds and registers an XmlEngine when none exists. Both opening paths add the project to
 * the list before calling Open and take it out again if opening fails. Closing and removal take
 * projects off the list and hand their container to ObjectStore.UnregisterUnusedDac, and a catalog
 * removed from the solution is unregistered from every project here that uses it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syritia.Archive;
using Syritia.Components;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Data.File;

namespace Syritia.Internal.ObjectStore.Model
{
  public class ProjectManager : RootManager, System.Collections.Generic.IEnumerable<Project>
  {
    /// <summary>
    /// Holds projects in insertion order; Count, both indexers, First and enumeration all read this
    /// list directly, so index 0 is the earliest added project still present.
    /// </summary>
    private List<Project> projects = new List<Project>();

    internal ProjectManager(Solution solution) : base(solution)
    {
      // Subscribes for the manager's lifetime so that a catalog removed from the solution is also
      // unregistered from the projects held here.
      solution.CatalogRemoved += new EventHandler<Syritia.ObjectStore.Model.CatalogEventArgs>(Solution_CatalogRemoved);
    }

    public Project CreateProject(IArchive archive, string containerName, string projectName)
    {
      if (archive == null) { throw new ArgumentNullException("archive"); }
      if (containerName == null) { throw new ArgumentNullException("containerName"); }
      if (projectName == null) { throw new ArgumentNullException("projectName"); }

      // The name check ignores case, so creating "Plant" while "PLANT" is open throws
      // ProjectAlreadyLoaded.
      if (this.Contains(projectName))
      {
        throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture, ModelResources.ProjectAlreadyLoaded, projectName));
      }
      // Reuses a container already registered for this archive and name; only when none exists is
      // a new XmlEngine created, initialised with Create and registered, so that later calls find
      // it.
      IDac container = this.ObjectStore.GetDac(archive, containerName);
      if (container == null)
      {
        container = new XmlEngine(new Builder(this.ObjectStore));
        container.Create(archive, containerName);
        this.ObjectStore.RegisterDac(container);
      }
      // The project is added to the list only after ObjectManager.CreateProject returns, so a
      // failure there leaves the list unchanged.
      Project project = this.ObjectManager.CreateProject(typeof(Project), projectName, container);
      projects.Add(project);
      return project;
    }

    public Project OpenProject(IDac container, string projectName)
    {
      if (container == null) { throw new ArgumentNullException("container"); }
      if (projectName == null) { throw new ArgumentNullException("projectName"); }

      // The container is registered before the name check, so it is registered even when an
      // already open project of that name is returned.
      this.ObjectStore.RegisterDac(container);
      Project project;
      if (Contains(projectName))
      {
        // An open project of that name is returned as it is; the given container is not asked for
        // it.
        project = this[projectName];
      }
      else
      {
        project = (Project)container.GetRoot(projectName);
        // A missing root throws before the try block, so nothing has been added that would need
        // rolling back.
        if (project == null)
        {
          throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture, ModelResources.ProjectDoesnotExist, projectName));
        }

        try
        {
          // The project is listed before Open runs, so the manager already finds it by name while
          // Open executes; the catch block undoes this.
          projects.Add(project);
          project.Open();
        }
        catch (Exception exc)
        {
          // Removing by name finds the entry added above; OnOpenProjectFailed then lets
          // ObjectManager react before the error is rethrown with the original as its inner
          // exception.
          if (Contains(projectName))
          {
            projects.Remove(this[projectName]); // den hinzugefügten Prozess, wieder entfernen!
          }
          if (project != null)
          {
            ObjectManager.OnOpenProjectFailed(project);
          }

          throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture, ModelResources.OpenProjectFailed, projectName), exc);
        }
      }
      return project;
    }

    public Project OpenProject(IArchive archive, string containerName, string projectName, Version expectedVersion)
    {
      if (archive == null) { throw new ArgumentNullException("archive"); }
      if (containerName == null) { throw new ArgumentNullException("containerName"); }
      if (projectName == null) { throw new ArgumentNullException("projectName"); }

      Project project = null;
      if (!this.Contains(projectName))
      {
        // The lookup runs outside the try block, so only failures after it trigger the rollback
        // below.
        IDac container = this.ObjectStore.GetDac(archive, containerName);
        try
        {
          if (container == null)
          {
            container = new XmlEngine(archive, containerName, new Builder(this.ObjectStore));
            this.ObjectStore.RegisterDac(container);
          }
          project = (Project)container.GetRoot(projectName);
          // prfen, ob die geladene Version mit der erwarteten bereinstimmt
          Version actualVersion = project.Version;
          // On a fresh load a version mismatch only writes a trace warning and loading continues,
          // and a null version on either side skips the check. Example: expected 2.0 and loaded
          // 1.5 give a warning, and the 1.5 project is still returned.
          if (actualVersion != null && expectedVersion != null && actualVersion != expectedVersion)
          {
            Syritia.ObjectStore.Tracing.TraceWarning(string.Format(CultureInfo.CurrentCulture, ModelResources.ProjectVersionConflict, projectName, expectedVersion, actualVersion));
          }
          projects.Add(project);
          project.Open();
        }
        catch (Exception exc)
        {
          if (Contains(projectName))
          {
            projects.Remove(this[projectName]); // den hinzugefügten Prozess, wieder entfernen!
          }
          if (project != null)
          {
            ObjectManager.OnOpenProjectFailed(project);
          }

          // The rollback also hands the container, possibly the one just created, to
          // UnregisterUnusedDac before the wrapped exception is thrown.
          ObjectStore.UnregisterUnusedDac(container); // unwichtig, wohl aber Fehlermeldung anzeigen
          throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture, ModelResources.OpenProjectFailed, projectName), exc);
        }
      }
      else
      {
        project = this[projectName];
        // For a project that is already open, the same mismatch is an error rather than a warning,
        // unless either version is null.
        if (project.Version != null && expectedVersion != null && project.Version != expectedVersion)
        {
          throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture, ModelResources.ProjectVersionConflict, project.DisplayName, project.Version, expectedVersion));
        }
      }

      return project;
    }

    #region Contains

    /// <summary>
    /// Den Project mit dem angegebenen Namen einbeziehen?
    /// </summary>
    /// <param name="projectName">Name des Projects</param>
    /// <returns>true, falls enthalten, sonst false</returns>
    public bool Contains(string projectName)
    {
      foreach (Project project in projects)
      {
        // OrdinalIgnoreCase compares characters without culture rules, so "Test" matches "TEST"
        // whatever the current culture is.
        if (string.Compare(project.Name, projectName, StringComparison.OrdinalIgnoreCase) == 0)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Den Project einbeziehen?
    /// </summary>
    /// <param name="project">Project-Instanz</param>
    /// <returns>True, falls enthalten, sonst false</returns>
    public bool Contains(Project project)
    {
      // Uses the list's default equality, unlike the name-based overload above.
      return projects.Contains(project);
    }
    #endregion

    #region Indexer, IndexOf
    public Project this[string name]
    {
      get
      {
        // Returns the first case-insensitive match, or null when there is none, instead of
        // throwing.
        foreach (Project project in projects)
        {
          if (string.Compare(project.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
            return project;
        }
        return null;
      }
    }

    public Project this[int index]
    {
      // An out-of-range index throws ArgumentOutOfRangeException from the list.
      get { return projects[index]; }
    }

    public int IndexOf(Project project)
    {
      return projects.IndexOf(project);
    }
    #endregion

    #region Catalog

    /// <summary>
    /// Ermittelt, ob es Projekte mit referenzierten Katalogen gibt.
    /// </summary>
    /// <param name="catalog">Der Katalog, dessen Nutzung ggf. geprft werden soll.</param>
    /// <returns>true, wenn es Projekte gibt, die den angegebenen Katalog nutzen, sonst false.</returns>
    public bool IsUsingCatalog(Catalog catalog)
    {
      bool result = false;
      foreach (Project project in projects)
      {
        if (project.IsUsingCatalog(catalog))
        {
          result = true;
          break;
        }
      }
      return result;
    }

    /// <summary>
    /// Ermittelt alle Projekte, die einen bestimmten Katalog referenzieren.
    /// </summary>
    /// <param name="catalog">Der Katalog, dessen Nutzung ggf. geprft werden soll.</param>
    /// <returns>Die Projekte, die den angegebenen Katalog nutzen.</returns>
    public ICollection<Project> GetCatalogUsers(Catalog catalog)
    {
      // Returns a new list, so callers may change it without affecting the projects held here.
      List<Project> result = new List<Project>();
      foreach (Project project in projects)
      {
        if (project.IsUsingCatalog(catalog))
        {
          result.Add(project);
        }
      }
      return result;
    }
    #endregion

    #region Close
    internal void Close()
    {
      // Iterates a copy because closing a project may take it off the list, as OnProjectClosed
      // does, and changing a list during its own enumeration would throw.
      foreach (Project project in projects.ToArray())
      {
        project.Close();
      }
    }

    internal void OnProjectClosed(Project project)
    {
      projects.Remove(project);
      // Unlike OnProjectRemoved, this removes the project and unregisters its container without
      // first checking that the project is listed.
      if (project.Container != null)
        ObjectStore.UnregisterUnusedDac(project.Container);
    }

    internal void OnProjectRemoved(Project project)
    {
      // The membership check means a second call for the same project does nothing.
      if (projects.Contains(project))
      {
        projects.Remove(project);
        if (project.Container != null)
          ObjectStore.UnregisterUnusedDac(project.Container);
      }
    }
    #endregion

    #region Validation
    internal void Validate(ValidationReport report)
    {
      foreach (Project project in projects)
      {
        if (project == null) { report.ReportError(this, "Contains an invalid project (null reference)!"); }
      }
    }
    #endregion

    #region Serialization
    internal System.Collections.Generic.IDictionary<string, Syritia.ObjectStore.Model.IProject> AsDictionary()
    {
      Dictionary<string, Syritia.ObjectStore.Model.IProject> dict = new Dictionary<string, Syritia.ObjectStore.Model.IProject>();
      foreach (Project project in projects)
      {
        // Dictionary.Add throws on a repeated key, and the keys use the default case-sensitive
        // comparer, unlike Contains.
        dict.Add(project.Name, project);
      }
      return dict;
    }

    internal void Remove(Syritia.ObjectStore.Model.IProject project)
    {
      projects.Remove((Project)project);
    }
    #endregion

    private void Solution_CatalogRemoved(object sender, Syritia.ObjectStore.Model.CatalogEventArgs e)
    {
      // The cast expects the event to carry this assembly's Catalog type; any other IProject-side
      // implementation throws InvalidCastException.
      Catalog catalog = (Catalog)e.Catalog;
      foreach (Project project in projects)
      {
        if (project.IsUsingCatalog(catalog))
        {
          project.UnregisterCatalog(catalog);
        }
      }
    }

    #region IEnumerable

    public IEnumerator<Project> GetEnumerator()
    {
      return projects.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return projects.GetEnumerator();
    }

    public int Count
    {
      get { return projects.Count; }
    }

    public Project First
    {
      get
      {
        // Returns null for an empty list instead of throwing, and otherwise the element at index
        // 0.
        System.Collections.IEnumerator enumerator = projects.GetEnumerator();
        if (!enumerator.MoveNext())
          return null;
        return enumerator.Current as Project;
      }
    }
    #endregion
  }
}
