using System;
using Syritia.Solvador.ExternalInterface;
using Syritia.Solvador.Metadata;

namespace Syritia.Solvador.Reflection
{
    /// <summary>
    /// Represents an assembly of an Solvador image
    /// </summary>
    public class SolvadorAssembly
    {
        private unsafe solvaDorAssembly* m_pUnmanaged;
        MetaData m_pMetaData;

        public unsafe SolvadorAssembly(MetaData pMetaData, solvaDorAssembly* pUnmanaged)
        {
            m_pMetaData = pMetaData;
            m_pUnmanaged = pUnmanaged;
        }

        /// <summary>
        /// The pointer must be non-null and point to zero-terminated bytes; for bytes 41 42 00 the
        /// length is 2 and two bytes are decoded as UTF-8.
        /// </summary>
        private static unsafe string Utf8(sbyte* pBuff)
        {
            int length = 0;
            while (pBuff[length] != 0)
            {
                length++;
            }
            return new String(pBuff, 0, length, System.Text.Encoding.UTF8);
        }

        public unsafe string Name
        {
            get
            {
                // Every getter goes through CheckDisposed before it reads through the unmanaged
                // pointer; strings are decoded anew on each access.
                m_pMetaData.CheckDisposed();
                return Utf8(SOLVADORAssemblyWrapper.GetName(m_pUnmanaged));
            }
        }

        public unsafe string Version
        {
            get
            {
                m_pMetaData.CheckDisposed();
                return Utf8(SOLVADORAssemblyWrapper.GetVersion(m_pUnmanaged));
            }
        }

        /// <summary>
        /// Gets the size of the assembly's metadata
        /// </summary>
        public unsafe uint MetaSize
        {
            get
            {
                m_pMetaData.CheckDisposed();
                return SOLVADORAssemblyWrapper.GetMetaSize(m_pUnmanaged);
            }
        }
    }
}
