namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// How a list holds its objects.
	/// </summary>
	public enum RelationTypes
	{
		/// <summary>A list that only shows objects, e.g. a selection.</summary>
		Undefined,
		/// <summary>The list owns its objects.</summary>
		Composition,
		/// <summary>Same as Composition.</summary>
		Composite = Composition,
		/// <summary>The list refers to objects owned elsewhere.</summary>
		Association
	}
}
