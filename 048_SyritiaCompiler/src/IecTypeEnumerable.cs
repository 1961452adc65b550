/*
 * Enumerates the IEC types of a compiler project together with those of its libraries, optionally
 * limited to some type kinds and optionally ordered so that every type comes after each type it
 * names as a dependency. GetEnumerator pulls from getEnumeratorHelper and lets checkIecType drop
 * elements whose kind is not in the filter. getEnumeratorHelper either walks the libraries and
 * then the project directly, or collects that same walk, builds a name-keyed dependency graph and
 * runs a repeated-pass topological sort. The static creators fix the filter kinds and cast each
 * element to DataType or ProgramOrganizationUnit. Enumeration is lazy, so each pass rebuilds the
 * graph and any exception appears on the first MoveNext, not at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syritia.Compiler.Model;

namespace Syritia.Compiler
{
    /// <summary>
    /// Specialized enumerable class to enumerate IecTypes of a compiler project and all its libraries.
    /// </summary>
    public class IecTypeEnumerable : IEnumerable<IecType>
    {
        #region Fields

        /// <summary>
        /// Root project; the constructor rejects null, so this is never null. Its Libraries are
        /// walked before its own types.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CompilerProject project;
        /// <summary>
        /// An empty array means no filtering. The constructor replaces null with an empty array, so
        /// checkIecType can always read Length.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IecTypeKind[] filterKinds;
        /// <summary>
        /// Set only in the constructor and passed to getEnumeratorHelper on every enumeration.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool sortByDependencies = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the IecTypeEnumerable class.
        /// </summary>
        /// <param name="project">The compiler project.</param>
        /// <param name="sortByDependencies">If set to <c>true</c> sort types by dependencies.</param>
        /// <param name="filterKinds">The IEC 61131-3 IecType kinds to be filtered.</param>
        public IecTypeEnumerable(CompilerProject project, bool sortByDependencies, params IecTypeKind[] filterKinds)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            this.project = project;
            this.filterKinds = filterKinds;
            // An explicit null passed for the params array arrives here as null, unlike a call
            // with no kinds. Normalizing it makes both cases mean "all kinds".
            if (filterKinds == null)
            {
                this.filterKinds = new IecTypeKind[0];
            }
            this.sortByDependencies = sortByDependencies;
        }

        /// <summary>
        /// Initializes a new instance of the IecTypeEnumerable class.
        /// </summary>
        /// <param name="project">The compiler project.</param>
        /// <param name="filterKinds">The IEC 61131-3 IecType kinds to be filtered.</param>
        public IecTypeEnumerable(CompilerProject project, params IecTypeKind[] filterKinds) :
            this(project, false, filterKinds)
        {
        }

        #endregion

        #region Enumerable creator

        /// <summary>
        /// Creates the derived locally defined and inherited DataType enumerable.
        /// </summary>
        /// <param name="project">The compiler project.</param>
        public static IEnumerable<DataType> CreateDerivedDataTypeEnumerable(CompilerProject project)
        {
            return CreateDerivedDataTypeEnumerable(project, false);
        }

        /// <summary>
        /// Creates the derived locally defined and inherited DataType enumerable.
        /// </summary>
        /// <param name="project">The compiler project.</param>
        /// <param name="sortByDependencies">if set to <c>true</c> sort by dependencies.</param>
        public static IEnumerable<DataType> CreateDerivedDataTypeEnumerable(CompilerProject project, bool sortByDependencies)
        {
            // EnumeratorHelper casts every element that passes this filter to DataType. An element
            // of these kinds that is not a DataType would raise InvalidCastException during
            // enumeration.
            IecTypeEnumerable enumerable =
            new IecTypeEnumerable(project, sortByDependencies, IecTypeKind.Array, IecTypeKind.Enumeration, IecTypeKind.Structure, IecTypeKind.UserString);
            return EnumeratorHelper<DataType>(enumerable);
        }

        /// <summary>
        /// Creates the program organization unit enumerable.
        /// </summary>
        /// <param name="project">The compiler project.</param>
        public static IEnumerable<ProgramOrganizationUnit> CreateProgramOrganizationUnitEnumerable(CompilerProject project)
        {
            return CreateProgramOrganizationUnitEnumerable(project, false);
        }

        /// <summary>
        /// Creates the program organization unit enumerable.
        /// </summary>
        /// <param name="project">The compiler project.</param>
        /// <param name="sortByDependencies">if set to <c>true</c> sort by dependencies.</param>
        public static IEnumerable<ProgramOrganizationUnit> CreateProgramOrganizationUnitEnumerable(CompilerProject project, bool sortByDependencies)
        {
            // As with the data type creator, each element of these three kinds is cast to
            // ProgramOrganizationUnit by EnumeratorHelper.
            IecTypeEnumerable enumerable =
            new IecTypeEnumerable(project, sortByDependencies, IecTypeKind.Function, IecTypeKind.FunctionBlock, IecTypeKind.Program);
            return EnumeratorHelper<ProgramOrganizationUnit>(enumerable);
        }
        #endregion

        #region Helper functions

        /// <summary>
        /// Enumerator helper to create instances to the desired type.
        /// </summary>
        /// <typeparam name="T">The type that should be returned.</typeparam>
        /// <param name="enumerable">The enumerable to be enumerated.</param>
        private static IEnumerable<T> EnumeratorHelper<T>(IecTypeEnumerable enumerable) where T : IecType
        {
            foreach (IecType iecType in enumerable)
            {
                // The cast runs only when the caller reaches this element, so a mismatched kind
                // fails midway through enumeration, not when the enumerable is created.
                T element = (T)iecType;
                yield return element;
            }
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<IecType> GetEnumerator()
        {
            // The filter is applied after ordering, so the sort always covers every type of the
            // project and its libraries. A missing dependency or a cycle among types outside the
            // filter still throws.
            foreach (IecType iecType in getEnumeratorHelper(sortByDependencies))
            {
                if (checkIecType(iecType))
                {
                    yield return iecType;
                }
            }
        }

        /// <summary>
        /// Gets the enumerator helper.
        /// </summary>
        /// <param name="sort">if set to <c>true</c> sort the enumerated types.</param>
        private IEnumerable<IecType> getEnumeratorHelper(bool sort)
        {
            // Unsorted order: each library in turn, then the project itself. Within each, the
            // order is elementary, generic, interface and program organization unit types, then
            // the data types of each worksheet.
            if (!sort)
            {
                foreach (CompilerProject project in this.project.Libraries)
                {
                    foreach (ElementaryDataType elementaryDataType in project.ElementaryDataTypes)
                    {
                        yield return elementaryDataType;
                    }
                    foreach (GenericDataType genericDataType in project.GenericDataTypes)
                    {
                        yield return genericDataType;
                    }
                    foreach (InterfaceType interfaceType in project.Interfaces)
                    {
                        yield return interfaceType;
                    }
                    foreach (ProgramOrganizationUnit programOrganizationUnit in project.ProgramOrganizationUnits)
                    {
                        yield return programOrganizationUnit;
                    }
                    foreach (DataTypeWorksheet dataTypeWorksheet in project.DataTypeWorksheets)
                    {
                        foreach (DataType dataType in dataTypeWorksheet.DataTypes)
                        {
                            yield return dataType;
                        }
                    }
                }

                foreach (ElementaryDataType elementaryDataType in this.project.ElementaryDataTypes)
                {
                    yield return elementaryDataType;
                }
                foreach (GenericDataType genericDataType in this.project.GenericDataTypes)
                {
                    yield return genericDataType;
                }
                foreach (InterfaceType interfaceType in this.project.Interfaces)
                {
                    yield return interfaceType;
                }
                foreach (ProgramOrganizationUnit programOrganizationUnit in this.project.ProgramOrganizationUnits)
                {
                    yield return programOrganizationUnit;
                }
                foreach (DataTypeWorksheet dataTypeWorksheet in this.project.DataTypeWorksheets)
                {
                    foreach (DataType dataType in dataTypeWorksheet.DataTypes)
                    {
                        yield return dataType;
                    }
                }
            }
            else
            {
                #region Sorted enumeration


                #region Create dependency tree 
                //key := iecType
                //value := iecTypes that depend on the key
                Dictionary<string, IecType> iecTypeDictionary = new Dictionary<string, IecType>();
                // For each type, the types that depend on it, so edges run from a dependency to
                // its dependents. Each dependent is listed once.
                Dictionary<IecType, List<IecType>> Dependencies = new Dictionary<IecType, List<IecType>>();
                // For each type, the number of distinct types it still waits for. The value -1
                // marks a type that has already been emitted.
                Dictionary<IecType, int> inverseDependencies = new Dictionary<IecType, int>();

                // The recursive call with false supplies the flat walk. Dictionary.Add throws
                // ArgumentException when two types share a name, so names must be unique across
                // the project and all its libraries.
                foreach (IecType iecType in getEnumeratorHelper(false))
                {
                    if (!string.IsNullOrEmpty(iecType.Name))
                    {
                        iecTypeDictionary.Add(iecType.Name, iecType);
                        Dependencies.Add(iecType, new List<IecType>());
                        inverseDependencies.Add(iecType, 0);
                    }
                    else
                    {
                        throw new Components.GeneralSyritiaException("One or more program organization units / data types have no name specified.");
                    }
                }

                foreach (IecType iecType in iecTypeDictionary.Values)
                {
                    // Dependencies are given as names and resolved through iecTypeDictionary. A
                    // name repeated in the list is recorded only once because of the Contains
                    // check.
                    foreach (string dependency in iecType.Dependencies)
                    {
                        if (iecTypeDictionary.ContainsKey(dependency))
                        {
                            IecType dependencyType = iecTypeDictionary[dependency];
                            if (!Dependencies[dependencyType].Contains(iecType))
                            {
                                Dependencies[dependencyType].Add(iecType);
                            }
                        }
                        else
                        {
                            // A dependency name that matches no type in the project or its
                            // libraries aborts the whole enumeration.
                            throw new Components.GeneralSyritiaException("One or more dependencies are missing.");
                        }
                    }
                }

                // This checks every key's dependent list for each type, so the work grows with the
                // square of the type count. For example, if A depends on B and C, then
                // inverseDependencies[A] becomes 2.
                foreach (IecType iecType in iecTypeDictionary.Values)
                {
                    foreach (IecType callee in Dependencies.Keys)
                    {
                        if (Dependencies[callee].Contains(iecType))
                        {
                            if (!Object.ReferenceEquals(callee, iecType))
                            {
                                inverseDependencies[iecType]++;
                            }
                            else
                            {
                                // A type that lists its own name appears in its own dependent list
                                // and is rejected here.
                                throw new Components.GeneralSyritiaException("Recursive dependency found!");
                            }
                        }
                    }
                }
                #endregion

                #region Generate and return sorted list 

                List<IecType> sorted = new List<IecType>();
                int count;
                int removed;

                //remaining types that can no longer be removed
                //indicate a cyclic dependency
                do
                {
                    count = 0;
                    removed = 0;
                    // Each pass emits every type whose count is 0 and decrements its dependents. A
                    // dependent that drops to 0 later in the same pass is emitted in that pass,
                    // while count only tallies types that were still waiting when visited.
                    // Example: A depends on B and A is visited first. Pass 1 counts A, emits B and
                    // drops A to 0. Pass 2 emits A with count 0, so the result is B, A.
                    foreach (IecType iecType in Dependencies.Keys)
                    {
                        if (inverseDependencies[iecType] == 0)
                        {
                            sorted.Add(iecType);
                            // Using -1 keeps an emitted type out of both the ==0 and the >0
                            // branches in later passes.
                            inverseDependencies[iecType] = -1;
                            removed++;

                            foreach (IecType dependency in Dependencies[iecType])
                            {
                                inverseDependencies[dependency]--;
                            }
                        }
                        else if (inverseDependencies[iecType] > 0)
                        {
                            count++;
                        }
                    }
                } while (count > 0 && removed > 0);

                // The loop stopped with types still waiting and no progress made, so they are in a
                // cycle or depend on one. For example, if A needs B and B needs A, both stay at 1.
                if (count > 0)
                {
                    throw new Components.GeneralSyritiaException("Recursive dependency found!");
                }

                // Nothing is yielded until the whole sort has finished.
                foreach (IecType iecType in sorted)
                {
                    yield return iecType;
                }
                #endregion

                #endregion
            }
        }

        /// <summary>
        /// Checks if the iecType matches the filter.
        /// </summary>
        /// <param name="iecType">The IEC type.</param>
        private bool checkIecType(IecType iecType)
        {
            bool returnVal = false;
            // With an empty filter every kind is accepted.
            if (filterKinds.Length == 0)
            {
                returnVal = true;
            }
            else
            {
                foreach (IecTypeKind kind in filterKinds)
                {
                    if (iecType.IecTypeKind == kind)
                    {
                        returnVal = true;
                        break;
                    }
                }
            }

            return returnVal;
        }
        #endregion

        #region IEnumerable Members

        /// <summary>
        /// The non-generic enumerator shares the same filtered, optionally sorted sequence.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
