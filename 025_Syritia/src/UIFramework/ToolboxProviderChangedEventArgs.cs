/*
 * Event data carrying the provider object passed at construction, stored unchecked and exposed
 * read-only.
 */
namespace Syritia.UIFramework
{
    public class ToolboxProviderChangedEventArgs : System.EventArgs
    {
        private object provider;

        public ToolboxProviderChangedEventArgs(object provider)
        {
            this.provider = provider;
        }

        public object Provider
        {
            get { return this.provider; }
        }
    }
}
