using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Syritia.Compiler.Model;
using Syritia.Components;

namespace Syritia.Compiler
{
	/// <summary>
	/// Enumerator for accessing all data types of a project.
	/// </summary>
	/// <remarks>
	/// Do not use this class within your code. Use Project.DataTypes instead.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DataTypeEnumerable : IEnumerable<DataType>
	{
		#region Private Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CompilerProject project;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DataTypeKind[] filterKinds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Boolean sortByDependencies;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="project">The project, which contains the data types to enumerate.</param>
		/// <param name="sortByDependencies">If <code>true</code>, the data types will be sorted that way, that a data type comes never before any dependency.</param>
		/// <param name="filterKinds">Defines the kinds of data types that should be enumerated.</param>
		public DataTypeEnumerable( CompilerProject project, Boolean sortByDependencies, params DataTypeKind[] filterKinds)
		{
			if ( project == null )
			{
				throw new ArgumentNullException( "project" );
			}
			
			this.project = project;
			this.filterKinds = filterKinds;
			
			if ( this.filterKinds == null )
			{
				this.filterKinds = new DataTypeKind[ 0 ];
			}
			
			this.sortByDependencies = sortByDependencies;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="project">The project, which contains the data types to enumerate.</param>
		/// <param name="filterKinds">Defines the kinds of data types that should be enumerated.</param>
		public DataTypeEnumerable( CompilerProject project, params DataTypeKind[] filterKinds) : this( project, false, filterKinds )
		{
		}
		#endregion

		#region IEnumerable<DataType> Members
		/// <summary>
		/// Returns the enumerator for accessing all data types of a project.
		/// </summary>
		/// <returns>An enumerator.</returns>
		/// <remarks>
		/// Do not use this method within your code. Use Project.DataTypes instead.
		/// </remarks>
		public IEnumerator<DataType> GetEnumerator()
		{
			foreach( DataType dataType in getEnumeratorHelper( sortByDependencies ) )
			{
				if ( checkDataType( dataType ) )
				{
					yield return dataType;
				}
			}
		}
		
		/// <summary>
		/// With sort false, library types are yielded before the project's own, each in worksheet
		/// order. With sort true, the list is rebuilt as a dependency order, so a type is never
		/// yielded before any type it depends on.
		/// </summary>
		private IEnumerable<DataType> getEnumeratorHelper( Boolean sort )
		{
			if ( sort == false )
			{
				foreach( CompilerProject project in this.project.Libraries )
				{
					foreach( DataTypeWorksheet worksheet in project.DataTypeWorksheets )
					{
						foreach( DataType dataType in worksheet.DataTypes )
						{
							yield return dataType;
						}
					}
				}
				foreach( DataTypeWorksheet worksheet in this.project.DataTypeWorksheets )
				{
					foreach( DataType dataType in worksheet.DataTypes )
					{
						yield return dataType;
					}
				}
			}
			else
			{
				// Type names must be unique across the project and all libraries. A duplicate name
				// makes Dictionary.Add throw ArgumentException before any type is yielded.
				Dictionary<String, IecType> iecTypeByName = new Dictionary<String, IecType>();
				// This maps each type to the types that depend on it, so the edges run from the
				// dependency to the dependent.
				Dictionary<IecType, List<IecType>> dependencyEntryByIecType = new Dictionary<IecType, List<IecType>>();
				Dictionary<IecType, Int32> dependencyWeightByIecType = new Dictionary<IecType, Int32>();

				List<IecType> types = new List<IecType>();

				// Every type is named and indexed before any dependency is resolved, so a
				// dependency may refer to a type that is listed later.
				foreach( IecType iecType in getEnumeratorHelper( false ) )
				{
					if ( !String.IsNullOrEmpty( iecType.Name ) )
					{
						iecTypeByName.Add( iecType.Name, iecType );
						dependencyEntryByIecType.Add( iecType, new List<IecType>() );
						dependencyWeightByIecType.Add( iecType, 0 );
					}
					else
					{
						// Although the message names program organization units, this branch only
						// sees data types.
						throw new GeneralSyritiaException( "One or more program organization units have no name specified." );
					}
				}
				
				foreach( IecType iecType in iecTypeByName.Values )
				{
					// A dependency name that is not among the collected data types fails the whole
					// sort, so a data type may only depend on other data types.
					foreach( String dependency in iecType.Dependencies )
					{
						if ( iecTypeByName.ContainsKey( dependency ) )
						{
							IecType dependencyIecType = iecTypeByName[ dependency ];
							dependencyEntryByIecType[ dependencyIecType ].Add( iecType );
						}
						else
						{
							throw new GeneralSyritiaException( "One or more dependencies are missing." );
						}
					}
				}

				// The weight of a type is the number of dependency edges that point at it. This
				// count is quadratic in the number of types.
				foreach( IecType iecType in iecTypeByName.Values )
				{
					foreach( KeyValuePair<IecType, List<IecType>> entry in dependencyEntryByIecType )
					{
						foreach( IecType entryIecType in entry.Value )
						{
							if ( entryIecType == iecType )
							{
								// A type whose list of dependents contains itself depends directly
								// on itself.
								if ( entry.Key != iecType )
								{
									dependencyWeightByIecType[ iecType ]++;
								}
								else
								{
									throw new GeneralSyritiaException( "Recursive dependency found!" );
								}
							}
						}
					}
				}
				
				Int32 countOfNonReadyTypes = 0;
				Int32 countOfTypesWithoutWeight = 0;

				// Each pass emits every type whose dependencies have all been emitted, marks it -1
				// and lowers the weight of its dependents. Example: with A depending on B and B
				// depending on C, the starting weights are A=1, B=1, C=0. C is emitted first, then
				// B, then A. A dependent can also be emitted later in the same pass if its weight
				// reaches 0 before the loop reaches it.
				do
				{
					countOfNonReadyTypes = 0;
					countOfTypesWithoutWeight = 0;

					foreach( IecType iecType in dependencyEntryByIecType.Keys )
					{
						Int32 dependencyWeight = dependencyWeightByIecType[ iecType ];
						
						if ( dependencyWeight == 0 )
						{
							types.Add( iecType );
							dependencyWeightByIecType[ iecType ] = -1;
							countOfTypesWithoutWeight++;
							
							foreach( IecType dependencyEntry in dependencyEntryByIecType[ iecType ] )
							{
								// Changing a value in the weight dictionary during enumeration of
								// the other dictionary's keys is allowed, because only the
								// dictionary being enumerated must not change.
								dependencyWeightByIecType[ dependencyEntry ]--;
							}
						}
						else if ( dependencyWeight > 0)
						{
							countOfNonReadyTypes++;
						}
					}
				} while( countOfNonReadyTypes > 0 && countOfTypesWithoutWeight > 0 );

				if ( countOfNonReadyTypes > 0 )
				{
					throw new GeneralSyritiaException( "Recursive dependency found!" );
				}

				foreach( IecType type in types )
				{
					if ( type is DataType )
					{
						yield return type as DataType;
					}
				}									
			}
		}
		
		/// <summary>
		/// An empty filter, including one given as null, accepts every kind.
		/// </summary>
		private Boolean checkDataType( DataType dataType )
		{
			Boolean onDemand = false;
			
			if ( filterKinds.Length == 0 )
			{
				onDemand = true;
			}
			else
			{
				foreach( DataTypeKind kind in filterKinds )
				{
					if ( dataType.Kind == kind )
					{
						onDemand = true;
						break;
					}
				}
			}

			return onDemand;
		}
		#endregion

		#region IEnumerable Members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion
	}
}
