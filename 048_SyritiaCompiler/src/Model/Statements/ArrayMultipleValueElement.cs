using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.Statements
{
    /// <summary>
    /// Contains a statement of the form expression[,expression]*, where the [,expression]* part is optional.
    /// Elements of this type occur in array multi-element constant value statements.
    /// </summary>
    [Serializable]
    public sealed class ArrayMultipleValueElement : CompilerProjectNode, IDeserializationCallback
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayMultipleValueElement"/> class.
        /// </summary>
        /// <param name="count">The number of repetitions of the given expressions. Also known as dup count</param>
        /// <param name="expressions">The collection of expressions of which the avlue is repeated <paramref name="count"/> times.</param>
        [SuppressMessage("Microsoft.Contracts", "CA2000:CallDisposeOnTheReturnValue", Justification = "Disposed in two argument constructor")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Allow null values in expressions")]
        public ArrayMultipleValueElement(
            int count,
            IEnumerable<Expression> expressions)
        {
            this.count = count;
            // A null sequence leaves the field null; the Expressions getter then creates an empty
            // collection on demand.
            if (expressions != null)
            {
                this.expressions = new CompilerProjectNodeCollection<Expression>(this);
                // The expressions are added to a collection owned by this element.
                this.expressions.AddRange(expressions);
            }
        }

        /// <summary>
        /// Gets or sets the number of repetitions of the given expressions. Also known as dup count.
        /// </summary>
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        /// <summary>
        /// Gets the collection of expressions of which the avlue is repeated <see cref="Count"/> times.
        /// </summary>
        public CompilerProjectNodeCollection<Expression> Expressions
        {
            get
            {
                if (expressions == null)
                {
                    expressions = new CompilerProjectNodeCollection<Expression>(this);
                }
                return expressions;
            }
        }

        /// <summary>
        /// Allow a visit by the provided compiler product visitor or any derived class.
        /// </summary>
        /// <param name="visitor">The visitor which tranverses this compiler product.</param>
        /// <exception cref="System.ArgumentNullException">
        /// visitor is null.
        /// </exception>
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // Expressions are visited before the element itself; a null field is passed through
            // without being created.
            ExecuteVisitorActions(
                new System.Action<CompilerProjectNodeVisitor>[]
                {
                    (temp) => { VisitItemHelper(expressions, temp); },
                    (temp) => { temp.VisitArrayMultipleValueElement(this); } 
                },
                visitor);
        }

        /// <summary>
        /// Helper method that copies the expressions collection to another instance of <see cref="ArrayMultipleValueElement"/>.
        /// </summary>
        /// <param name="sourceNode">The instance that contains the user data defined information to be copied.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The source must be an ArrayMultipleValueElement with at least as many expressions in
            // the same order.
            ArrayMultipleValueElement sourceElement = (ArrayMultipleValueElement)sourceNode;

            if (expressions != null)
            {
                for (int index = 0; index < expressions.Count; index++)
                {
                    expressions[index].CopyUserData(sourceElement.expressions[index]);
                }
            }

            StaticCopyUserData(this, sourceNode);
        }

        /// <summary>
        /// Re-attaches the collection and each expression to this element after deserialization.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (expressions != null)
            {
                expressions.Parent = this;
                foreach (Expression expression in expressions)
                {
                    expression.Parent = this;
                }
            }
        }

        /// <summary>
        /// The number of repetitions of the given expressions. Also known as dup count.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int count;

        /// <summary>
        /// The collection of expressions of which the avlue is repeated <see cref="count"/> times.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Expression> expressions;
    }
}
