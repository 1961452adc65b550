using System;
using System.IO;
using System.Runtime.InteropServices;
using Syritia.Solvador.ExternalInterface;

namespace Syritia.Solvador.Reflection
{
    /// <summary>
    /// The members of MetaHeader that reach the unmanaged peer.
    /// </summary>
    public partial class MetaHeader
    {
        /// <summary>
        /// Creates the header of an image given as stream. The header is a copy of its own, so the
        /// MetaData used to read it is released again.
        /// </summary>
        static public MetaHeader Create(Stream imageStream)
        {
            MetaData md = MetaData.Create(imageStream);
            try
            {
                return md.Header;
            }
            finally
            {
                md.Dispose();
            }
        }

        ~MetaHeader()
        {
            Dispose(false);
        }

        private unsafe void DisposeImpl()
        {
            if (m_pUnmanaged != null)
            {
                NativeReflection.ReleaseMetaHeader(m_pUnmanaged);
                m_pUnmanaged = null;
            }
        }

        private void DisposeEx()
        {
            DisposeImpl();
        }

        private unsafe solvaDorMetaHeader* Checked
        {
            get
            {
                if (m_pUnmanaged == null)
                    throw new ObjectDisposedException("MetaHeader already disposed");
                return m_pUnmanaged;
            }
        }

        /// <summary>Size of the code of all methods in the image.</summary>
        public unsafe uint CodeSize { get { return Checked->CodeSize; } }

        /// <summary>Size of the meta data of all types in the image.</summary>
        public unsafe uint MetaSize { get { return Checked->MetaSize; } }

        /// <summary>Size of the static data of the image.</summary>
        public unsafe uint DataSize { get { return Checked->DataSize; } }

        /// <summary>Size of the retain data of the image.</summary>
        public unsafe uint RetainSize { get { return Checked->RetainSize; } }

        /// <summary>Checksum over the layout of the retain data; it changes when that layout changes.</summary>
        public unsafe uint RetainSignature { get { return Checked->RetainSignature; } }
    }

    /// <summary>
    /// The members of MetaData that reach the unmanaged peer.
    /// </summary>
    public partial class MetaData
    {
        /// <summary>
        /// Static call to create a new MetaData instance on basis of an image in memory.
        /// </summary>
        static public unsafe MetaData Create(byte[] image)
        {
            solvaDorReflection* pUnmanaged = NativeReflection.Create(image);
            if (pUnmanaged == null)
                throw new ExecutionEngineException("No meta data could be read from the image");
            return new MetaData(pUnmanaged);
        }

        /// <summary>
        /// Appends a file to an image in memory; an empty array tells of failure.
        /// </summary>
        static public byte[] AppendFile(byte[] image, string fileName, byte[] file)
        {
            return NativeReflection.AppendFile(image, fileName, file);
        }

        /// <summary>
        /// Adds the debug information in the stream to the image.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AddDebugInfo(Stream debugStream)
        {
            CheckDisposed();
            byte[] debugInfo = new byte[debugStream.Length];
            debugStream.Read(debugInfo, 0, (int)debugStream.Length);
            return NativeReflection.AddDebugInfo(m_pUnmanaged, debugInfo);
        }

        ~MetaData()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases one user of the unmanaged peer; the last one destroys it.
        /// </summary>
        private unsafe void dispose()
        {
            if (!m_disposed)
            {
                m_disposed = true;
                if (--m_refCnt == 0 && m_pUnmanaged != null)
                {
                    NativeReflection.Destroy(m_pUnmanaged);
                }
                m_pUnmanaged = null;
            }
        }

        /// <summary>
        /// Returns the type of the given name (full name, else plain name), or null.
        /// </summary>
        public unsafe SolvadorType GetType(string typeName)
        {
            CheckDisposed();
            solvaDorType* pType = NativeReflection.FindType(m_pUnmanaged, typeName);
            return pType == null ? null : new SolvadorType(this, pType);
        }

        /// <summary>
        /// Returns the assemblies of the image.
        /// </summary>
        public unsafe SolvadorAssembly[] GetAssemblies()
        {
            CheckDisposed();
            SolvadorAssembly[] assemblies = new SolvadorAssembly[NativeReflection.GetSizeOfAssemblyTable(m_pUnmanaged)];
            for (uint i = 0; i < assemblies.Length; i++)
            {
                assemblies[i] = new SolvadorAssembly(this, NativeReflection.GetAssembly(m_pUnmanaged, i));
            }
            return assemblies;
        }
    }
}
