using System;
using System.ComponentModel;

namespace Syritia.Compiler
{
	/// <summary>
	/// Provides information about the results of IEC 61131-3 generator code compilation.
	/// </summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GeneratorResults
	{
		/// <summary>
		/// Initializes a new instance of the GeneratorResults class.
		/// </summary>
		/// <param name="errorCount">The number of errors in source that prevent compilation.</param>
		/// <param name="warningCount">
		/// The number of warnings in the source code that do not prevent the generation of output code.
		/// </param>
		/// <param name="output">The generated source.</param>
		public GeneratorResults(string output, int errorCount, int warningCount)
		{
			// The counts are stored as given; an ErrorCount above zero still keeps whatever Output
			// was passed in.
			Output = output;
			ErrorCount = errorCount;
			WarningCount = warningCount;
		}

		/// <summary>
		/// Gets the number of errors in source that prevent compilation.
		/// </summary>
		public int ErrorCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the generated source.
		/// </summary>
		public string Output
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the number of warnings in the source code that do not prevent the generation of output code.
		/// </summary>
		public int WarningCount
		{
			get;
			private set;
		}
	}
}
