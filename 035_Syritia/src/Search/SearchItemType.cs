/*
 * An immutable pair of a display name and a system name, set once in the constructor.
 */
namespace Syritia.Search
{
    public class SearchItemType
    {
        private string displayName = "";
        private string systemName = "";

        public SearchItemType(string displayName, string systemName)
        {
            this.displayName = displayName;
            this.systemName = systemName;
        }

        public string DisplayName
        {
            get { return displayName; }
        }

        public string SystemName
        {
            get { return systemName; }
        }

        /// <summary>
        /// Formatting this object as text yields the display name, not the type name.
        /// </summary>
        public override string ToString()
        {
            return displayName;
        }
    }
}
