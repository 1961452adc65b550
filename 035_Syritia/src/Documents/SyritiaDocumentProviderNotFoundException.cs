/*
 * Sealed, serializable exception for a document type that has no matching provider. It derives
 * directly from SyritiaException, so handlers for SyritiaDeviceProfileException do not catch it.
 * Its serialization constructor is private because the class is sealed.
 */
using Syritia.Components;
using System;
using System.Runtime.Serialization;

namespace Syritia.Documents
{
    [Serializable]
    public sealed class SyritiaDocumentProviderNotFoundException : SyritiaException
    {
        public SyritiaDocumentProviderNotFoundException()
        {
        }

        public SyritiaDocumentProviderNotFoundException(string message)
            : base(message)
        {
        }

        public SyritiaDocumentProviderNotFoundException(string message, System.Exception innerException)
          : base(message, innerException)
        {
        }

        private SyritiaDocumentProviderNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
