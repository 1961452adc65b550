namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A lexicon of a solution: the texts of a language.
	/// </summary>
	public interface ILexicon
	{
		string Name { get; }
	}
}
