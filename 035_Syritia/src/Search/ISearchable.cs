/*
 * Defines a search contract: begin with text, direction and options, then step onward.
 */
namespace Syritia.Search
{
    public enum SearchDirection { Up, Down }

    public interface ISearchable
    {
        bool StartSearch(string text, SearchDirection direction, SearchOptions options);
        bool SearchNext();
    }
}
