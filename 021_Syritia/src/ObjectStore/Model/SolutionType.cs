namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// What a solution's working root is.
	/// </summary>
	public enum SolutionType
	{
		None,
		Project,
		Catalog,
		Lexicon,
		Clipboard,
		CatalogGroup,
		Solution
	}
}
