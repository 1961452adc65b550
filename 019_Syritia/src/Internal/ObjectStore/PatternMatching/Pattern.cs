using System;
using System.Collections;
using System.Collections.Generic;
using encoway.pmcaf.PatternMatcher;

namespace Syritia.Internal.ObjectStore.PatternMatching
{
    /// <summary>
    /// A pattern of a condition: it matches an object by the object's type and by its relations to
    /// the objects other patterns match, all given as the pattern's elements.
    /// </summary>
    [Serializable]
    public class Pattern : ConditionElement, IPattern
    {
        private string name;
        private readonly List<IPatternElement> elements = new List<IPatternElement>();

        public Pattern(ConditionObject parent) : base(parent) { }

        /// <summary>The system name by which other patterns of the condition refer to it.</summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public IList Elements
        {
            get { return elements; }
        }

        /// <summary>Requires the matched object to be of the named type.</summary>
        public PatternType CreatePatternType(string typeName)
        {
            if (typeName == null)
                throw new ArgumentNullException("typeName");
            PatternType element = new PatternType(typeName);
            elements.Add(element);
            return element;
        }

        /// <summary>
        /// Requires the matched object to be related to the object that the named pattern matches;
        /// a null relation name stands for the composition.
        /// </summary>
        public PatternRelation CreatePatternRelation(string relationName, string targetPattern)
        {
            if (targetPattern == null)
                throw new ArgumentNullException("targetPattern");
            PatternRelation element = new PatternRelation(relationName, targetPattern);
            elements.Add(element);
            return element;
        }

        public override IPattern GetPatternForName(string systemname)
        {
            return systemname != null && systemname.Equals(name) ? this : null;
        }

        public override Condition GetCondition()
        {
            for (ConditionObject obj = Parent; obj != null; obj = obj.Parent)
            {
                Condition condition = obj as Condition;
                if (condition != null)
                    return condition;
                ConditionOwner owner = obj as ConditionOwner;
                if (owner != null)
                    return owner.Condition;
            }
            return null;
        }

        public override string ToString()
        {
            return name ?? base.ToString();
        }
    }

    /// <summary>The type a pattern's object must have.</summary>
    [Serializable]
    public sealed class PatternType : IPatternElement
    {
        private readonly string typeName;

        public PatternType(string typeName)
        {
            this.typeName = typeName;
        }

        public string TypeName
        {
            get { return typeName; }
        }
    }

    /// <summary>A relation from a pattern's object to the object of another pattern.</summary>
    [Serializable]
    public sealed class PatternRelation : IPatternElement
    {
        private readonly string relationName;
        private readonly string targetPattern;

        public PatternRelation(string relationName, string targetPattern)
        {
            this.relationName = relationName;
            this.targetPattern = targetPattern;
        }

        /// <summary>The name of the relation; null for the composition.</summary>
        public string RelationName
        {
            get { return relationName; }
        }

        public string TargetPattern
        {
            get { return targetPattern; }
        }
    }
}
