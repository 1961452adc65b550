using System;
using System.ComponentModel;
namespace Syritia.Compiler
{
	/// <summary>
	/// Defines formatting parameters for the IEC 61131-3 generator.
	/// </summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GeneratorParameters
	{
		/// <summary>
		/// Initializes a new instance of the GeneratorParameters class using the default indent level 0.
		/// </summary>
		/// <param name="indentChars">
		/// The character sequence that is used to indent code lines in the generated output; for example, a tab or two
		/// space
		/// characters.
		/// </param>
		public GeneratorParameters(string indentChars)
			: this(indentChars, 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the GeneratorParameters class.
		/// </summary>
		/// <param name="indentChars">
		/// The character sequence that is used to indent code lines in the generated output; for example, a tab or two
		/// space
		/// characters.
		/// </param>
		/// <param name="indentLevel">The indent level.</param>
		public GeneratorParameters(string indentChars, int indentLevel)
		{
			// Neither value is checked; a null IndentChars or negative IndentLevel is stored as
			// given.
			IndentChars = indentChars;
			IndentLevel = indentLevel;
		}

		/// <summary>
		/// Gets or sets the character sequence that is used to indent code lines in the generated output; for example,
		/// a tab or two space characters.
		/// </summary>
		public string IndentChars
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the indent level.
		/// </summary>
		public int IndentLevel
		{
			get;
			set;
		}
	}
}
