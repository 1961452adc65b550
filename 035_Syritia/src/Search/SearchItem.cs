/*
 * A mutable record for one search hit: its text, a position string and a replaceable flag.
 */
namespace Syritia.Search
{
    public class SearchItem
    {
        private bool replaceable = false;
        public bool Replaceable
        {
            get { return replaceable; }
            set { replaceable = value; }
        }
        /// <summary>
        /// Text and Position start as empty strings rather than null.
        /// </summary>
        private string text = "";
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        private string position = "";
        public string Position
        {
            get { return position; }
            set { position = value; }
        }
    }
}
