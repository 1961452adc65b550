namespace Syritia.Components {
	/// <summary>
	/// Reads the metadata of the open solution or of a solution file.
	/// </summary>
	public interface ISolutionInfoService {
		ISolutionInfo GetMetadata();

		ISolutionInfo GetMetadata(string solutionName);
	}
}
