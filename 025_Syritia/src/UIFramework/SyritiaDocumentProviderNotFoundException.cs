/*
 * Defines the sealed exception that signals a document provider could not be found; every
 * constructor passes its arguments unchanged to the SyritiaException base.
 */
using System;
using Syritia.Components;
using System.Runtime.Serialization;

namespace Syritia.UIFramework
{
    /// <summary>
    /// An exception that occurs when a requested <see cref="SyritiaDocumentProvider"/> could not be found.
    /// </summary>
    [Serializable]
    public sealed class SyritiaDocumentProviderNotFoundException : SyritiaException
    {
        public SyritiaDocumentProviderNotFoundException()
            : base()
        {
        }

        public SyritiaDocumentProviderNotFoundException(String message)
            : base(message)
        {
        }

        public SyritiaDocumentProviderNotFoundException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Private is enough because the class is sealed; serialization finds this constructor by
        /// reflection when it rebuilds the exception from stored data.
        /// </summary>
        private SyritiaDocumentProviderNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
