using System;
using System.Collections.Generic;

using encoway.pmcaf.RuleEngine;
using AutomationFramework.PMCAF;
using AutomationFramework.PMCAF.Events;
using AutomationFramework.PMCAF.Interfaces;

using Syritia.ObjectStore;
using Syritia.ObjectStore.PatternMatching;
using Syritia.ObjectStore.Model;
using IDirectRuleAction = Syritia.ObjectStore.PatternMatching.IDirectRuleAction;
using IRuleAction = Syritia.ObjectStore.PatternMatching.IRuleAction;
using IRule = Syritia.ObjectStore.PatternMatching.IRule;


namespace Syritia.Internal.ObjectStore.PatternMatching
{
  /// <summary>
  /// Specialized PMConnect component to handle rules. This component checks the
  /// actual changes to the model, and uses the rule manager engine of pmcaf to
  /// perform actions specified by rules.
  /// </summary>
  public class RuleManager : PMConnect
  {
    /// <summary>
    /// Rule manager of Pattern Matcher CAF.
    /// </summary>
    protected internal AutomationFramework.PMCAF.RuleManager engine;

    /// <summary>
    /// Log device.
    /// </summary>
    protected IMessageHandler log;
    /// <summary>
    /// initializing?
    /// </summary>
    protected bool initializing=true;
    /// <summary>
    /// list of activated rules
    /// </summary>
    protected List<IAFConstraintInstance> activatedRules=new List<IAFConstraintInstance>();
    /// <summary>
    /// list of direct actions
    /// </summary>
    protected List<IDirectRuleAction> directActions=new List<IDirectRuleAction>();

    /// <summary>
    /// temporary collection of modified objects for handling pattern matcher triggers
    /// </summary>
    protected List<IObject> temp_changed=new List<IObject>();
    /// <summary>
    /// temporary collection of created objects for handling pattern matcher triggers
    /// </summary>
    protected List<IObject> temp_created=new List<IObject>();
    /// <summary>
    /// temporary collection of removed objects for handling pattern matcher triggers
    /// </summary>
    protected List<IObject> temp_removed=new List<IObject>();

    /// <summary>
    /// Default constructor.
    /// </summary>
    public RuleManager():base(){}
    /// <summary>
    /// Constructor with the underlying object store.
    /// </summary>
    public RuleManager(IObjectStore store):base(store)
    {
      // The engine is created after the base constructor, so the base handlers are wired before
      // any rule action runs.
      engine=new AutomationFramework.PMCAF.RuleManager();
      engine.DisplayMessage+=new MessageEventHandler(OnDisplayMessage);
      // Rules run on Changing, which is raised before the commit, so rule actions can still join
      // the same transaction.
      store.ObjectStoreChanging+=new System.EventHandler<ObjectStoreChangeEventArgs>(store_ObjectStoreChanging);
    }
    /// <summary>
    /// Constructor with the underlying object store and a log device.
    /// </summary>
    public RuleManager(IObjectStore store, IMessageHandler log):this(store)
    {
      this.log=log;
    }

    /// <summary>
    /// Detaches handlers, destroys the base matcher and then the rule engine, and finally unhooks
    /// the Changing event.
    /// </summary>
    public override void Destroy()
    {
      engine.DisplayMessage-=new MessageEventHandler(OnDisplayMessage);
      base.Destroy();
      engine.Destroy();
      store.ObjectStoreChanging-=new System.EventHandler<ObjectStoreChangeEventArgs>(store_ObjectStoreChanging);
    }
    /// <summary>
    /// Initializes rule engine, activates rules and adds all elements to processing. 
    /// And it initializes the event handlers bound to rule actions.
    /// </summary>
    /// <param name="element">Root element of pattern matcher.</param>
    /// <param name="rules">Rules in pattern matcher engine.</param>
    public override void Initialize(Syritia.ObjectStore.Model.IObject element, System.Collections.ICollection rules)
    {
      this.element=element;
      bool startedTransaction=false;
      // A transaction is opened only when none is active, and only that one is committed or rolled
      // back here.
      if(store.CurrentTransactionDomain.CurrentTransaction==null)
      {
        store.CurrentTransactionDomain.StartTransaction("Constraint propagation");
        startedTransaction=true;
      }
      try
      {
        foreach(IRule r in rules)
        {
          foreach(IRuleAction ra in r.Actions)
          {
            if(ra is IAFConstraint)
            {
              ((IAFConstraint)ra).OnActivation+=new ActivationEventHandler(RuleManager_OnActivation);
            }
            if(ra is IDirectRuleAction)
            {
              ((IDirectRuleAction)ra).OnExecution+=new DirectRuleActionEventHandler(RuleManager_OnExecution);
              ((IDirectRuleAction)ra).OnWithdraw+=new DirectRuleActionEventHandler(RuleManager_OnWithdraw);
            }
          }
          // The condition is initialized after the actions are wired, so no activation or
          // execution can fire before a handler exists.
          InitializeQuery(r.Condition);
        }
        engine.Initialize(InitInstances(element), rules);
        if(startedTransaction)
          store.CurrentTransactionDomain.CommitTransaction();
      }
      catch(Exception)
      {
        if(startedTransaction)
          store.CurrentTransactionDomain.RollbackTransaction();
        // Rethrows the original exception; initializing stays true, so later Changing events
        // update the lists but never propagate rules.
        throw;
      }
      initializing=false;
    }

    /// <summary>
    /// Triggers rules without changing the database
    /// </summary>
    public void TriggerRules()
    {
      ITransaction ta=store.CurrentTransactionDomain.CurrentTransaction;
      if(ta==null)
        throw new InvalidOperationException("Triggering rules only allowed during active transaction.");
      
      temp_changed.Clear();
      temp_created.Clear();
      temp_removed.Clear();
      
      // Objects already in the current lists were handled by an earlier update, so only new ones
      // are collected.
      foreach(IObject obj in ta.GetCreatedObjects())
      {
        if(!created.Contains(obj))
          temp_created.Add(obj);
      }
      foreach(IObject obj in ta.GetChangedObjects())
      {
        if(!changed.Contains(obj))
          temp_changed.Add(obj);
      }
      foreach(IObject obj in ta.GetRemovedObjects())
      {
        if(!removed.Contains(obj))
          temp_removed.Add(obj);
      }

      bool changes=UpdateObjectLists(temp_created,temp_changed,temp_removed,new Dictionary<IObject,IObject>());
      try
      {
        PropagateRules(changes);
      }
      catch(Exception ex)
      {
        // Exceptions from propagation are reported rather than thrown, so the caller's transaction
        // goes on with the rule changes made so far.
        SendError("Exception while triggering rules: "+ex.Message);
      }
    }

    #region Event Handling
    private void RuleManager_OnWithdraw(object sender,DirectRuleActionEventArgs e)
    {
      directActions.Add(e.Action);
    }
    private void RuleManager_OnExecution(object sender, DirectRuleActionEventArgs e)
    {
      directActions.Add(e.Action);
    }

    private void RuleManager_OnActivation(object sender, ActivationEventArgs e)
    {
      activatedRules.Add(e.ConstraintInstance);
    }

    /// <summary>
    /// Handles the DisplayMessage event of the rule manager of pmcaf and 
    /// shows messages in the log device available.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Parameter of the event</param>
    public void OnDisplayMessage(object sender, MessageEventArgs e)
    {
      if(log != null)
      {
        log.WriteInformation(string.Format(PMConnect.rm.GetString("ConstraintText"), e.Message)); 
      }
    }

    protected override void store_ObjectStoreChanged(object sender,ObjectStoreChangeEventArgs e)
    {
      // Overrides the base handler so the matcher is not fed after the commit; rules already ran
      // on Changing and the lists are only reset.
      changed.Clear();
      created.Clear();
      removed.Clear();
    }

    /// <summary>
    /// Reacts on ObjectStore.Changing event by propagating events thorugh the model and
    /// to the pattern matcher.
    /// </summary>
    /// <param name="sender">sender of the event</param>
    /// <param name="e">event arguments</param>
    protected void store_ObjectStoreChanging(object sender, ObjectStoreChangeEventArgs e)
    {
      try
      {
        bool changes=UpdateObjectLists(e);
        // During Initialize the lists are still kept current, but no rules fire for the setup
        // changes.
        if(initializing) // do not propagate anything in first initialization
          return;
        PropagateRules(changes);
      }
      catch(Exception ex)
      {
        SendError("Exception while updating PM: "+ex.Message);
      }
    }

    /// <summary>
    /// Repeats engine runs until no rule action yields any further change; rules that keep changing
    /// each other never let it end.
    /// </summary>
    private void PropagateRules(bool changes)
    {
      while(changes)
      {
        activatedRules.Clear();
        engine.BeforeContentsChanged(created,changed,removed,allChanged);
        // until no more changes occur
        changes=UpdateObjectLists();
      }
    }
    #endregion

    /// <summary>
    /// Update object lists from the executed or withdrawn rule actions
    /// </summary>
    /// <returns>true if there are changes</returns>
    protected bool UpdateObjectLists()
    {
      changed.Clear();
      allChanged.Clear();
      created.Clear();
      removed.Clear();

      // handle all executed or withdrawn rules 
      HandleRuleActionChanges(activatedRules);
      // Direct actions pile up between cycles through the execution and withdraw events, so they
      // are cleared once collected; activatedRules is cleared at the start of each cycle.
      HandleRuleActionChanges(directActions);
      directActions.Clear();

      // add implicitly changed objects
      if(lastchanged!=null)
      {
        foreach(IObject obj in lastchanged)
        {
          if(!changed.Contains(obj))
            changed.Add(obj);
        }
      }

      // add objects collected by updater
      // added after check for no changes, so nothing changes because of updates only
      if(updater!=null && changed.Count+removed.Count+created.Count>0)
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
      // initialize list of removed objects which are really gone
      // the objects created will stay here and are removed from it on demand
      reallyRemoved=new List<IObject>(removed);
      // remove all objects waiting for triggers because those are really created 
      foreach(IObject obj in this.RemovalsToIgnore)
      {
        if(removed.Contains(obj))
          removed.Remove(obj);
      }
      // empty list of really changed objects
      lastchanged.Clear();
      // allChanged is rebuilt from this cycle's changed and created objects, after the removal
      // filter, without duplicate checks.
      allChanged.AddRange(changed);
      allChanged.AddRange(created);
      // return if there are changes
      return changed.Count+removed.Count+created.Count>0;
    }

    /// <summary>
    /// Handle all rule actions, collect crested, changed and removed objects.
    /// </summary>
    /// <param name="list">List of rule actions.</param>
    protected void HandleRuleActionChanges(System.Collections.ICollection list)
    {
      foreach(IRuleAction ra in list)
      {
        foreach(IObject changedObject in ra.Changed)
        {
          if(!changed.Contains(changedObject))
            changed.Add(changedObject);
        }
        foreach(IObject removedObject in ra.Removed)
        {
          if(!removed.Contains(removedObject))
            removed.Add(removedObject);
        }
        foreach(IObject createdObject in ra.Created)
        {
          // Created objects are added with their whole subtree and with no focus filter, unlike
          // store-created objects.
          AddWithChildren(created,createdObject);
        }
      }
    }

  }
}
