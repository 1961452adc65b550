using System;

namespace Syritia.Documents
{
	/// <summary>
	/// Describes a position within a document.
	/// </summary>
	public class DocumentPosition
	{
        /// <summary>
        /// Overrideable location fragment.
        /// </summary>
        private string locationFragment;

        /// <summary>
        /// Gets a location fragment.
        /// </summary>
        public virtual string LocationFragment
        {
            get { return this.locationFragment; }
            set
            {
                this.locationFragment = value;
            }
        }

	    /// <summary>
	    /// Constructs a DocumentPosition with a document uri relative to a possible root uri.
	    /// </summary>
	    /// <param name="rangeUri">The rang uri.</param>
        public DocumentPosition(Uri rangeUri)
		{
		    if (rangeUri != null)
		    {
			    // Uri.Fragment includes the leading "#", or is empty when the uri has none.
			    this.locationFragment = rangeUri.Fragment;
		    }
		}

        /// <summary>
        /// Default constructor of <see cref="DocumentPosition"/>
        /// </summary>
        public DocumentPosition()
        {
        }

        /// <summary>
        /// Constructs a <see cref="DocumentPosition"/> from a location fragment.
        /// </summary>
        public DocumentPosition(string locationFragment)
        {
            this.locationFragment = locationFragment;
        }

		/// <summary>
		/// Overloaded plus operator to allow Uri + DocumentRange
		/// </summary>
		/// <param name="uri">The uri.</param>
		/// <param name="documentRange">The document range.</param>
		/// <returns></returns>
		public static Uri operator +(Uri uri, DocumentPosition documentRange)
		{
			// A null uri stays null rather than producing a uri from the fragment alone.
			if (uri == null)
				return null;
			if (documentRange == null)
				return uri;

			return new Uri(uri.AbsoluteUri + documentRange.LocationFragment);
		}
	}
}
