namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Why objects are serialized.
	/// </summary>
	public enum SerializationMode
	{
		/// <summary>The object alone, as it is kept.</summary>
		Standard,
		/// <summary>For a copy into another root.</summary>
		Copy,
		/// <summary>For a clone that keeps its references.</summary>
		Clone,
		/// <summary>With every object it refers to.</summary>
		AllReferences
	}
}
