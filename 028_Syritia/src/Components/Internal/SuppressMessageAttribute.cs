#define CODE_ANALYSIS // This file is needed by the code analysis tool.

namespace Syritia.Components.Internal
{
    using System;

    /// <summary>
    /// Suppresses reporting of a given static code analysis rule violation, allowing multiple suppressions on a single code artifact.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class SuppressMessageAttribute : Attribute
    {
        /// <summary>
        /// The field values are fixed in the constructor and exposed only through read-only
        /// properties.
        /// </summary>
        private string category;
        private string checkId;

        /// <summary>
        /// Initializes a new instance of the <see cref="SuppressMessageAttribute"/> class.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="checkId">The check id.</param>
        public SuppressMessageAttribute(string category, string checkId)
        {
            // Code analysis reads these values as given; they are stored without checks.
            this.category = category;
            this.checkId = checkId;
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <value>The category.</value>
        public string Category
        {
            get
            {
                return this.category;
            }
        }

        /// <summary>
        /// Gets the check id.
        /// </summary>
        /// <value>The check id.</value>
        public string CheckId
        {
            get
            {
                return this.checkId;
            }
        }
    }
}
