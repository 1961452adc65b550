#pragma warning disable 1591
#pragma warning disable 419, 1587
using System;
using System.Globalization;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.Compiler.Model;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model.Statements
{
    /// <summary>
    /// Represents the <c>ExpressionParameter</c> statement, that describes the <c>ExpressionParameter</c> node.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class ExpressionParameter : Parameter, System.Runtime.Serialization.IDeserializationCallback
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Expression expression;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.ExpressionParameter"/> class.
        /// </summary>
        public ExpressionParameter(Expression expression)
        {
            // Goes through the property so the expression gets this parameter as Parent. A null
            // expression is stored without error.
            this.Expression = expression;
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Syritia.Compiler.Model.Statements.Expression"/> of this <see cref="Syritia.Compiler.Model.Statements.ExpressionParameter"/>.
        /// </summary>
        public Expression Expression
        {
            get
            {
                return this.expression;
            }
            set
            {
                // Assigning the same instance again does nothing, so the child's Parent is not
                // touched.
                if ((object.ReferenceEquals(this.expression, value) == false))
                {
                    // The old child's Parent is cleared only when it is removed by setting null.
                    // When it is replaced by another expression, the old child keeps its Parent.
                    if (((value == null) 
                                && (this.expression != null)))
                    {
                        this.expression.Parent = null;
                    }
                    this.expression = value;
                    if ((this.expression != null))
                    {
                        // The new child is adopted by this node. A child that is shared with
                        // another node ends up pointing at whichever node set it last.
                        this.expression.Parent = this;
                    }
                }
            }
        }
        
        /// <summary>
        /// Calls the <see cref="M:Syritia.Compiler.Model.CompilerProjectNodeVisitor.VisitExpressionParameter(Syritia.Compiler.Model.Statements.ExpressionParameter)" /> method on the visitor, after first executing the <c>VisitItemHelper</c> method for each child item in this instance.
        /// </summary>
        /// <param name="visitor">The <see cref="Syritia.Compiler.Model.CompilerProjectNodeVisitor"/> to execute the method on.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification="This is generated code.")]
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if ((visitor == null))
            {
                throw new System.ArgumentNullException("visitor");
            }
            // The child expression is visited first and the parameter last, so visitors see
            // operands before the node that holds them.
            CompilerProjectNode.ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] {
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.expression, temp),
                        (CompilerProjectNodeVisitor temp) => temp.VisitExpressionParameter(this)}, visitor);
        }
        
        /// <summary>
        /// Copies the attached user data from a source node to this <see cref="Syritia.Compiler.Model.Statements.ExpressionParameter"/> instance.
        /// </summary>
        /// <param name="sourceNode">The source <see cref="Syritia.Compiler.Model.CompilerProjectNode"/> to copy from.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The cast throws InvalidCastException if the source is a different node type. The
            // source expression may be null and is passed on as is.
            ExpressionParameter sourceItem = ((ExpressionParameter)(sourceNode));
            if ((this.expression != null))
            {
                // Children are copied before this node's own user data.
                this.expression.CopyUserData(sourceItem.expression);
            }
            CompilerProjectNode.StaticCopyUserData(this, sourceNode);
        }
        
        /// <summary>
        /// Corrects the parent after deserialization.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // Restores the child's Parent link to this node after the object graph has been
            // rebuilt.
            if ((this.expression != null))
            {
                this.expression.Parent = this;
            }
        }

        public override ParameterKind Kind
        {
            get
            {
                return ParameterKind.Expression;
            }
        }

        public override string ToString()
        {
            // With a null expression this formats to an empty string.
            return String.Format(CultureInfo.InvariantCulture, "{0}", this.expression);
        }
    }    
    
    /// <summary>
    /// Represents the <c>ExpressionStatement</c> statement, that describes the <c>ExpressionStatement</c> node.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class ExpressionStatement : Statement, System.Runtime.Serialization.IDeserializationCallback
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Expression expression;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.ExpressionStatement"/> class.
        /// </summary>
        public ExpressionStatement(Expression expression)
        {
            // Attaches the expression to this statement through the setter.
            this.Expression = expression;
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Syritia.Compiler.Model.Statements.Expression"/> of this <see cref="Syritia.Compiler.Model.Statements.ExpressionStatement"/>.
        /// </summary>
        public Expression Expression
        {
            get
            {
                return this.expression;
            }
            set
            {
                if ((object.ReferenceEquals(this.expression, value) == false))
                {
                    if (((value == null) 
                                && (this.expression != null)))
                    {
                        this.expression.Parent = null;
                    }
                    this.expression = value;
                    if ((this.expression != null))
                    {
                        this.expression.Parent = this;
                    }
                }
            }
        }
        
        /// <summary>
        /// Calls the <see cref="M:Syritia.Compiler.Model.CompilerProjectNodeVisitor.VisitExpressionStatement(Syritia.Compiler.Model.Statements.ExpressionStatement)" /> method on the visitor, after first executing the <c>VisitItemHelper</c> method for each child item in this instance.
        /// </summary>
        /// <param name="visitor">The <see cref="Syritia.Compiler.Model.CompilerProjectNodeVisitor"/> to execute the method on.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification="This is generated code.")]
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if ((visitor == null))
            {
                throw new System.ArgumentNullException("visitor");
            }
            // The expression is visited before the statement itself.
            CompilerProjectNode.ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] {
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.expression, temp),
                        (CompilerProjectNodeVisitor temp) => temp.VisitExpressionStatement(this)}, visitor);
        }
        
        /// <summary>
        /// Copies the attached user data from a source node to this <see cref="Syritia.Compiler.Model.Statements.ExpressionStatement"/> instance.
        /// </summary>
        /// <param name="sourceNode">The source <see cref="Syritia.Compiler.Model.CompilerProjectNode"/> to copy from.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The source must be an ExpressionStatement. Only the single expression child is
            // paired.
            ExpressionStatement sourceItem = ((ExpressionStatement)(sourceNode));
            if ((this.expression != null))
            {
                this.expression.CopyUserData(sourceItem.expression);
            }
            CompilerProjectNode.StaticCopyUserData(this, sourceNode);
        }
        
        /// <summary>
        /// Corrects the parent after deserialization.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            if ((this.expression != null))
            {
                // Re-attaches the expression to this statement after deserialization.
                this.expression.Parent = this;
            }
        }

        public override StatementKind Kind
        {
            get
            {
                return StatementKind.ExpressionStatement;
            }
        }

        public override string ToString()
        {
            // An expression statement prints as its expression alone. A null expression prints as
            // an empty string.
            return String.Format(CultureInfo.InvariantCulture, "{0}", this.expression);
        }
    }    
    
    /// <summary>
    /// Represents the <c>ForStatement</c> statement, that describes the <c>ForStatement</c> node.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class ForStatement : Statement, System.Runtime.Serialization.IDeserializationCallback
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VariableReference controlVariable;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Expression startExpression;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Expression endExpression;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Expression stepExpression;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Statement> statements;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.ForStatement"/> class.
        /// </summary>
        public ForStatement(VariableReference controlVariable, Expression startExpression, Expression endExpression, Expression stepExpression, global::System.Collections.Generic.IEnumerable<Statement> statements)
        {
            this.ControlVariable = controlVariable;
            this.StartExpression = startExpression;
            this.EndExpression = endExpression;
            this.StepExpression = stepExpression;
            // A null statement sequence leaves the list unallocated. Statements creates it on
            // first read, so CopyUserData and OnDeserialization must tolerate null.
            if ((statements != null))
            {
                // The list is owned by this node from creation, so items added through AddRange
                // are attached to this statement.
                this.statements = new CompilerProjectNodeCollection<Statement>(this);
                this.statements.AddRange(statements);
            }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.ForStatement"/> class.
        /// </summary>
        public ForStatement(VariableReference controlVariable, Expression startExpression, Expression endExpression, global::System.Collections.Generic.IEnumerable<Statement> statements) : 
                this(controlVariable, startExpression, endExpression, null, statements)
        {
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Syritia.Compiler.Model.Statements.VariableReference"/> of this <see cref="Syritia.Compiler.Model.Statements.ForStatement"/>.
        /// </summary>
        public VariableReference ControlVariable
        {
            get
            {
                return this.controlVariable;
            }
            set
            {
                if ((object.ReferenceEquals(this.controlVariable, value) == false))
                {
                    if (((value == null) 
                                && (this.controlVariable != null)))
                    {
                        this.controlVariable.Parent = null;
                    }
                    this.controlVariable = value;
                    if ((this.controlVariable != null))
                    {
                        this.controlVariable.Parent = this;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Syritia.Compiler.Model.Statements.Expression"/> of this <see cref="Syritia.Compiler.Model.Statements.ForStatement"/>.
        /// </summary>
        public Expression StartExpression
        {
            get
            {
                return this.startExpression;
            }
            set
            {
                if ((object.ReferenceEquals(this.startExpression, value) == false))
                {
                    if (((value == null) 
                                && (this.startExpression != null)))
                    {
                        this.startExpression.Parent = null;
                    }
                    this.startExpression = value;
                    if ((this.startExpression != null))
                    {
                        this.startExpression.Parent = this;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Syritia.Compiler.Model.Statements.Expression"/> of this <see cref="Syritia.Compiler.Model.Statements.ForStatement"/>.
        /// </summary>
        public Expression EndExpression
        {
            get
            {
                return this.endExpression;
            }
            set
            {
                if ((object.ReferenceEquals(this.endExpression, value) == false))
                {
                    if (((value == null) 
                                && (this.endExpression != null)))
                    {
                        this.endExpression.Parent = null;
                    }
                    this.endExpression = value;
                    if ((this.endExpression != null))
                    {
                        this.endExpression.Parent = this;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Syritia.Compiler.Model.Statements.Expression"/> of this <see cref="Syritia.Compiler.Model.Statements.ForStatement"/>.
        /// </summary>
        public Expression StepExpression
        {
            get
            {
                return this.stepExpression;
            }
            set
            {
                if ((object.ReferenceEquals(this.stepExpression, value) == false))
                {
                    if (((value == null) 
                                && (this.stepExpression != null)))
                    {
                        this.stepExpression.Parent = null;
                    }
                    this.stepExpression = value;
                    if ((this.stepExpression != null))
                    {
                        this.stepExpression.Parent = this;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets a list of the child <see cref="Syritia.Compiler.Model.Statements.Statement"/> items contained in this <see cref="Syritia.Compiler.Model.Statements.ForStatement"/> instance.
        /// </summary>
        public CompilerProjectNodeCollection<Statement> Statements
        {
            get
            {
                // The list is created lazily on first read. Reading Statements therefore allocates
                // it, even when it stays empty.
                if ((this.statements == null))
                {
                    this.statements = new CompilerProjectNodeCollection<Statement>(this);
                }
                return this.statements;
            }
        }
        
        /// <summary>
        /// Calls the <see cref="M:Syritia.Compiler.Model.CompilerProjectNodeVisitor.VisitForStatement(Syritia.Compiler.Model.Statements.ForStatement)" /> method on the visitor, after first executing the <c>VisitItemHelper</c> method for each child item in this instance.
        /// </summary>
        /// <param name="visitor">The <see cref="Syritia.Compiler.Model.CompilerProjectNodeVisitor"/> to execute the method on.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification="This is generated code.")]
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if ((visitor == null))
            {
                throw new System.ArgumentNullException("visitor");
            }
            // Children are visited in order: control variable, start, end, step, then body
            // statements. The node itself is visited last, so visitors see a post-order walk.
            CompilerProjectNode.ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] {
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.controlVariable, temp),
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.startExpression, temp),
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.endExpression, temp),
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.stepExpression, temp),
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.statements, temp),
                        (CompilerProjectNodeVisitor temp) => temp.VisitForStatement(this)}, visitor);
        }
        
        /// <summary>
        /// Copies the attached user data from a source node to this <see cref="Syritia.Compiler.Model.Statements.ForStatement"/> instance.
        /// </summary>
        /// <param name="sourceNode">The source <see cref="Syritia.Compiler.Model.CompilerProjectNode"/> to copy from.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The cast throws InvalidCastException if the source is not a ForStatement. Only
            // structurally matching trees are expected here.
            ForStatement sourceItem = ((ForStatement)(sourceNode));
            if ((this.controlVariable != null))
            {
                // Children are only visited when this side holds them. The matching source child
                // is passed as found, and it may be null.
                this.controlVariable.CopyUserData(sourceItem.controlVariable);
            }
            if ((this.startExpression != null))
            {
                this.startExpression.CopyUserData(sourceItem.startExpression);
            }
            if ((this.endExpression != null))
            {
                this.endExpression.CopyUserData(sourceItem.endExpression);
            }
            if ((this.stepExpression != null))
            {
                this.stepExpression.CopyUserData(sourceItem.stepExpression);
            }
            if ((this.statements != null))
            {
                // The source is indexed by this node's count, so the source must hold at least as
                // many statements in the same order. A shorter source list throws, and a null
                // source list throws once this list is non-empty.
                for (int index = 0; (index < this.statements.Count); index = (index + 1))
                {
                    // Each child copies from the child at the same position, so reordering either
                    // list before copying pairs user data with the wrong statement.
                    this.statements[index].CopyUserData(sourceItem.statements[index]);
                }
            }
            // The node's own user data is copied after all children, so children are filled in
            // before their parent.
            CompilerProjectNode.StaticCopyUserData(this, sourceNode);
        }
        
        /// <summary>
        /// Corrects the parent after deserialization.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // After deserialization each child's Parent is set again here. Lists that were never
            // created stay null and are skipped.
            if ((this.controlVariable != null))
            {
                this.controlVariable.Parent = this;
            }
            if ((this.startExpression != null))
            {
                this.startExpression.Parent = this;
            }
            if ((this.endExpression != null))
            {
                this.endExpression.Parent = this;
            }
            if ((this.stepExpression != null))
            {
                this.stepExpression.Parent = this;
            }
            if ((this.statements != null))
            {
                // The collection's own Parent is reset before its items. Otherwise, after
                // deserialization the collection would still point at the object it was serialized
                // with, or at none.
                this.statements.Parent = this;
                // Items in the list get this statement as Parent, not the collection, so walking
                // up from a child skips the collection.
                foreach (Statement child in this.statements)
                {
                    child.Parent = this;
                }
            }
        }

        public override StatementKind Kind
        {
            get
            {
                return StatementKind.ForStatement;
            }
        }
    }  
    
    /// <summary>
    /// Represents the <c>FunctionBlockCallStatement</c> statement, that describes the <c>FunctionBlockCallStatement</c> node.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class FunctionBlockCallStatement : Statement, System.Runtime.Serialization.IDeserializationCallback
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string typeName;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Parameter> parameters;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.FunctionBlockCallStatement"/> class.
        /// </summary>
        public FunctionBlockCallStatement(string name, global::System.Collections.Generic.IEnumerable<Parameter> parameters)
        {
            this.Name = name;
            // TypeName starts as an empty string, not null, until a later step sets it.
            this.typeName = string.Empty;
            // With a null parameter sequence the list stays unallocated until Parameters is read.
            if ((parameters != null))
            {
                this.parameters = new CompilerProjectNodeCollection<Parameter>(this);
                this.parameters.AddRange(parameters);
            }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.FunctionBlockCallStatement"/> class.
        /// </summary>
        public FunctionBlockCallStatement(string name) : 
                this(name, null)
        {
        }
        
        /// <summary>
        /// Gets or sets the type name of this <see cref="Syritia.Compiler.Model.Statements.FunctionBlockCallStatement"/>.
        /// </summary>
        public string TypeName
        {
            get
            {
                return this.typeName;
            }
            set
            {
                this.typeName = value;
            }
        }
        
        /// <summary>
        /// Gets a list of the child <see cref="Syritia.Compiler.Model.Statements.Parameter"/> items contained in this <see cref="Syritia.Compiler.Model.Statements.FunctionBlockCallStatement"/> instance.
        /// </summary>
        public CompilerProjectNodeCollection<Parameter> Parameters
        {
            get
            {
                // Reading Parameters always yields a list, and creates it on first access if it
                // was not already set.
                if ((this.parameters == null))
                {
                    this.parameters = new CompilerProjectNodeCollection<Parameter>(this);
                }
                return this.parameters;
            }
        }
        
        /// <summary>
        /// Calls the <see cref="M:Syritia.Compiler.Model.CompilerProjectNodeVisitor.VisitFunctionBlockCallStatement(Syritia.Compiler.Model.Statements.FunctionBlockCallStatement)" /> method on the visitor, after first executing the <c>VisitItemHelper</c> method for each child item in this instance.
        /// </summary>
        /// <param name="visitor">The <see cref="Syritia.Compiler.Model.CompilerProjectNodeVisitor"/> to execute the method on.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification="This is generated code.")]
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if ((visitor == null))
            {
                throw new System.ArgumentNullException("visitor");
            }
            // All parameters are visited before the call statement itself.
            CompilerProjectNode.ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] {
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.parameters, temp),
                        (CompilerProjectNodeVisitor temp) => temp.VisitFunctionBlockCallStatement(this)}, visitor);
        }
        
        /// <summary>
        /// Copies the attached user data from a source node to this <see cref="Syritia.Compiler.Model.Statements.FunctionBlockCallStatement"/> instance.
        /// </summary>
        /// <param name="sourceNode">The source <see cref="Syritia.Compiler.Model.CompilerProjectNode"/> to copy from.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            FunctionBlockCallStatement sourceItem = ((FunctionBlockCallStatement)(sourceNode));
            if ((this.parameters != null))
            {
                // The source parameters are read by this node's index, so the source must have at
                // least as many parameters in the same order. Otherwise this throws.
                for (int index = 0; (index < this.parameters.Count); index = (index + 1))
                {
                    this.parameters[index].CopyUserData(sourceItem.parameters[index]);
                }
            }
            CompilerProjectNode.StaticCopyUserData(this, sourceNode);
        }
        
        /// <summary>
        /// Corrects the parent after deserialization.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            if ((this.parameters != null))
            {
                // The collection is re-parented first, then each parameter, matching how the
                // constructor creates the list with this node as owner.
                this.parameters.Parent = this;
                foreach (Parameter child in this.parameters)
                {
                    child.Parent = this;
                }
            }
        }

        public override StatementKind Kind
        {
            get
            {
                return StatementKind.FunctionBlockCallStatement;
            }
        }
    }  
    
    /// <summary>
    /// Represents the <c>FunctionCallExpression</c> statement, that describes the <c>FunctionCallExpression</c> node.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class FunctionCallExpression : Expression, System.Runtime.Serialization.IDeserializationCallback
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Parameter> parameters;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.FunctionCallExpression"/> class.
        /// </summary>
        public FunctionCallExpression(string name, global::System.Collections.Generic.IEnumerable<Parameter> parameters)
        {
            this.Name = name;
            // A null parameter sequence leaves the list unallocated.
            if ((parameters != null))
            {
                this.parameters = new CompilerProjectNodeCollection<Parameter>(this);
                this.parameters.AddRange(parameters);
            }
        }
        
        /// <summary>
        /// Gets a list of the child <see cref="Syritia.Compiler.Model.Statements.Parameter"/> items contained in this <see cref="Syritia.Compiler.Model.Statements.FunctionCallExpression"/> instance.
        /// </summary>
        public CompilerProjectNodeCollection<Parameter> Parameters
        {
            get
            {
                if ((this.parameters == null))
                {
                    this.parameters = new CompilerProjectNodeCollection<Parameter>(this);
                }
                return this.parameters;
            }
        }
        
        /// <summary>
        /// Calls the <see cref="M:Syritia.Compiler.Model.CompilerProjectNodeVisitor.VisitFunctionCallExpression(Syritia.Compiler.Model.Statements.FunctionCallExpression)" /> method on the visitor, after first executing the <c>VisitItemHelper</c> method for each child item in this instance.
        /// </summary>
        /// <param name="visitor">The <see cref="Syritia.Compiler.Model.CompilerProjectNodeVisitor"/> to execute the method on.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification="This is generated code.")]
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if ((visitor == null))
            {
                throw new System.ArgumentNullException("visitor");
            }
            // Parameters are visited first, then the call expression itself.
            CompilerProjectNode.ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] {
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.parameters, temp),
                        (CompilerProjectNodeVisitor temp) => temp.VisitFunctionCallExpression(this)}, visitor);
        }
        
        /// <summary>
        /// Copies the attached user data from a source node to this <see cref="Syritia.Compiler.Model.Statements.FunctionCallExpression"/> instance.
        /// </summary>
        /// <param name="sourceNode">The source <see cref="Syritia.Compiler.Model.CompilerProjectNode"/> to copy from.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            FunctionCallExpression sourceItem = ((FunctionCallExpression)(sourceNode));
            if ((this.parameters != null))
            {
                // Pairs parameters by position, so the source call must list at least as many
                // parameters in the same order.
                for (int index = 0; (index < this.parameters.Count); index = (index + 1))
                {
                    this.parameters[index].CopyUserData(sourceItem.parameters[index]);
                }
            }
            CompilerProjectNode.StaticCopyUserData(this, sourceNode);
        }
        
        /// <summary>
        /// Corrects the parent after deserialization.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            if ((this.parameters != null))
            {
                // The collection and each parameter are pointed back at this call after
                // deserialization.
                this.parameters.Parent = this;
                foreach (Parameter child in this.parameters)
                {
                    child.Parent = this;
                }
            }
        }

        public override ExpressionKind Kind
        {
            get
            {
                return ExpressionKind.FunctionCall;
            }
        }

        public override string ToString()
        {
            // This goes through the Parameters property rather than the field, so ToString on a
            // call built without parameters allocates an empty list. For example, a call named F
            // with no parameters prints F(). With two parameters it prints F(a, b).
            return String.Format(CultureInfo.InvariantCulture, "{0}({1})", this.Name, String.Join(", ", this.Parameters.Select(temp => temp.ToString()).ToArray()));
        }
    }    
    
    /// <summary>
    /// Represents the <c>IfStatement</c> statement, that describes the <c>IfStatement</c> node.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class IfStatement : Statement, System.Runtime.Serialization.IDeserializationCallback
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Expression expression;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Statement> statements;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<ElsifStatement> elsifStatements;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Statement> elseStatements;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.IfStatement"/> class.
        /// </summary>
        public IfStatement(Expression expression, global::System.Collections.Generic.IEnumerable<Statement> statements, global::System.Collections.Generic.IEnumerable<ElsifStatement> elsifStatements, global::System.Collections.Generic.IEnumerable<Statement> elseStatements)
        {
            // Each of the three lists is allocated only when its sequence is non-null. An
            // IfStatement with no else therefore has a null elseStatements field until
            // ElseStatements is read.
            this.Expression = expression;
            if ((statements != null))
            {
                this.statements = new CompilerProjectNodeCollection<Statement>(this);
                this.statements.AddRange(statements);
            }
            if ((elsifStatements != null))
            {
                this.elsifStatements = new CompilerProjectNodeCollection<ElsifStatement>(this);
                this.elsifStatements.AddRange(elsifStatements);
            }
            if ((elseStatements != null))
            {
                this.elseStatements = new CompilerProjectNodeCollection<Statement>(this);
                this.elseStatements.AddRange(elseStatements);
            }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.IfStatement"/> class.
        /// </summary>
        public IfStatement(Expression expression, global::System.Collections.Generic.IEnumerable<Statement> statements, global::System.Collections.Generic.IEnumerable<ElsifStatement> elsifStatements) : 
                this(expression, statements, elsifStatements, null)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.IfStatement"/> class.
        /// </summary>
        public IfStatement(Expression expression, global::System.Collections.Generic.IEnumerable<Statement> statements, global::System.Collections.Generic.IEnumerable<Statement> elseStatements) : 
                this(expression, statements, null, elseStatements)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.IfStatement"/> class.
        /// </summary>
        public IfStatement(Expression expression, global::System.Collections.Generic.IEnumerable<Statement> statements) : 
                this(expression, statements, null, null)
        {
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Syritia.Compiler.Model.Statements.Expression"/> of this <see cref="Syritia.Compiler.Model.Statements.IfStatement"/>.
        /// </summary>
        public Expression Expression
        {
            get
            {
                return this.expression;
            }
            set
            {
                if ((object.ReferenceEquals(this.expression, value) == false))
                {
                    if (((value == null) 
                                && (this.expression != null)))
                    {
                        this.expression.Parent = null;
                    }
                    this.expression = value;
                    if ((this.expression != null))
                    {
                        this.expression.Parent = this;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets a list of the child <see cref="Syritia.Compiler.Model.Statements.Statement"/> items contained in this <see cref="Syritia.Compiler.Model.Statements.IfStatement"/> instance.
        /// </summary>
        public CompilerProjectNodeCollection<Statement> Statements
        {
            get
            {
                if ((this.statements == null))
                {
                    this.statements = new CompilerProjectNodeCollection<Statement>(this);
                }
                return this.statements;
            }
        }
        
        /// <summary>
        /// Gets a list of the child <see cref="Syritia.Compiler.Model.Statements.ElsifStatement"/> items contained in this <see cref="Syritia.Compiler.Model.Statements.IfStatement"/> instance.
        /// </summary>
        public CompilerProjectNodeCollection<ElsifStatement> ElsifStatements
        {
            get
            {
                if ((this.elsifStatements == null))
                {
                    this.elsifStatements = new CompilerProjectNodeCollection<ElsifStatement>(this);
                }
                return this.elsifStatements;
            }
        }
        
        /// <summary>
        /// Gets a list of the child <see cref="Syritia.Compiler.Model.Statements.Statement"/> items contained in this <see cref="Syritia.Compiler.Model.Statements.IfStatement"/> instance.
        /// </summary>
        public CompilerProjectNodeCollection<Statement> ElseStatements
        {
            get
            {
                if ((this.elseStatements == null))
                {
                    this.elseStatements = new CompilerProjectNodeCollection<Statement>(this);
                }
                return this.elseStatements;
            }
        }
        
        /// <summary>
        /// Calls the <see cref="M:Syritia.Compiler.Model.CompilerProjectNodeVisitor.VisitIfStatement(Syritia.Compiler.Model.Statements.IfStatement)" /> method on the visitor, after first executing the <c>VisitItemHelper</c> method for each child item in this instance.
        /// </summary>
        /// <param name="visitor">The <see cref="Syritia.Compiler.Model.CompilerProjectNodeVisitor"/> to execute the method on.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification="This is generated code.")]
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if ((visitor == null))
            {
                throw new System.ArgumentNullException("visitor");
            }
            // Visiting order is condition, then statements, elsif branches, else statements, and
            // finally the IfStatement itself.
            CompilerProjectNode.ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] {
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.expression, temp),
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.statements, temp),
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.elsifStatements, temp),
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.elseStatements, temp),
                        (CompilerProjectNodeVisitor temp) => temp.VisitIfStatement(this)}, visitor);
        }
        
        /// <summary>
        /// Copies the attached user data from a source node to this <see cref="Syritia.Compiler.Model.Statements.IfStatement"/> instance.
        /// </summary>
        /// <param name="sourceNode">The source <see cref="Syritia.Compiler.Model.CompilerProjectNode"/> to copy from.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            IfStatement sourceItem = ((IfStatement)(sourceNode));
            if ((this.expression != null))
            {
                this.expression.CopyUserData(sourceItem.expression);
            }
            if ((this.statements != null))
            {
                // The source must hold at least as many then-statements in the same order, or the
                // indexer throws.
                for (int index = 0; (index < this.statements.Count); index = (index + 1))
                {
                    this.statements[index].CopyUserData(sourceItem.statements[index]);
                }
            }
            if ((this.elsifStatements != null))
            {
                // Each branch list is walked by its own index and read from the same list on the
                // source. Statements, elsif branches and else statements are never cross-matched.
                for (int index = 0; (index < this.elsifStatements.Count); index = (index + 1))
                {
                    this.elsifStatements[index].CopyUserData(sourceItem.elsifStatements[index]);
                }
            }
            if ((this.elseStatements != null))
            {
                // The source must hold at least as many else-statements. A null source list throws
                // once this list is non-empty.
                for (int index = 0; (index < this.elseStatements.Count); index = (index + 1))
                {
                    this.elseStatements[index].CopyUserData(sourceItem.elseStatements[index]);
                }
            }
            CompilerProjectNode.StaticCopyUserData(this, sourceNode);
        }
        
        /// <summary>
        /// Corrects the parent after deserialization.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            if ((this.expression != null))
            {
                this.expression.Parent = this;
            }
            if ((this.statements != null))
            {
                // Each of the three lists is re-parented separately, and any list that was never
                // created is skipped.
                this.statements.Parent = this;
                foreach (Statement child in this.statements)
                {
                    child.Parent = this;
                }
            }
            if ((this.elsifStatements != null))
            {
                // Elsif branches get this IfStatement as Parent, the same as plain statements.
                this.elsifStatements.Parent = this;
                foreach (ElsifStatement child in this.elsifStatements)
                {
                    child.Parent = this;
                }
            }
            if ((this.elseStatements != null))
            {
                this.elseStatements.Parent = this;
                foreach (Statement child in this.elseStatements)
                {
                    child.Parent = this;
                }
            }
        }

        public override StatementKind Kind
        {
            get
            {
                return StatementKind.IfStatement;
            }
        }
    }  
    
    /// <summary>
    /// Represents the <c>InputParameter</c> statement, that describes the <c>InputParameter</c> node.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class InputParameter : Parameter, System.Runtime.Serialization.IDeserializationCallback
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Expression expression;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.InputParameter"/> class.
        /// </summary>
        public InputParameter(string name, Expression expression)
        {
            // Name is set before Expression. The expression is attached through the property
            // setter, so it gets this parameter as Parent.
            this.Name = name;
            this.Expression = expression;
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Syritia.Compiler.Model.Statements.Expression"/> of this <see cref="Syritia.Compiler.Model.Statements.InputParameter"/>.
        /// </summary>
        public Expression Expression
        {
            get
            {
                return this.expression;
            }
            set
            {
                if ((object.ReferenceEquals(this.expression, value) == false))
                {
                    if (((value == null) 
                                && (this.expression != null)))
                    {
                        this.expression.Parent = null;
                    }
                    this.expression = value;
                    if ((this.expression != null))
                    {
                        this.expression.Parent = this;
                    }
                }
            }
        }
        
        /// <summary>
        /// Calls the <see cref="M:Syritia.Compiler.Model.CompilerProjectNodeVisitor.VisitInputParameter(Syritia.Compiler.Model.Statements.InputParameter)" /> method on the visitor, after first executing the <c>VisitItemHelper</c> method for each child item in this instance.
        /// </summary>
        /// <param name="visitor">The <see cref="Syritia.Compiler.Model.CompilerProjectNodeVisitor"/> to execute the method on.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification="This is generated code.")]
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if ((visitor == null))
            {
                throw new System.ArgumentNullException("visitor");
            }
            // The bound expression is visited before the parameter itself.
            CompilerProjectNode.ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] {
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.expression, temp),
                        (CompilerProjectNodeVisitor temp) => temp.VisitInputParameter(this)}, visitor);
        }
        
        /// <summary>
        /// Copies the attached user data from a source node to this <see cref="Syritia.Compiler.Model.Statements.InputParameter"/> instance.
        /// </summary>
        /// <param name="sourceNode">The source <see cref="Syritia.Compiler.Model.CompilerProjectNode"/> to copy from.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The source must be an InputParameter. Only its expression is paired with this one.
            InputParameter sourceItem = ((InputParameter)(sourceNode));
            if ((this.expression != null))
            {
                this.expression.CopyUserData(sourceItem.expression);
            }
            CompilerProjectNode.StaticCopyUserData(this, sourceNode);
        }
        
        /// <summary>
        /// Corrects the parent after deserialization.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            if ((this.expression != null))
            {
                // Re-attaches the bound expression after deserialization.
                this.expression.Parent = this;
            }
        }

        public override ParameterKind Kind
        {
            get
            {
                return ParameterKind.Input;
            }
        }
    }  
    
    /// <summary>
    /// Represents the <c>Binary</c> statement, that describes the <c>BinaryExpression</c> node.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class BinaryExpression : Expression, System.Runtime.Serialization.IDeserializationCallback
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Expression leftExpression;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Expression rightExpression;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private OperatorType operatorType;
        
        /// <summary>
        /// The field is marked optional so that streams written before it existed still
        /// deserialize; in those, IsSafeOperation comes back as false, the default for bool.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [System.Runtime.Serialization.OptionalField(VersionAdded=(int)CompilerProjectVersion.EighthVersion)]
        private bool isSafeOperation;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.BinaryExpression"/> class.
        /// </summary>
        public BinaryExpression(Expression leftExpression, Expression rightExpression, OperatorType operatorType)
        {
            // The operands are set through their properties so each gets this node as Parent. The
            // operator is stored directly, and IsSafeOperation keeps its default of false.
            this.LeftExpression = leftExpression;
            this.RightExpression = rightExpression;
            this.operatorType = operatorType;
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Syritia.Compiler.Model.Statements.Expression"/> of this <see cref="Syritia.Compiler.Model.Statements.BinaryExpression"/>.
        /// </summary>
        public Expression LeftExpression
        {
            get
            {
                return this.leftExpression;
            }
            set
            {
                if ((object.ReferenceEquals(this.leftExpression, value) == false))
                {
                    if (((value == null) 
                                && (this.leftExpression != null)))
                    {
                        this.leftExpression.Parent = null;
                    }
                    this.leftExpression = value;
                    if ((this.leftExpression != null))
                    {
                        this.leftExpression.Parent = this;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Syritia.Compiler.Model.Statements.Expression"/> of this <see cref="Syritia.Compiler.Model.Statements.BinaryExpression"/>.
        /// </summary>
        public Expression RightExpression
        {
            get
            {
                return this.rightExpression;
            }
            set
            {
                if ((object.ReferenceEquals(this.rightExpression, value) == false))
                {
                    if (((value == null) 
                                && (this.rightExpression != null)))
                    {
                        this.rightExpression.Parent = null;
                    }
                    this.rightExpression = value;
                    if ((this.rightExpression != null))
                    {
                        this.rightExpression.Parent = this;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Syritia.Compiler.Model.Statements.OperatorType"/> of this <see cref="Syritia.Compiler.Model.Statements.BinaryExpression"/>.
        /// </summary>
        public OperatorType OperatorType
        {
            get
            {
                return this.operatorType;
            }
            set
            {
                this.operatorType = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value determining whether this <see cref="Syritia.Compiler.Model.Statements.BinaryExpression"/> is a safe operation.
        /// </summary>
        public bool IsSafeOperation
        {
            get
            {
                return this.isSafeOperation;
            }
            set
            {
                this.isSafeOperation = value;
            }
        }
        
        /// <summary>
        /// Calls the <see cref="M:Syritia.Compiler.Model.CompilerProjectNodeVisitor.VisitBinaryExpression(Syritia.Compiler.Model.Statements.BinaryExpression)" /> method on the visitor, after first executing the <c>VisitItemHelper</c> method for each child item in this instance.
        /// </summary>
        /// <param name="visitor">The <see cref="Syritia.Compiler.Model.CompilerProjectNodeVisitor"/> to execute the method on.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification="This is generated code.")]
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if ((visitor == null))
            {
                throw new System.ArgumentNullException("visitor");
            }
            // The left operand is visited before the right, and the node itself after both.
            CompilerProjectNode.ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] {
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.leftExpression, temp),
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.rightExpression, temp),
                        (CompilerProjectNodeVisitor temp) => temp.VisitBinaryExpression(this)}, visitor);
        }
        
        /// <summary>
        /// Copies the attached user data from a source node to this <see cref="Syritia.Compiler.Model.Statements.BinaryExpression"/> instance.
        /// </summary>
        /// <param name="sourceNode">The source <see cref="Syritia.Compiler.Model.CompilerProjectNode"/> to copy from.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The source must be a BinaryExpression. Operands are paired by side, left with left
            // and right with right.
            BinaryExpression sourceItem = ((BinaryExpression)(sourceNode));
            if ((this.leftExpression != null))
            {
                this.leftExpression.CopyUserData(sourceItem.leftExpression);
            }
            if ((this.rightExpression != null))
            {
                this.rightExpression.CopyUserData(sourceItem.rightExpression);
            }
            CompilerProjectNode.StaticCopyUserData(this, sourceNode);
        }
        
        /// <summary>
        /// Corrects the parent after deserialization.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // Both operands are re-attached separately, and a missing operand is skipped.
            if ((this.leftExpression != null))
            {
                this.leftExpression.Parent = this;
            }
            if ((this.rightExpression != null))
            {
                this.rightExpression.Parent = this;
            }
        }

        public override ExpressionKind Kind
        {
            get
            {
                return ExpressionKind.Binary;
            }
        }

        public override string ToString()
        {
            // The operator text depends on both the operator type and IsSafeOperation, so the same
            // OperatorType can print differently. A null operand prints as an empty string.
            return String.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", this.leftExpression, this.operatorType.TranslateToIecString(this.isSafeOperation), this.rightExpression);
        }
    }    
    
    /// <summary>
    /// Represents the <c>OutputParameter</c> statement, that describes the <c>OutputParameter</c> node.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class OutputParameter : Parameter, System.Runtime.Serialization.IDeserializationCallback
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VariableReference variable;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isNegated;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.OutputParameter"/> class.
        /// </summary>
        public OutputParameter(string name, VariableReference variable, bool isNegated)
        {
            // Variable goes through its setter to take ownership. IsNegated is stored directly, so
            // negation is not part of the child node.
            this.Name = name;
            this.Variable = variable;
            this.isNegated = isNegated;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.OutputParameter"/> class.
        /// </summary>
        public OutputParameter(string name, VariableReference variable) : 
                this(name, variable, false)
        {
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Syritia.Compiler.Model.Statements.VariableReference"/> of this <see cref="Syritia.Compiler.Model.Statements.OutputParameter"/>.
        /// </summary>
        public VariableReference Variable
        {
            get
            {
                return this.variable;
            }
            set
            {
                if ((object.ReferenceEquals(this.variable, value) == false))
                {
                    if (((value == null) 
                                && (this.variable != null)))
                    {
                        this.variable.Parent = null;
                    }
                    this.variable = value;
                    if ((this.variable != null))
                    {
                        this.variable.Parent = this;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets or sets a value determining whether this <see cref="Syritia.Compiler.Model.Statements.OutputParameter"/> is negated.
        /// </summary>
        public bool IsNegated
        {
            get
            {
                return this.isNegated;
            }
            set
            {
                this.isNegated = value;
            }
        }
        
        /// <summary>
        /// Calls the <see cref="M:Syritia.Compiler.Model.CompilerProjectNodeVisitor.VisitOutputParameter(Syritia.Compiler.Model.Statements.OutputParameter)" /> method on the visitor, after first executing the <c>VisitItemHelper</c> method for each child item in this instance.
        /// </summary>
        /// <param name="visitor">The <see cref="Syritia.Compiler.Model.CompilerProjectNodeVisitor"/> to execute the method on.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification="This is generated code.")]
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if ((visitor == null))
            {
                throw new System.ArgumentNullException("visitor");
            }
            // Only the variable is visited as a child. The Name and IsNegated values carry no
            // node.
            CompilerProjectNode.ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] {
                        (CompilerProjectNodeVisitor temp) => CompilerProjectNode.VisitItemHelper(this.variable, temp),
                        (CompilerProjectNodeVisitor temp) => temp.VisitOutputParameter(this)}, visitor);
        }
        
        /// <summary>
        /// Copies the attached user data from a source node to this <see cref="Syritia.Compiler.Model.Statements.OutputParameter"/> instance.
        /// </summary>
        /// <param name="sourceNode">The source <see cref="Syritia.Compiler.Model.CompilerProjectNode"/> to copy from.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The source must be an OutputParameter. Only the variable reference child is paired.
            OutputParameter sourceItem = ((OutputParameter)(sourceNode));
            if ((this.variable != null))
            {
                this.variable.CopyUserData(sourceItem.variable);
            }
            CompilerProjectNode.StaticCopyUserData(this, sourceNode);
        }
        
        /// <summary>
        /// Corrects the parent after deserialization.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // Puts the variable reference back under this parameter after deserialization.
            if ((this.variable != null))
            {
                this.variable.Parent = this;
            }
        }

        public override ParameterKind Kind
        {
            get
            {
                return ParameterKind.Output;
            }
        }
    }   
    
    /// <summary>
    /// Represents the <c>PragmaStatement</c> statement, that describes the <c>PragmaStatement</c> node.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.SerializableAttribute()]
    public sealed class PragmaStatement : Statement
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string key;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string value;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Syritia.Compiler.Model.Statements.PragmaStatement"/> class.
        /// </summary>
        public PragmaStatement(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
        
        /// <summary>
        /// Gets or sets the key of this <see cref="Syritia.Compiler.Model.Statements.PragmaStatement"/>.
        /// </summary>
        public string Key
        {
            get
            {
                return this.key;
            }
            set
            {
                this.key = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the value of this <see cref="Syritia.Compiler.Model.Statements.PragmaStatement"/>.
        /// </summary>
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
        
        /// <summary>
        /// Calls the <see cref="M:Syritia.Compiler.Model.CompilerProjectNodeVisitor.VisitPragmaStatement(Syritia.Compiler.Model.Statements.PragmaStatement)" /> method on the visitor, after first executing the <c>VisitItemHelper</c> method for each child item in this instance.
        /// </summary>
        /// <param name="visitor">The <see cref="Syritia.Compiler.Model.CompilerProjectNodeVisitor"/> to execute the method on.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification="This is generated code.")]
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if ((visitor == null))
            {
                throw new System.ArgumentNullException("visitor");
            }
            CompilerProjectNode.ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] {
                        (CompilerProjectNodeVisitor temp) => temp.VisitPragmaStatement(this)}, visitor);
        }
        
        /// <summary>
        /// Copies the attached user data from a source node to this <see cref="Syritia.Compiler.Model.Statements.PragmaStatement"/> instance.
        /// </summary>
        /// <param name="sourceNode">The source <see cref="Syritia.Compiler.Model.CompilerProjectNode"/> to copy from.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // Only the node's own user data is copied, since there are no children to pair.
            CompilerProjectNode.StaticCopyUserData(this, sourceNode);
        }

        public override StatementKind Kind
        {
            get
            {
                return StatementKind.PragmaStatement;
            }
        }
    }
}
