namespace Syritia.Internal.Views {
    /// <summary>
    /// Test hook that reads output window contents by category without going through the UI.
    /// </summary>
    public interface IOutputWindowTest {

        /// <summary>
        /// returns all available outputwindows (all categories)
        /// </summary>
        string[] GetAllCategories();

        /// <summary>
        /// returns all outputmessages of the given category that are currently shown in the outputwindow.
        /// messages that are filtered due to other category settings are ignored
        /// </summary>
        /// <param name="category">the name of the category</param>
        /// <returns>array of visible messages</returns>
        string[] GetMessages(string category);

    }
}
