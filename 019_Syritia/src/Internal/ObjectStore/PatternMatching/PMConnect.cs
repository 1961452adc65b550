using System.Windows.Forms;
using System.Collections.Generic;
using System.Resources;
using System;

using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.Internal.ObjectStore;
using Syritia.Internal.ObjectStore.PatternMatching.Events;

using encoway.pmcaf.PatternMatcher;
using AutomationFramework.PMCAF;
using Syritia.ObjectStore.PatternMatching;

namespace Syritia.Internal.ObjectStore.PatternMatching
{
  /// <summary>
  /// This component adds pattern matching capabilities to the repository.
  /// Therefore query expressions act as the source for matches and requests
  /// the access schema component to perform the pattern matching using all
  /// objects of the repository. Whenever the pattern matcher finds matches,
	/// the component fires match and unmatch events (if they are wired). 
	/// </summary>
  public class PMConnect : ITriggerCheck
  {
    /// <summary>
    /// Underlying object store.
    /// </summary>
    protected Syritia.ObjectStore.IObjectStore store;
    /// <summary>
    /// root element determining the focus for pattern matching.
    /// Pattern matching is limited to objects of this subtree.
    /// </summary>
    protected Syritia.ObjectStore.Model.IObject element;
    /// <summary>
    /// pattern matcher engine. It uses the model of the access schema concept
    /// to perform pattern matching.
    /// </summary>
    protected AutomationFramework.PMCAF.PMConnect pm;
    /// <summary>
    /// Callback for pattern matcher event "Match" needed for delegating
    /// to the outside world.
    /// </summary>
    protected AutomationFramework.PMCAF.MatchEventHandler matchHandler;
    /// <summary>
    /// Callback for pattern matcher event "Unmatch" needed for delegating
    /// to the outside world.
    /// </summary>
    protected AutomationFramework.PMCAF.MatchEventHandler unmatchHandler;
    /// <summary>
    /// List of elements removed in a ObjectStore.Changed event.
    /// During processing of the event, this list is extended by objects
    /// that are removed as part of the original matching. Objects this
    /// list are not handled as removed afterwards.
    /// </summary>
    protected List<IObject> reallyRemoved;

    /// <summary>
    /// Resource manager for strings
    /// </summary>
    protected static ResourceManager rm;

    
    /// <summary>
    /// for error display
    /// </summary>
    private IMessageHandler messageHandler;

		/// <summary>
		/// Sets the external updater.
		/// </summary>
		/// <value>The updater.</value>
    public IExternalUpdater Updater
    {
      set
      {
        updater = value;
      }
      get 
      {
        return updater;
      }
    }

     /// <summary>
    /// for error display
    /// </summary>
    protected IMessageHandler MessageHandler
    {
      set
      {
        messageHandler = value;
      }
      get 
      {
        return messageHandler;
      }
    }

    #region Properties
    /// <summary>
    /// Defines if PM should be active
    /// </summary>
    public bool Active
    {
      get
      {
        return pm.Active;
      }
      set
      {
        pm.Active = value;
      }
    }

    /// <summary>
    /// Get the object, the pattern matcher is initialized with.
    /// </summary>
    public Syritia.ObjectStore.Model.IObject AutomationObject
    {
      get
      {
        return element;
      }
    }

    /// <summary>
    /// Gives access to the PatternMatcher instance being wrapped.
    /// </summary>
    public AutomationFramework.PMCAF.PMConnect PMConnector
    {
      get
      {
        return pm;
      }
    }

    #endregion

    #region Events

    /// <summary>
    /// The observers that are notified when matching object networks are found. 
    /// </summary>
    public event Events.MatchEventHandler Match;

    /// <summary>
    /// The observers that are notified when previously matching object networks are not matching any more.
    /// </summary>
    public event Events.MatchEventHandler Unmatch;
    #endregion

    #region Lists to fill ObjectStore.Changed event
    /// <summary>
    /// List of changed objects to fill ObjectStore.Changed event infrastructure.
    /// </summary>
    protected List<IObject> changed=new List<IObject>();
    /// <summary>
    /// All changed objects
    /// </summary>
    protected List<IObject> allChanged = new List<IObject>();

    /// <summary>
    /// List of created objects to fill ObjectStore.Changed event infrastructure.
    /// </summary>
    protected List<IObject> created=new List<IObject>();
    /// <summary>
    /// List of removed objects to fill ObjectStore.Changed event infrastructure.
    /// </summary>
    protected List<IObject> removed=new List<IObject>();
    /// <summary>
    ///List of objects removed but on which triggers are present. Those objects
    ///are treated as changed and triggers are fired. After handling them they are
    ///really removed.
    /// </summary>
    protected List<IObject> removedToRecheck=new List<IObject>();
    /// <summary>
    /// List of objects removed but matched for explicit removal checks
    /// </summary>
    protected ICollection<IObject> removalChecks=new List<IObject>();
    /// <summary>
    /// List of objects really changed.
    /// </summary>
    protected ICollection<IObject> lastchanged=new List<IObject>();    
    #endregion

    #region 3rd party updaters
    /// <summary>
    /// The external updater querying changed, removed, and added objects.
    /// </summary>
    protected IExternalUpdater updater;

    #endregion

    #region Public Methods
    
    /// <summary>
    /// Default constructor.
    /// </summary>
    public PMConnect()
    {
    }
    /// <summary>
    /// Constructor with specification of the model
    /// </summary>
    /// <param name="objStore">Underlying object store</param>
    public PMConnect(IObjectStore objStore)
    {
      store=objStore;
      pm=new AutomationFramework.PMCAF.PMConnect();
      // create local callback handlers linking  
      // inside events to outside events
      matchHandler=new AutomationFramework.PMCAF.MatchEventHandler(OnPMMatch);
      unmatchHandler=new AutomationFramework.PMCAF.MatchEventHandler(OnPMUnmatch);
      // attach local handlers
      pm.OnMatch+=matchHandler;
      pm.OnUnmatch+=unmatchHandler;
      // Subscribed after the engine handlers are attached, so a store change can never reach a
      // matcher whose match events are still unwired.
      store.ObjectStoreChanged+=new EventHandler<ObjectStoreChangeEventArgs>(store_ObjectStoreChanged);
      // The resource manager is static and created only once, by the first instance; later
      // instances share it and GetString relies on it being set.
      if(rm==null)
        rm = new ResourceManager("Syritia.Internal.ObjectStore.PatternMatching.Strings", 
                                          typeof(PMConnect).Assembly);
    }
    /// <summary>
    /// Returns the StringTableHandle of this component
    /// </summary>
    [Obsolete("The PMConnect component does not use the LanguageManager anymore. The string handle property will always return -1")]
    public long StringTableHandle
    {
      get
      {
        return -1;
      }
    }

    /// <summary>
    /// Return the string translated by the StringTable in the current language
    /// </summary>
    /// <param name="resourceID">ID of the string</param>
    /// <returns>The translated string></returns>
    public string GetString(string resourceID)
    {
      // Returns whatever the shared resource manager yields for the ID; an unknown ID is not
      // turned into an error here.
      return PMConnect.rm.GetString(resourceID);
    }
    /// <summary>
    /// Return the string translated by the StringTable in the current language
    /// </summary>
    /// <param name="resourceID">ID of the string</param>
    /// <param name="list">list of arguments in the string</param>
    /// <returns>The translated string></returns>
    public string GetString(string resourceID, params string[] list)
    {
      // The resource text is used as a composite format string, so placeholders such as {0} are
      // filled from list in order.
      return String.Format(PMConnect.rm.GetString(resourceID), list);
    }

    /// <summary>
    /// Writes the string as error message to the message handler
    /// </summary>
    /// <param name="err">The message to write</param>
    public void SendError(string err)
    {
      if(messageHandler!=null)
        messageHandler.WriteError(err);
    }

    /// <summary>
    /// Writes the string as warning to the message handler
    /// </summary>
    /// <param name="warn">The message to write</param>
    public void SendWarning(string warn)
    {
      if(messageHandler!=null)
        messageHandler.WriteWarning(warn);
    }

    /// <summary>
    /// Writes the string as information to the message handler
    /// </summary>
    /// <param name="info">The message to write</param>
    public void SendInfo(string info)
    {
      if(messageHandler!=null)
        messageHandler.WriteInformation(info);
    }

    /// <summary>
    /// Stores the focus root, hooks every triggered pattern of every condition to this component,
    /// then loads the whole subtree of the root into the engine. The cast in the loop assumes every
    /// condition is an IRetrievalQuery.
    /// </summary>
    public virtual void Initialize(Syritia.ObjectStore.Model.IObject element,
                                   System.Collections.ICollection conditions)
    {
      this.element=element;
      foreach(IRetrievalQuery query in conditions)
      {
				InitializeQuery(query);
      }
      // Triggers must already point at this component when the engine first evaluates the
      // conditions, so this runs after the hook loop.
      pm.Initialize(InitInstances(element),conditions);
    }

    /// <summary>
    /// Initializes pattern matcher with a given expression.
    /// </summary>
    /// <param name="q">Retrieval query</param>
    protected void InitializeQuery(IRetrievalQuery q)
    {
      foreach(IQueryElement el in q.Elements)
      {
        InitializeQueryElement(el);
	    }    
    }

    /// <summary>
    /// Only the query element itself and its direct pattern elements receive the trigger check;
    /// nested patterns below that level are not visited.
    /// </summary>
    private void InitializeQueryElement(IQueryElement p)
    {
      if(p is ITriggeredPattern)
      {
        ((ITriggeredPattern)p).Check=this;
      }
      if(p is IPattern)
      {
        foreach(IPatternElement el in ((IPattern)p).Elements)
        {
          if(el is ITriggeredPattern)
          {
            ((ITriggeredPattern)el).Check=this;
          }
        }
      }
    }

    /// <summary>
    /// Collects all subelements of element recursively
    /// </summary>
    /// <param name="root">subtree root</param>
    /// <returns>list of all objects of the subtree</returns>
    protected virtual System.Collections.ICollection InitInstances(Syritia.ObjectStore.Model.IObject root)
    {
      List<Syritia.ObjectStore.Model.IObject> list=new List<Syritia.ObjectStore.Model.IObject>();
      AddInstances(root, list);
      return list;
    }

    /// <summary>
    /// Adds a subtree to the given list
    /// </summary>
    /// <param name="root">subtree root</param>
    /// <param name="list">list to add objects</param>
    protected void AddInstances(Syritia.ObjectStore.Model.IObject root,IList<IObject> list)
    {
      // The root comes before its children, giving a depth-first pre-order list; no duplicate
      // check is made, so an object reachable twice is listed twice.
      list.Add(root);
      if(root is IComposite)
      {
        foreach(Syritia.ObjectStore.Model.IObject child in ((IComposite)root).Children)
        {
          AddInstances(child,list);
        }
      }
    }

    /// <summary>
    /// Removes all items in the working list of the pattern matcher
    /// </summary>
    public void ClearInstances()
    {
      pm.ClearInstances();
    }

    /// <summary>
    /// Is the object added by the previous transaction?
    /// </summary>
    /// <param name="obj">object</param>
    /// <returns>true when added</returns>
    public bool IsAdded(Syritia.ObjectStore.Model.IObject obj)
    {
      return created.Contains(obj);
    }

    /// <summary>
    /// Is the object removed by the previous transaction
    /// </summary>
    /// <param name="obj">object</param>
    /// <returns>true when removed</returns>
    public bool IsRemoved(Syritia.ObjectStore.Model.IObject obj)
    {
      // Before the first update reallyRemoved is null, so every object counts as not removed.
      return (reallyRemoved!=null)&&reallyRemoved.Contains(obj);
    }

    /// <summary>
    /// Is the object changed by the previous transaction
    /// </summary>
    /// <param name="obj">object</param>
    /// <returns>true when changed</returns>
    public bool IsChanged(Syritia.ObjectStore.Model.IObject obj)
    {
      return changed.Contains(obj);
    }
    #endregion

    #region Events

    /// <summary>
    /// Reacts to an ObjectStore.Changed event by updating the pattern matcher
    /// </summary>
    /// <param name="sender">sender of the event</param>
    /// <param name="e">event arguments</param>
    protected virtual void store_ObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
    {
      UpdateObjectLists(e);
      // The engine receives the lists built for this event; they stay in place until the next
      // update clears them.
      pm.ContentsChanged(created,changed,removed);
    }

    /// <summary>
    /// Update object list from the given object store event
    /// </summary>
    /// <param name="e">object store change event arguments</param>
    /// <returns>true if there are changes</returns>
    protected virtual bool UpdateObjectLists(ObjectStoreChangeEventArgs e)
    {
      return UpdateObjectLists(e.CreatedObjects,e.ChangedObjects,e.RemovedObjects,e.OverriddenObjects);
    }


    /// <summary>
    /// Update object list from the given object store event
    /// </summary>
    /// <param name="createdObjects">objects created</param>
    /// <param name="changedObjects">objects changed</param>
    /// <param name="removedObjects">objects removed</param>
    /// <param name="overriddenObjects">objects commited when overridden</param>
    /// <returns>true if there are changes</returns>
    protected virtual bool UpdateObjectLists(IEnumerable<IObject> createdObjects, 
                                             IEnumerable<IObject> changedObjects,
                                             IEnumerable<IObject> removedObjects,
                                             IDictionary<IObject,IObject> overriddenObjects)
    {
      // before getting started: remove objects from removalChecks that very removed
      // they will be re-computed in each run and must not be kept
      HandleRemoveTriggerObjects(removedObjects);
      changed.Clear();
      allChanged.Clear();
      created.Clear();
      removed.Clear();
      // collect changes from this update: first created objects
      foreach(IObject obj in createdObjects) 
      {
        // Created objects outside the focus subtree are dropped; those inside are added together
        // with all their descendants.
        if(IsInFocus(obj))
          AddWithChildren(created,obj);
      }

      // handle changed objects
      foreach(IObject obj in changedObjects) 
      {
        // the object itself may have changed
        if(!changed.Contains(obj))
        {
          allChanged.Add(obj);
          if(IsInFocus(obj))
            changed.Add(obj);
        }
        // its container has changed for certain
        // propagate change event upward to object in focus
        for(IComposite p=obj.Parent;p!=null;p=p.Parent)
        {
          if(!changed.Contains(p))
            changed.Add(p);
          if(!allChanged.Contains(p))    
            allChanged.Add(p);
        }
      }
      // add overridden, so we can match overrides in OCL
      foreach( IObject obj in overriddenObjects.Values)
      {
        // Overridden values are added without a duplicate check, so an object can appear twice in
        // allChanged and changed.
        allChanged.Add(obj);
        if(IsInFocus(obj))
          changed.Add(obj);
      }
      // removed objects are added independent of focus
      foreach(IObject obj in removedObjects) 
      {
        // Removed objects are not filtered by focus, because a removed object may no longer have a
        // parent that links it to the focus root.
        if(!removed.Contains(obj))
          removed.Add(obj);
      }
      // add implicitly changed objects
      if(lastchanged!=null)
      {
        // Objects reported through AddCreationMatch, AddChangeMatch or a removal check are fed in
        // as changed once and then dropped below.
        foreach(IObject obj in lastchanged)
        {
          if(!changed.Contains(obj))
            changed.Add(obj);
        }
      }
      // add objects collected by updater
      if(updater!=null)
      {
        ICollection<IObject> updaterChanged=updater.Changed;
        ICollection<IObject> updaterRemoved=updater.Removed;
        ICollection<IObject> updaterCreated=updater.Created;
        foreach(IObject obj in updaterChanged)
        {
          if(!changed.Contains(obj))
            changed.Add(obj);
        }
        foreach(IObject obj in updaterRemoved)
        {
          if(!removed.Contains(obj))
            removed.Add(obj);
        }
        foreach(IObject obj in updaterCreated)
        {
          if(!created.Contains(obj))
            created.Add(obj);
        }
      }
      // Objects registered for removal checks are treated as changed in every update until they
      // are actually removed, so their triggers keep firing.
      if(removalChecks!=null)
      {
        foreach(IObject obj in removalChecks)
        {
          if(!changed.Contains(obj))
            changed.Add(obj);
        }
      }
      // empty list of really changed objects
      lastchanged.Clear();
      // initialize list of removed objects which are really gone
      // the objects created will stay here and are removed from it on demand
      reallyRemoved=new List<IObject>(removed);
      // remove all objects waiting for triggers because those are really created 
      foreach(IObject obj in this.RemovalsToIgnore)
      {
        if(removed.Contains(obj))
          removed.Remove(obj);
      }
      // return if there are changes
      return changed.Count+removed.Count+created.Count>0;
    }

    /// Adds an object to given list. Adds also all subobjects in order not
    /// to lose hierarchy knowledge. This is important for querying them
    /// after removal from the store!
    /// <param name="created">list changed</param>
    /// <param name="obj">object to add with all subobjects</param>
    protected void AddWithChildren(List<IObject> created,Syritia.ObjectStore.Model.IObject obj)
    {
      // The containment test prevents duplicates and stops the recursion for a subtree already
      // collected.
      if(!created.Contains(obj))
      {
        created.Add(obj);
        if(obj is IComposite)
        {
          foreach(Syritia.ObjectStore.Model.IObject child in ((IComposite)obj).Children)
          {
            AddWithChildren(created,child);
          }
        }
      }
    }

    /// <summary>
    /// Activates pattern matcher engine
    /// </summary>
    public void Activate()
    {
      Active=true;
    }

    /// <summary>
    /// Deactivates pattern matcher engine
    /// </summary>
    public void Deactivate()
    {
      Active=false;
    }

    /// <summary>
    /// Detaches all event handlers and destroys the pattern matcher engine.
    /// </summary>
    public virtual void Destroy()
    {
       // Removing a new delegate instance works because delegate equality compares target and
       // method.
       store.ObjectStoreChanged-=new EventHandler<ObjectStoreChangeEventArgs>(store_ObjectStoreChanged);
       pm.OnMatch-=matchHandler;
       pm.OnUnmatch-=unmatchHandler;
       pm.Destroy();
    }
    #endregion

    #region Pattern Matcher Events Infrastructure
    /// <summary>
    /// Propagates match event
    /// </summary>
    /// <param name="sender">sender of match event</param>
    /// <param name="e">match event arguments</param>
    /// <remarks>Copies match event arguments from encoway ones</remarks>
    protected internal virtual void OnPMMatch(object sender, AutomationFramework.PMCAF.MatchEventArgs e)
    {
      // Copies the engine's non-generic element collection into a typed array in enumeration
      // order; a non-IObject element throws InvalidCastException.
      Syritia.ObjectStore.Model.IObject[] elements=new Syritia.ObjectStore.Model.IObject[e.Elements.Count];
      System.Collections.IEnumerator en=e.Elements.GetEnumerator();
      for(int i=0;i<e.Elements.Count;i++)
      {
        en.MoveNext();
        elements[i]=(Syritia.ObjectStore.Model.IObject)en.Current;
      }
      Syritia.Internal.ObjectStore.PatternMatching.Events.MatchEventArgs acd=
        new Syritia.Internal.ObjectStore.PatternMatching.Events.MatchEventArgs(
        e.Query,elements);
      this.OnMatch(acd);
    }
    /// <summary>
    /// Propagates unmatch event
    /// </summary>
    /// <param name="sender">sender of unmatch event</param>
    /// <param name="e">unmatch event arguments</param>
    /// <remarks>Copies unmatch event arguments from encoway ones</remarks>
    protected internal virtual void OnPMUnmatch(object sender, AutomationFramework.PMCAF.MatchEventArgs e)
    {
      Syritia.ObjectStore.Model.IObject[] elements=new Syritia.ObjectStore.Model.IObject[e.Elements.Count];
      System.Collections.IEnumerator en=e.Elements.GetEnumerator();
      for(int i=0;i<e.Elements.Count;i++)
      {
        en.MoveNext();
        elements[i]=(Syritia.ObjectStore.Model.IObject)en.Current;
      }
      Syritia.Internal.ObjectStore.PatternMatching.Events.MatchEventArgs acd=
        new Syritia.Internal.ObjectStore.PatternMatching.Events.MatchEventArgs(
        e.Query,elements);
      this.OnUnmatch(acd);
    }

    /// <summary>
    /// Fire match event saving copy of event instance
    /// </summary>
    /// <param name="acd">match event arguments</param>
    protected virtual void OnMatch(Syritia.Internal.ObjectStore.PatternMatching.Events.MatchEventArgs acd) 
    {
      if (Match != null) 
      {
        Match(this, acd);
      }
    }

    /// <summary>
    /// Fire unmatch event saving copy of event instance
    /// </summary>
    /// <param name="acd">unmatch event arguments</param>
    protected virtual void OnUnmatch(Syritia.Internal.ObjectStore.PatternMatching.Events.MatchEventArgs acd) 
    {
      if (Unmatch != null) 
      {
        Unmatch(this, acd);
      }
    }
    #endregion

    #region Helper methods
    /// <summary>
    /// test if given object is in focus of the pattern matcher engine, 
    /// i.e. contained as a child of the model instance given at initialisation.
    /// </summary>
    /// <param name="elem">object to test</param>
    /// <returns>true when the object is in focus</returns>
    protected bool IsInFocus(Syritia.ObjectStore.Model.IObject elem)
    {
      // A null object or a walk past the store root means the root was never reached, so the
      // object lies outside the focus.
      if(elem==null) return false;
      // Equals is used, so an object that compares equal to the root also counts as in focus.
      if(elem.Equals(element)) return true;
      return IsInFocus(elem.Parent);
    }

    /// <summary>
    /// Add an object that reacts on removal events and is supposed to be 
    /// returned as a match. By this it is treated as a changed object and
    /// a trigger is fired. After handling this within one cycle, it is 
    /// finally removed.
    /// </summary>
    /// <param name="matched">object to be matched</param>
    public void AddRemoveMatch(Syritia.ObjectStore.Model.IObject matched)
    {
      // No duplicate check: registering an object twice leaves a second entry after the first
      // removal takes one out.
      removalChecks.Add(matched);
    }
    /// <summary>
    /// Add an object created while handling triggers. It is treated as 
    /// changed when deciding whether to handle other triggers. The object
    /// itself must be created in the repository of course.
    /// </summary>
    /// <param name="matched">object to be matched</param>
    public void AddCreationMatch(Syritia.ObjectStore.Model.IObject matched)
    {
      lastchanged.Add(matched);
    }
    /// <summary>
    /// Add an object changed while handling triggers. It is treated as 
    /// changed when deciding whether to handle other triggers. The object
    /// itself must be changed in the repository of course.
    /// </summary>
    /// <param name="matched">object to be matched</param>
    public void AddChangeMatch(Syritia.ObjectStore.Model.IObject matched)
    {
      lastchanged.Add(matched);
    }
    #endregion
    #region Interface ITriggerCheck

    /// <summary>
    /// List of objects removed from the store but on which triggers are to
    /// be fired (see removalChecks and removedToRecheck lists)
    /// </summary>
    public ICollection<IObject> RemovalsToIgnore
    {
      get
      {
        return removedToRecheck;
      }
    }
    /// <summary>
    /// reset all collections used to trigger rules
    /// </summary>
    public void UpdateTriggerLists()
    {
      removedToRecheck.Clear();
    }

    /// <summary>
    /// Keeps the objects registered for removal triggers for rechecking and
    /// treats removed ones among them as changed.
    /// </summary>
    /// <param name="removedObjects">objects removed</param>
    protected void HandleRemoveTriggerObjects(IEnumerable<IObject> removedObjects)
    {
      // The snapshot of the registered objects is taken before any are dropped, so objects removed
      // in this update are still ignored as removals for one more cycle.
      removedToRecheck=new List<IObject>(removalChecks);
      foreach(IObject obj in removedObjects)
      {
        // A registered object removed from the store is reported as changed once and then leaves
        // the removal-check list.
        if(removalChecks.Contains(obj))        // wrongly removed... ignore
        {
          lastchanged.Add(obj);
          removalChecks.Remove(obj);
        }
      }
    }
    #endregion
  }
}
