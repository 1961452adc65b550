using System;
using System.Collections.Generic;
using System.Diagnostics;
using Syritia.Compiler.Model;

namespace Syritia.Compiler
{
	/// <summary>
	/// Enumerator for accessing all variable declarations of a program organization unit (pou) or a configuration.
	/// </summary>
	/// <remarks>
	/// Do not use this class within your code. Use ProgramOrganizationUnit.Variables or Configuration.GlobalVariables instead.
	/// </remarks>
	public class VariableEnumerable : IEnumerable<Variable>
	{
		#region Private Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CompilerProjectNodeCollection<VariableWorksheet> worksheets;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private VariableKind[] filterKinds;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pou">The program organization unit, which contains the variables to enumerate.</param>
		/// <param name="filterKinds">Defines the kinds of variables that should be enumerated.</param>
		public VariableEnumerable( ProgramOrganizationUnit pou, params VariableKind[] filterKinds ) : this( filterKinds )
		{
			if ( pou == null )
			{
				throw new ArgumentNullException( "pou" );
			}
			
			// Worksheets are read when enumeration runs, so later changes to the collection show
			// up in the results.
			this.worksheets = pou.VariableWorksheets;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="configuration">The configuration, which contains the variables to enumerate.</param>
		/// <param name="filterKinds">Defines the kinds of variables that should be enumerated.</param>
		public VariableEnumerable( Configuration configuration, params VariableKind[] filterKinds ) : this( filterKinds )
		{
			if ( configuration == null )
			{
				throw new ArgumentNullException( "configuration" );
			}
			
			this.worksheets = configuration.GlobalVariableWorksheets;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="resource">The resource, which contains the variables to enumerate.</param>
		/// <param name="filterKinds">Defines the kinds of variables that should be enumerated.</param>
		public VariableEnumerable( Resource resource, params VariableKind[] filterKinds ) : this( filterKinds )
		{
			if ( resource == null )
			{
				throw new ArgumentNullException( "resource" );
			}
			
			this.worksheets = resource.GlobalVariableWorksheets;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="filterKinds">Defines the kinds of variables that should be enumerated.</param>
		private VariableEnumerable( params VariableKind[] filterKinds )
		{
			this.filterKinds = filterKinds;
			
			if ( this.filterKinds == null )
			{
				this.filterKinds = new VariableKind[ 0 ];
			}
		}
		#endregion
		
		#region IEnumerable<Variable> Members
		/// <summary>
		/// Returns the enumerator for accessing all variable declarations.
		/// </summary>
		/// <returns>An enumerator.</returns>
		/// <remarks>
		/// Do not use this method within your code. Use ProgramOrganizationUnit.Variables or Configuration.GlobalVariables instead.
		/// </remarks>
		public IEnumerator<Variable> GetEnumerator()
		{
			// Variables are yielded in worksheet order and then in declaration order within each
			// worksheet. Nothing is sorted or deduplicated.
			foreach( VariableWorksheet worksheet in worksheets )
			{
				foreach( Variable variable in worksheet.Variables )
				{
					Boolean returnVariable = false;

					if ( filterKinds.Length == 0 )
					{
						returnVariable = true;
					}
					else
					{
						// A variable is yielded once even if its kind appears in the filter more
						// than once, because the loop breaks at the first match.
						foreach( VariableKind kind in filterKinds )
						{
							if ( variable.Kind == kind )
							{
								returnVariable = true;
								break;
							}
						}
					}
					
					if ( returnVariable )
					{
						yield return variable;
					}
				}
			}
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
