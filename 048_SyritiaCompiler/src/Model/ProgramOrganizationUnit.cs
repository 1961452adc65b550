using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Runtime.Serialization;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// Represents an element which contains variable declarations and a method declarations, which form function,
    /// function blocks or programs together.
    /// </summary>
    [Serializable]
    public sealed class ProgramOrganizationUnit : IecType, IDeserializationCallback
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PouKind kind;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isExtensible;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<VariableWorksheet> variableWorksheets;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Method> methods;
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.SecondVersion)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime timeStamp;
        /// <summary>
        /// Not serialized; this is only a cache that GetExecutionMethod fills again on demand after
        /// loading.
        /// </summary>
        [NonSerialized]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Method executionMethod;
        [NonSerialized]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Method initMethod;
        /// <summary>
        /// Optional fields like this one stay null, false or empty when an older stream is read;
        /// the Interfaces getter makes up for a null list.
        /// </summary>
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.FourthVersion)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> interfaces;
        /// <summary>
        /// After deserializing an older stream this field can be null, even though the constructors
        /// set it to an empty string.
        /// </summary>
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.FourthVersion)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string baseType;
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.NinthVersion)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isFinal;
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.NinthVersion)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isAbstract;

        #endregion

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="name">
        /// The name of this element.
        /// </param>
        /// <param name="kind">
        /// The kind of this element.
        /// </param>
        /// <param name="isPrecompiled">
        /// Flag which indicates whether this element contains precompiled code or not.
        /// </param>
        /// <param name="isExtensible">
        /// Flag which indicates whether the runtime environment has to be able to extend
        /// the instance of this element in order to call the methods which are contained in this
        /// element. Only relevant if the precompiled flag is set.
        /// </param>
        public ProgramOrganizationUnit(string name, PouKind kind, bool isPrecompiled, bool isExtensible)
        {
            Name = name;
            this.kind = kind;
            // The precompiled flag goes through the inherited property, while the other values are
            // stored in this class's fields.
            IsPreCompiled = isPrecompiled;
            this.isExtensible = isExtensible;
            this.baseType = string.Empty;
            this.timeStamp = DateTime.MinValue;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="name">
        /// The name of this element.
        /// </param>
        /// <param name="kind">
        /// The kind of this element.
        /// </param>
        /// <param name="isPrecompiled">
        /// Flag which indicates whether this element contains precompiled code or not.
        /// </param>
        public ProgramOrganizationUnit(string name, PouKind kind, bool isPrecompiled) : this(name, kind, isPrecompiled, false) { }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="name">
        /// The name of this element.
        /// </param>
        /// <param name="kind">
        /// The kind of this element.
        /// </param>
        public ProgramOrganizationUnit(string name, PouKind kind) : this(name, kind, false, false) { }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public ProgramOrganizationUnit() : this(string.Empty, PouKind.None, false) { }

        #region Properties

        /// <summary>
        /// Gets or sets the kind of this element.
        /// </summary>
        public PouKind Kind
        {
            get { return kind; }
            set { kind = value; }
        }

        /// <summary>
        /// Gets or sets a flag which indicates whether the runtime environment has to extend
        /// the instance of this element in order to call the methods which are contained in this
        /// element. Only relevant if the precompiled flag is set.
        /// </summary>
        public bool IsExtensible
        {
            get { return isExtensible; }
            set { isExtensible = value; }
        }

        /// <summary>
        /// Gets a collection of listings which have been defined in this element.
        /// </summary>
        public CompilerProjectNodeCollection<VariableWorksheet> VariableWorksheets
        {
            get
            {
                if (variableWorksheets == null)
                {
                    variableWorksheets = new CompilerProjectNodeCollection<VariableWorksheet>(this);
                }
                return variableWorksheets;
            }
        }

        /// <summary>
        /// Gets a collection of bodies which have been defined in this element.
        /// </summary>
        public CompilerProjectNodeCollection<Method> Methods
        {
            get
            {
                if (methods == null)
                {
                    methods = new CompilerProjectNodeCollection<Method>(this);
                }
                return methods;
            }
        }

        /// <summary>
        /// Gets the names of the interfaces the pou implements.
        /// </summary>
        public IList<string> Interfaces
        {
            get
            {
                if (interfaces == null)
                {
                    interfaces = new List<string>();
                }
                return interfaces;
            }
        }

        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        /// <summary>
        /// Gets or sets the type POU inherites from.
        /// </summary>
        public string BaseType
        {
            get { return baseType; }
            set { baseType = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this POU is final.
        /// </summary>
        public bool IsFinal
        {
            get { return isFinal; }
            set { isFinal = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this POU is abstract.
        /// </summary>
        public bool IsAbstract
        {
            get { return isAbstract; }
            set { isAbstract = value; }
        }

        #endregion

        /// <summary>
        /// Gets the first method being contained in this element which has the type <see cref="MethodType.Execution"/>.
        /// </summary>
        /// <returns>
        /// The execution method being contained in this instance or null if there is no such method.
        /// </returns>
        public Method GetExecutionMethod()
        {
            // The first match is cached and kept, even if Methods is changed later or a method's
            // Type changes. The lookup also returns null while the methods collection has never
            // been created.
            if (executionMethod == null && methods != null)
            {
                foreach (Method method in methods)
                {
                    // Only the first method of this type is taken, in collection order; any later
                    // ones are ignored.
                    if (method.Type == MethodType.Execution)
                    {
                        executionMethod = method;
                        break;
                    }
                }
            }
            return executionMethod;
        }

        /// <summary>
        /// Gets the first method being contained in this element which has the type <see cref="MethodType.Initialization"/>.
        /// </summary>
        /// <returns>
        /// The initialization method being contained in this instance or null if there is no such method.
        /// </returns>
        public Method GetInitMethod()
        {
            // Cached the same way as the execution method: a stale result is possible after
            // Methods changes, and a miss is searched again on the next call.
            if (initMethod == null && methods != null)
            {
                foreach (Method method in methods)
                {
                    if (method.Type == MethodType.Initialization)
                    {
                        initMethod = method;
                        break;
                    }
                }
            }
            return initMethod;
        }

        /// <summary>
        /// Executes the visitor action to visit this instance of this class.
        /// </summary>
        /// <param name="visitor">
        /// The visitor object. May not be null.
        /// </param>
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");

            // The order is fixed: the variable worksheets first, then the methods, then the unit
            // itself.
            ExecuteVisitorActions(
                temp => VisitItemHelper(variableWorksheets, temp),
                temp => VisitItemHelper(methods, temp),
                temp => temp.VisitProgramOrganizationUnit(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            ProgramOrganizationUnit pou = (ProgramOrganizationUnit)sourceNode;

            // The children are matched by index, so the source must have the same variable
            // worksheets and the same methods in the same order.
            if (variableWorksheets != null)
            {
                for (int i = 0; i < variableWorksheets.Count; i++)
                {
                    variableWorksheets[i].CopyUserData(pou.variableWorksheets[i]);
                }
            }

            if (methods != null)
            {
                for (int i = 0; i < methods.Count; i++)
                {
                    methods[i].CopyUserData(pou.methods[i]);
                }
            }

            // The unit's own user data is copied after all of its children.
            StaticCopyUserData(this, sourceNode);
        }

        #region IDeserializationCallback Members

        /// <summary>
        /// Both child collections have their parent restored. The cached methods are not serialized
        /// and start out null again.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (variableWorksheets != null)
            {
                variableWorksheets.Parent = this;

                foreach (VariableWorksheet item in variableWorksheets)
                {
                    item.Parent = this;
                }
            }

            if (methods != null)
            {
                methods.Parent = this;

                foreach (Method item in methods)
                {
                    item.Parent = this;
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the kind of the type represented.
        /// </summary>
        public override IecTypeKind IecTypeKind
        {
            get
            {
                // Any PouKind not listed below, PouKind.None among them, maps to IecTypeKind.None.
                IecTypeKind result = IecTypeKind.None;

                switch (kind)
                {
                    case PouKind.Function: result = IecTypeKind.Function; break;
                    case PouKind.FunctionBlock: result = IecTypeKind.FunctionBlock; break;
                    case PouKind.Program: result = IecTypeKind.Program; break;
                }

                return result;
            }
        }
    }
}
