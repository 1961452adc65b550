/*
 * Exposes an ISolution through a MarshalByRefObject. Every getter forwards to the wrapped solution
 * when it is called, so results follow the solution's current state. Every member that would
 * create, open, save, close or change the solution throws NotSupportedException instead.
 * GetMetadata is the one member not declared on ISolution; it reaches metadata only when the
 * wrapped object also offers it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syritia.Components;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
  /// <summary>
  /// Public Proxy class for the <see cref="ISolution"/> interface. It reads the solution and hands
  /// its roots on as proxies; changing the solution is not supported through it.
  /// </summary>
  public class RSolution : MarshalByRefObject, ISolution
  {
    /// <summary>
    /// Never null after construction; all read members go through it.
    /// </summary>
    private readonly ISolution solution;

    internal RSolution(ISolution solution)
    {
      if (solution == null)
        throw new ArgumentNullException("solution");
      this.solution = solution;
    }

    public SolutionStates State
    {
      get { return solution.State; }
    }

    public SolutionType SolutionType
    {
      get { return solution.SolutionType; }
    }

    public bool IsOpen
    {
      get { return solution.IsOpen; }
    }

    public bool IsDirty
    {
      get { return solution.IsDirty; }
    }

    public string Name
    {
      get { return solution.Name; }
    }

    public string DisplayName
    {
      get { return solution.DisplayName; }
      // The message is the setter's accessor method name, matching the pattern below where each
      // refused member names itself.
      set { throw new NotSupportedException("set_DisplayName"); }
    }

    public string ConnectionString
    {
      get { return solution.ConnectionString; }
    }

    public IList<CultureInfo> Languages
    {
      // Copies the languages into a new list on each call and wraps it read-only, so adding to the
      // result throws NotSupportedException. A list already handed out does not change when the
      // solution's languages change later.
      get { return new List<CultureInfo>(solution.Languages).AsReadOnly(); }
    }

    public IDictionary<string, ICatalog> Catalogs
    {
      // Unlike Languages, the dictionary is passed on exactly as the solution returns it, without
      // a read-only copy.
      get { return solution.Catalogs; }
    }

    public IDictionary<string, ILexicon> Lexicons
    {
      get { return solution.Lexicons; }
    }

    public IDictionary<string, IProject> Projects
    {
      get { return solution.Projects; }
    }

    public ICatalog WorkingCatalog
    {
      get { return solution.WorkingCatalog; }
    }

    public ILexicon WorkingLexicon
    {
      get { return solution.WorkingLexicon; }
    }

    public IProject WorkingProject
    {
      get { return solution.WorkingProject; }
    }

    /// <summary>
    /// The metadata of the solution, if it keeps any.
    /// </summary>
    public ISolutionInfo GetMetadata()
    {
      // The as cast gives null when the solution does not implement ISolutionInfoService, so the
      // method returns null instead of throwing.
      ISolutionInfoService service = solution as ISolutionInfoService;
      // Calls the parameterless overload, which asks for the metadata of the open solution rather
      // than of a named solution file.
      return service == null ? null : service.GetMetadata();
    }

    public bool Contains(CultureInfo culture)
    {
      return solution.Contains(culture);
    }

    /// <summary>
    /// From here to the end of the class, each member throws NotSupportedException whose message is
    /// its own name. For example, calling Save fails with the message "Save".
    /// </summary>
    public ICatalog AddCatalog(string filename)
    {
      throw new NotSupportedException("AddCatalog");
    }

    public ICatalog CreateCatalog(string name, CatalogMode mode)
    {
      throw new NotSupportedException("CreateCatalog");
    }

    public void RemoveCatalog(ICatalog catalog)
    {
      throw new NotSupportedException("RemoveCatalog");
    }

    public ILexicon AddLexicon(string filename)
    {
      throw new NotSupportedException("AddLexicon");
    }

    public IProject CreateProject(string name)
    {
      throw new NotSupportedException("CreateProject");
    }

    public void RemoveProject(IProject project)
    {
      throw new NotSupportedException("RemoveProject");
    }

    public void New(string connectionString)
    {
      throw new NotSupportedException("New");
    }

    public void NewCatalog(string connectionString)
    {
      throw new NotSupportedException("NewCatalog");
    }

    public void NewClipboard(string connectionString)
    {
      throw new NotSupportedException("NewClipboard");
    }

    public void NewLexicon(string connectionString)
    {
      throw new NotSupportedException("NewLexicon");
    }

    public void Open(string connectionString)
    {
      throw new NotSupportedException("Open");
    }

    public void Save()
    {
      throw new NotSupportedException("Save");
    }

    public void SaveAs(string connectionString)
    {
      throw new NotSupportedException("SaveAs");
    }

    public void Close()
    {
      throw new NotSupportedException("Close");
    }

    public void AddLanguage(CultureInfo culture)
    {
      throw new NotSupportedException("AddLanguage");
    }
  }
}
