/*
 * Mutable value type holding independent search flags. In default(SearchOptions) every flag is
 * false.
 */
namespace Syritia.Search
{
    public struct SearchOptions
    {
        public bool CaseSensitive { get; set; }
        public bool MatchWholeWord { get; set; }
        public bool UseRegularExpressions { get; set; }
        public bool SearchUpwards { get; set; }
        public bool WrapSearch { get; set; }
        public bool UseWildcards { get; set; }
    }
}
