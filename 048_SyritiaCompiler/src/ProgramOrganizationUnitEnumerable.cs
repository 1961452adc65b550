using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Syritia.Compiler.Model;
using Syritia.Components;

namespace Syritia.Compiler
{
	/// <summary>
	/// Enumerator for accessing all program organization units of a project.
	/// </summary>
	/// <remarks>
	/// Do not use this class within your code. Use Project.ProgramOrganizationUnits instead.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ProgramOrganizationUnitEnumerable : IEnumerable<ProgramOrganizationUnit>
	{
		#region Private Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CompilerProject project;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PouKind[] filterKinds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Boolean sortByDependencies;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="project">The project, which contains the program organization units to enumerate.</param>
		/// <param name="sortByDependencies">If <code>true</code>, the program organization units will be sorted that way, that a pou comes never before any dependency.</param>
		/// <param name="filterKinds">Defines the kinds of program organization units that should be enumerated.</param>
		public ProgramOrganizationUnitEnumerable( CompilerProject project, Boolean sortByDependencies, params PouKind[] filterKinds )
		{
			if ( project == null )
			{
				throw new ArgumentNullException( "project" );
			}
			
			this.project = project;
			this.filterKinds = filterKinds;
			
			if ( this.filterKinds == null )
			{
				this.filterKinds = new PouKind[ 0 ];
			}
			
			this.sortByDependencies = sortByDependencies;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="project">The project, which contains the program organization units to enumerate.</param>
		/// <param name="filterKinds">Defines the kinds of program organization units that should be enumerated.</param>
		public ProgramOrganizationUnitEnumerable( CompilerProject project, params PouKind[] filterKinds ) : this( project, false, filterKinds )
		{
		}
		#endregion

		#region IEnumerable<ProgramOrganizationUnit> Members
		/// <summary>
		/// Returns the enumerator for accessing all program organization units of a project.
		/// </summary>
		/// <returns>An enumerator.</returns>
		/// <remarks>
		/// Do not use this method within your code. Use Project.ProgramOrganizationUnits instead.
		/// </remarks>
		public IEnumerator<ProgramOrganizationUnit> GetEnumerator()
		{
			foreach( ProgramOrganizationUnit pou in getEnumeratorHelper( sortByDependencies ) )
			{
				if ( checkPou( pou ) )
				{
					yield return pou;
				}
			}
		}
		
		/// <summary>
		/// This has the same ordering rules as the data type enumerable. The difference is that the
		/// sort also takes in data types, so a unit may depend on a data type.
		/// </summary>
		private IEnumerable<ProgramOrganizationUnit> getEnumeratorHelper( Boolean sort )
		{
			if ( sort == false )
			{
				foreach( CompilerProject project in this.project.Libraries )
				{
					foreach( ProgramOrganizationUnit pou in project.ProgramOrganizationUnits )
					{
						yield return pou;
					}
				}
				foreach( ProgramOrganizationUnit pou in this.project.ProgramOrganizationUnits )
				{
					yield return pou;
				}
			}
			else
			{
				Dictionary<String, IecType> iecTypeByName = new Dictionary<String, IecType>();
				Dictionary<IecType, List<IecType>> dependencyEntryByIecType = new Dictionary<IecType, List<IecType>>();
				Dictionary<IecType, Int32> dependencyWeightByIecType = new Dictionary<IecType, Int32>();

				List<IecType> types = new List<IecType>();
				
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
						throw new GeneralSyritiaException( "One or more program organization units have no name specified." );
					}
				}

				// Data types are enumerated unsorted and unfiltered. They share the name
				// dictionary with the units, so a data type named like a unit makes Add throw
				// ArgumentException.
				DataTypeEnumerable dataTypeEnumerable = new DataTypeEnumerable( this.project );
				
				foreach( DataType dataType in dataTypeEnumerable )
				{
					if ( !String.IsNullOrEmpty( dataType.Name ) )
					{
						iecTypeByName.Add( dataType.Name, dataType );
						dependencyEntryByIecType.Add( dataType, new List<IecType>() );
						dependencyWeightByIecType.Add( dataType, 0 );
					}
					else
					{
						throw new GeneralSyritiaException( "One or more data types have no name specified." );
					}
				}
				
				
				foreach( IecType iecType in iecTypeByName.Values )
				{
					foreach( String dependency in iecType.Dependencies )
					{
						// Any referenced name that is neither a unit nor a data type stops the
						// whole sort.
						if ( iecTypeByName.ContainsKey( dependency ) )
						{
							IecType dependencyIecType = iecTypeByName[ dependency ];
							if ( !dependencyEntryByIecType[ dependencyIecType ].Contains( iecType ) )
							{
								dependencyEntryByIecType[ dependencyIecType ].Add( iecType );
							}
						}
						else
						{
							throw new GeneralSyritiaException( "One or more dependencies are missing." );
						}
					}
				}

				// Each weight is increased once for every type that has this type among its
				// dependents. Repeated names in one Dependencies list are recorded only once,
				// so the counts stay balanced.
				foreach( IecType iecType in iecTypeByName.Values )
				{
					foreach( KeyValuePair<IecType, List<IecType>> entry in dependencyEntryByIecType )
					{
						if ( entry.Value.Contains( iecType ) )
						{
							// A unit listed among its own dependents depends directly on itself.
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
				
				Int32 countOfNonReadyTypes = 0;
				Int32 countOfTypesWithoutWeight = 0;

				// Types are emitted in passes, and a type becomes ready once all its dependencies
				// have been emitted. The loop stops when everything is emitted, or when a pass
				// makes no progress, which indicates a cycle.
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
								dependencyWeightByIecType[ dependencyEntry ]--;
							}
						}
						else if ( dependencyWeight > 0)
						{
							countOfNonReadyTypes++;
						}
					}
				} while( countOfNonReadyTypes > 0 && countOfTypesWithoutWeight > 0 );
				
				// Some types still have a positive weight, so they lie on a cycle or depend on
				// one.
				if ( countOfNonReadyTypes > 0 )
				{
					throw new GeneralSyritiaException( "Recursive dependency found!" );
				}

				// Data types were only needed to order the units, and they are dropped here.
				foreach( IecType type in types )
				{
					if ( type is ProgramOrganizationUnit )
					{
						yield return type as ProgramOrganizationUnit;
					}
				}
			}
		}
		
		private Boolean checkPou( ProgramOrganizationUnit pou )
		{
			Boolean onDemand = false;
			
			if ( filterKinds.Length == 0 )
			{
				onDemand = true;
			}
			else
			{
				foreach( PouKind kind in filterKinds )
				{
					if ( pou.Kind == kind )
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
