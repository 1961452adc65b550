using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syritia.Compiler.Model;
using Syritia.Compiler.Model.Pragma;

namespace Syritia.Compiler
{
    /// <summary>
    /// Specialized enumerable class to enumerate the pragma definitions of a compiler project and all its libraries.
    /// </summary>
    public class PragmaDefinitionEnumerable : IEnumerable<PragmaDefinition>
    {
        #region Fields

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CompilerProject project;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PragmaDefinitionEnumerable class.
        /// </summary>
        /// <param name="project">The compiler project.</param>
        public PragmaDefinitionEnumerable(CompilerProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            this.project = project;
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<PragmaDefinition> GetEnumerator()
        {
            var pragmaDefinitions = project.Libraries.SelectMany(temp => temp.PragmaDefinitions).Union(project.PragmaDefinitions);

            foreach (PragmaDefinition pragmaDefinition in pragmaDefinitions)
            {
                yield return pragmaDefinition;
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
