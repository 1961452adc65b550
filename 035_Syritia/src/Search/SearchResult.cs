/*
 * Value type pairing a match's context text with its URI; Found is true exactly when the URI is
 * not null.
 */
using System;

namespace Syritia.Search
{
    public struct SearchResult
    {
        private Uri uri;
        private string context;

        public SearchResult(string context, Uri uri)
        {
            this.context = context;
            this.uri = uri;
        }

        public string Context
        {
            get { return context; }
            set { context = value; }
        }

        public Uri Uri
        {
            get { return uri; }
        }

        public bool Found
        {
            get { return uri != null; }
        }

        public static SearchResult Empty
        {
            // Empty is the default struct, with a null Uri and Context, so its Found is false.
            get { return new SearchResult(); }
        }
    }
}
