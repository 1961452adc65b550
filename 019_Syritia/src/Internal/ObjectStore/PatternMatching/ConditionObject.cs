/*
 * Builds a query tree for a pattern matcher, in which each node keeps a link to its parent and
 * each Condition holds an ordered list of child elements that are Patterns or nested Conditions. A
 * ConditionOwner creates its Condition on first access. Its factory methods create a Pattern,
 * append it to that Condition and return it. Name lookup walks the children in order, goes into
 * nested Conditions depth-first, and returns the first match.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using encoway.pmcaf.PatternMatcher;



namespace Syritia.Internal.ObjectStore.PatternMatching
{
    [Serializable]
    public abstract class ConditionObject
    {
        public ConditionObject Parent
        {
            get { return parent; }
        }
        /// <summary>
        /// Set only by the constructor; a Condition made with the parameterless constructor has a
        /// null parent.
        /// </summary>
        protected ConditionObject parent;

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }
        /// <summary>
        /// New objects start active.
        /// </summary>
        protected bool active = true;

        public ConditionObject(ConditionObject parent)
        {
            this.parent = parent;
        }
    }
    [Serializable]
    public abstract class ConditionElement : ConditionObject,  encoway.pmcaf.PatternMatcher.IQueryElement
    {


        public abstract IPattern GetPatternForName(string systemname);
        public abstract Condition GetCondition();

        public ConditionElement(ConditionObject parent) : base(parent) { }
       
    }
    [Serializable]
    public class Condition : ConditionElement, encoway.pmcaf.PatternMatcher.IRetrievalQuery,  IQueryOrQuantor
    {

        public virtual IList Elements
        {
            // Returns a new ArrayList on each read, so adding to or removing from it leaves
            // children unchanged; the element objects themselves are shared.
            get { return new ArrayList(children); }
        }
        protected List<ConditionElement> children = new List<ConditionElement>();

        public Condition()
            : base(null)
        {

        }
        /// <summary>
        /// The original becomes the parent of the new Condition; no children are copied, so it
        /// starts empty.
        /// </summary>
        public Condition(Condition original) : base(original)
        {
        }

        /// <summary>
        /// The new Pattern gets this Condition as its parent and is appended after existing
        /// children.
        /// </summary>
        public virtual Pattern CreatePattern()
        {
            Pattern rp = new Pattern(this);
            Add(rp);
            return rp;
        }
        public void Add(Pattern rp)
        {
            children.Add(rp);
        }


        public Pattern CreatePattern(string name, string typeName)
        {
            Pattern rp = CreatePattern();
            rp.Name = name;
            rp.CreatePatternType(typeName);
            return rp;
        }
        /// <summary>
        /// The parent is looked up before the new pattern is inserted, so the lookup cannot find
        /// the new pattern. When a Pattern with that name exists, a relation with a null first
        /// argument and the new name is added to it; a null or unknown parentPattern adds no
        /// relation. The new pattern goes at index 0, so it precedes earlier patterns and
        /// GetPatternForName finds it first.
        /// </summary>
        public Pattern CreatePattern(string name, string typeName, string parentPattern)
        {
            Pattern rp = new Pattern(this);
            rp.Name = name;
            rp.CreatePatternType(typeName);
            Pattern parent = (GetPatternForName(parentPattern)) as Pattern;
            if (parent != null)
            {
                parent.CreatePatternRelation(null, name);
            }
            children.Insert(0, rp);
            return rp;
        }



        #region IRetrievalQuery Implementierung
        /// <summary>
        /// A nested Condition is searched completely before later siblings. For example, with
        /// children [Pattern "a", Condition{Pattern "b"}, Pattern "b"], looking up "b" returns the
        /// nested one. A null name returns null.
        /// </summary>
        public override IPattern GetPatternForName(System.String systemname)
        {
            if (systemname == null)
            {
                return null;
            }
            IPattern rp = null;
            foreach (IQueryElement elem in children)
            {
                if (elem is Condition)
                {
                    rp = ((Condition)elem).GetPatternForName(systemname);
                    if (rp == null)
                    {
                        continue;
                    }
                    else
                    {
                        return rp;
                    }
                }
                else
                {
                    if (((Pattern)elem).Name.Equals(systemname))
                    {
                        return (elem) as IPattern;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// A Condition is its own condition.
        /// </summary>
        public override Condition GetCondition()
        {
            return this;
        }


        #endregion
       
    }

    [Serializable]
    public abstract class ConditionOwner : ConditionObject
    {
        public ConditionOwner(ConditionObject parent) : base(parent) { }
        /// <summary>
        /// Takes no state from original, so parent is null and condition stays null until first
        /// accessed.
        /// </summary>
        public ConditionOwner(ConditionOwner original)
            : base(null)
        {

        }

        /// <summary>
        /// Stays null until the Condition getter, InitializeCondition or the setter assigns it.
        /// </summary>
        protected Condition condition;

        /// <summary>
        /// Reading this goes through the Condition getter, so it creates an empty Condition if none
        /// exists; each read returns a new list.
        /// </summary>
        public ICollection<ConditionElement> ConditionElements
        {
            get
            {
                List<ConditionElement> retval = new List<ConditionElement>(); 
                if (this.Condition != null)
                {
                    foreach (ConditionElement elem in this.Condition.Elements)
                    {
                        retval.Add(elem);
                    }
                }
                return retval;
            }
        }
        /// <summary>
        /// The setter accepts null; the next read then replaces it with a new empty Condition.
        /// </summary>
        public Condition Condition
        {
            get
            {
                if (condition == null)
                {
                    InitializeCondition();
                }
                return condition;
            }
            set
            {
                
                condition = value;
            }
        }
        /// <summary>
        /// Replaces any existing condition, dropping all its elements.
        /// </summary>
        public Condition InitializeCondition()
        {
            condition = new Condition();
            return condition;
        }
        /// <summary>
        /// systemName is checked for null and is assigned as the new pattern's name.
        /// </summary>
        public Pattern CreatePattern(string systemName)
        {
            if (systemName == null)
            {
                return null;
            }
            if (this.Condition == null)
            {
                InitializeCondition();
            }
            // The pattern's parent is this owner, not the Condition that holds it.
            Pattern ptrn = new Pattern(this);
            ptrn.Name = systemName;
            this.Condition.Add(ptrn);
            return ptrn;
        }
        public Pattern CreatePattern(string systemName, string typeName)
        {
            // Returns null if either argument is null.
            if (systemName == null || typeName == null)
            {
                return null;
            }
            if (this.Condition == null)
            {
                InitializeCondition();
            }
            // No name is assigned here, only the type.
            Pattern ptrn = new Pattern(this);
            this.Condition.Add(ptrn);
            ptrn.CreatePatternType(typeName);
            return ptrn;
        }
        public Pattern CreatePattern()
        {
            if (this.Condition == null)
            {
                InitializeCondition();
            }
            // Appends an unnamed, untyped pattern.
            Pattern ptrn = new Pattern(this);
            this.Condition.Add(ptrn);
            return ptrn;
        }
    }
   
}
