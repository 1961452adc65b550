using System.Collections;

namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// holds instances of the editorframe
	/// </summary>
	public interface IEditorFrameCollection2 : IList
	{
		/// <summary>
		/// returns a list containing all the editorframes which have no
		/// documents assigned, or they are unmodified
		/// </summary>
		/// <param name="documentType"></param>
		/// <returns></returns>
		IList Select(string documentType);

		/// <summary>
		///returns IEditorFrame that hosts given control
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		IEditorFrame2 Select(object control);

		/// <summary>
		/// closes all the editorframes
		/// </summary>
		/// <returns>returns false if some editorframe cant be closed</returns>
		bool CloseAll();

		/// <summary>
		/// closes all the editorframes that are visible
		/// </summary>
		/// <returns>returns true if all editorframes are closed</returns>
		bool CloseAllVisible();

	}
}
