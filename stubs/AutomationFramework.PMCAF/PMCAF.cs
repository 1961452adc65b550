// Stand-in for the PMCAF rule engine adapter (AutomationFramework.PMCAF) that the object store's
// pattern matching calls. It keeps the instances and queries it is given and tells its clients of
// no match: the third-party engine itself is not rebuilt here.
using System;
using System.Collections;
using System.Collections.Generic;
using encoway.pmcaf.PatternMatcher;

namespace AutomationFramework.PMCAF
{
    public delegate void MatchEventHandler(object sender, MatchEventArgs e);

    public class MatchEventArgs : EventArgs
    {
        private readonly Match match;

        public MatchEventArgs(Match match)
        {
            this.match = match;
        }

        public IRetrievalQuery Query
        {
            get { return match.Query; }
        }

        public ICollection Elements
        {
            get { return match.Elements; }
        }
    }

    /// <summary>Connects a set of object instances with the queries that watch them.</summary>
    public class PMConnect
    {
        private readonly List<object> instances = new List<object>();
        private readonly List<object> queries = new List<object>();
        private bool active = true;

        public event MatchEventHandler OnMatch;
        public event MatchEventHandler OnUnmatch;

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public void Initialize(ICollection instances, ICollection queries)
        {
            this.instances.Clear();
            foreach (object instance in instances)
                this.instances.Add(instance);
            this.queries.Clear();
            foreach (object query in queries)
                this.queries.Add(query);
        }

        public void ClearInstances()
        {
            instances.Clear();
        }

        /// <summary>Brings the instance list up to date with the changes of one transaction.</summary>
        public void ContentsChanged(ICollection created, ICollection changed, ICollection removed)
        {
            foreach (object obj in removed)
                instances.Remove(obj);
            foreach (object obj in created)
                if (!instances.Contains(obj))
                    instances.Add(obj);
        }

        protected void RaiseMatch(Match match, bool matched)
        {
            MatchEventHandler handler = matched ? OnMatch : OnUnmatch;
            if (active && handler != null)
                handler(this, new MatchEventArgs(match));
        }

        public void Destroy()
        {
            instances.Clear();
            queries.Clear();
        }
    }

    /// <summary>Runs rules over a set of object instances.</summary>
    public class RuleManager : PMConnect
    {
        public event Events.MessageEventHandler DisplayMessage;

        /// <summary>Called before the changes of a transaction are committed.</summary>
        public void BeforeContentsChanged(ICollection created, ICollection changed, ICollection removed, ICollection allChanged)
        {
            ContentsChanged(created, changed, removed);
            if (DisplayMessage != null && created.Count + changed.Count + removed.Count > 0)
                DisplayMessage(this, new Events.MessageEventArgs(string.Format("{0} created, {1} changed, {2} removed", created.Count, changed.Count, removed.Count)));
        }
    }
}

namespace AutomationFramework.PMCAF.Events
{
    using AutomationFramework.PMCAF.Interfaces;

    public delegate void MessageEventHandler(object sender, MessageEventArgs e);

    public class MessageEventArgs : EventArgs
    {
        private readonly string message;

        public MessageEventArgs(string message)
        {
            this.message = message;
        }

        public string Message
        {
            get { return message; }
        }
    }

    public delegate void ActivationEventHandler(object sender, ActivationEventArgs e);

    public class ActivationEventArgs : EventArgs
    {
        private readonly IAFConstraintInstance instance;

        public ActivationEventArgs(IAFConstraintInstance instance)
        {
            this.instance = instance;
        }

        public IAFConstraintInstance ConstraintInstance
        {
            get { return instance; }
        }
    }

    /// <summary>Arguments of a rule action run for one match.</summary>
    public class RuleActionEventArgs : EventArgs
    {
        private readonly Match match;

        public RuleActionEventArgs(Match match)
        {
            this.match = match;
        }

        public Match Match
        {
            get { return match; }
        }
    }
}

namespace AutomationFramework.PMCAF.Interfaces
{
    using AutomationFramework.PMCAF.Events;
    using encoway.pmcaf.RuleEngine;

    /// <summary>An activated constraint: the rule action of one match.</summary>
    public interface IAFConstraintInstance : IRuleAction
    {
    }

    /// <summary>A constraint that reports each of its activations.</summary>
    public interface IAFConstraint : IRuleAction
    {
        event ActivationEventHandler OnActivation;
    }
}
