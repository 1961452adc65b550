/*
 * Event arguments that carry a document's data object; because Data has a public setter, a handler
 * can replace the object it received.
 */
using System;

namespace Syritia.Documents
{
    public class DocumentDataEventArgs : EventArgs
    {
        private object data;
        public DocumentDataEventArgs(object data)
        {
            this.data = data;
        }

        public object Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
