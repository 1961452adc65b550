using System.Collections;

namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// type safe dictionary interface for saving one controlbarframe for each
	/// contextname
	/// </summary>
	public interface IControlBarFrameDictionary2 : IDictionary
	{
		/// <summary>
		/// indexer for <see cref="IControlBarFrame2"/>
		/// </summary>
		IControlBarFrame2 this[string key] { get; }
	}
}
