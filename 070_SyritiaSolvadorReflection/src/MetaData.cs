using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Syritia.Solvador.Reflection
{
    #region MetaHeader

    /// <summary>
    /// MetaHeader managed wrapper against unmanaged header definition in DataTypes.idl
    /// </summary>
    #region Documentation Tags
    /// <summary>
    /// <para>The MetaHeader intentionally doesn't provide a default constructor,
    /// since any instance should be made available by a static call in connection
    /// to a valid managed MetaData instance. This avoids later inconsistencies, in
    /// case the meta data are replaced.</para>
    /// </summary>
    #endregion
    public partial class MetaHeader : IDisposable
    {
        /// <summary>
        /// Null until the constructor stores the peer pointer passed in.
        /// </summary>
        unsafe solvaDorMetaHeader* m_pUnmanaged = null;

        #region MetaHeader factory methods
        /// <summary>
        /// Static call to create a new MetaHeader instance on basis of a Managed and Mixed Assembly or
        /// Module image file.
        /// </summary>
        /// <param name="imageFileName">name of valid file to become source of the meta data</param>
        /// <returns>new MetaHeader instance with unmanaged peer object creattion</returns>
        #region Documentation Tags
        /// <summary>
        /// If no unmanaged peer instance can be created, and exception of type ExecutionEngineException
        /// is thrown.
        /// </summary>
        #endregion
        static public MetaHeader Create(string imageFileName)
        {
            FileStream fs = null;
            MetaHeader mh = null;

            fs = null;
            mh = null;
            // Opened read-only and outside the try block, so a failed open propagates directly
            // with nothing left to close.
            fs = new FileStream(imageFileName, FileMode.Open, FileAccess.Read);
            try
            {
                mh = MetaHeader.Create(fs);
            }
            finally
            {
                // Runs whether or not Create(Stream) throws, so the file handle never outlives
                // this call.
                fs.Close();
            }
            return mh;
        }
        #endregion

        #region MetaHeader object life cicle management API
        /// <summary>
        /// Simple consytructor to initialize pUnmanaged member. Since all construction should
        /// come here by via the factory methods, no need for distinction outermost vs. inner
        /// construction with PInvoke links on bhalf of inner types.
        /// </summary>
        /// <param name="pUnmanaged">Pointer to the unmanaged peer instance</param>
        #region Documentation Tags
        /// <summary>
        /// Among its competitors, MetaHeader doesn't provide a default construtor, since
        /// all instances should be created on base of a MetaData instance. This avoids later
        /// inconsistencie, in case the MetaData is replaced.
        /// </summary>
        #endregion
        unsafe public MetaHeader(solvaDorMetaHeader* pUnmanaged)
        {
            // The pointer is stored without a check. The Header getter only calls this with a
            // non-null pointer.
            m_pUnmanaged = pUnmanaged;
        }
        /// <summary>
        /// Destructor's dispose stuff demanded by the IDisposable interface. It's private close helper of the Dispice
        /// public wrapper function. Implement the actual logic in the other helper function DisposeImpl.
        /// </summary>
        /// <param name="disposing">dispose by consumer</param>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            // True is the consumer path through Dispose(), and false the finalizer path. Each path
            // uses its own helper.
            if (disposing == true)
                DisposeImpl();
            else
            {
                DisposeEx();
            }
        }
        /// <summary>
        /// Public wrapper to demanded IDisposable interface, guarding the private member's Dispose function.
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed only after Dispose(true) has returned, so a failing
            // cleanup still leaves the finalizer path.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Single instance of a Reflection name space meta data structures about the managé and
    /// mixed code in a .net assembly.
    /// </summary>
    #region Documentation Tags
    /// <summary>
    /// Provides access on information:
    ///     01 - assembly's AssemblyKind
    ///     02 - HeaderInformtion like IMS information and Vtable data exported
    ///     03 - LinkDirectives with managedNativeDll string and magick Rva to Hint/SanmeEntry to become DllMain
    ///     04 - AssemblyManifest
    ///     05 - list of .net name spaces
    ///     06 - for each name space lists of
    ///         06.01 - type descriptions
    ///         06.02 - type references
    ///         06.03 - member references
    ///     07 - IClsFamilyEx interface description with links to
    ///         07.01 - Vtable fixup slots
    ///         07.02 - IClsFamilyEx Guid describing "types" IClsFamily type
    ///     08 - IClsMember interface description with links to
    ///         08.01 - pVTableDescriptor (maybe specilaised/derived for managed code)
    ///         08.02 - MethodMemberRef's with row ids to link to nameSpaces.ReferedTypes.ReferedMembers list
    ///         08.03 - IClsMemberEx Guid describing "fields" IClsMember type
    ///         08.04 - NativeHeaderSlot or FieldAndBlobBuilder links to provide access on managed methods to to
    ///             08.04.1 - native code spaces
    ///             08.04.2 - managed prop._set, prop._get, event._add, event ._remove members
    /// Please see SOLVADOR1_0_3_ImageFormat_DS_01.pdf for more information for Reflection name space.
    /// </para>
    ///
    /// <para>The managed wrapper is equiped using a local unmanaged managed counter'refCounter<br>
    /// to indicate usage of of the unmanaged peer instance.
    /// </remarks>
    [Serializable()] // To propagate cookie information in application domain spanning situation  
    #endregion
    public partial class MetaData : IDisposable
    {
        unsafe solvaDorReflection*  m_pUnmanaged;
        bool                    m_disposed;
        /// <summary>
        /// Number of users of the unmanaged peer. It is one after construction and is raised for
        /// each deserialized copy.
        /// </summary>
        uint                    m_refCnt;

        /// <summary>
        /// Simple consytructor to initialize monitor members like m_disposed and m_refCnt.
        /// Since all construction should come here by via the factory methods, no need for distinction
        /// outermost vs. inner construction with PInvoke links on bhalf of inner types.
        /// </summary>
        /// <param name="pUnmanaged">Pointer to the unmanaged peer instance</param>
        #region Documentation Tags
        /// <summary>
        /// The private ctor here should normally be called by a cooperating factory method inside the wrapping class.
        /// </summary>
        #endregion
        unsafe private MetaData(solvaDorReflection* pUnmanaged)
        {
            // Private so that instances come only from the factory methods, which supply the
            // unmanaged peer.
            m_pUnmanaged = pUnmanaged;
            m_disposed = false;
            // The count starts at one for the caller that receives the instance from a factory
            // method.
            m_refCnt = 1;
        }

        private void DisposeEx()
        {
            // The finalizer path and the explicit path both end in the same dispose() call, so
            // cleanup does not depend on how disposal was started.
            dispose();
        }

        private void DisposeImpl()
        {
            dispose();
        }

        /// <summary>
        /// Special treatment by the serializer for MetaData since only cookie or binary image information are
        /// interesting.
        /// Increment reference counter.
        /// </summary>
        [OnDeserialized()]
        private void OnDeserialized(StreamingContext context)
        {
            // Deserialization does not run the constructor, so the count restored from the stream
            // is raised by one here to count the new copy as another user of the same peer.
            m_refCnt++;
        }

        #region MetaData factory methods
        /// <summary>
        /// Static call to create a new MetaData instance on basis of a Managed and Mixed Assembly or
        /// Module image file.
        /// </summary>
        /// <param name="imageFileName">name of valid file to become source of the meta data</param>
        /// <returns>new MetaData instance with unmanaged peer object creattion</returns>
        #region Documentation Tags
        /// <summary>
        /// If invalid file name passed or no unmanaged peer instance can be created, and exception
        /// of type ExecutionEngineException is thrown.
        /// </remarks>
        #endregion
        static public MetaData Create(string imageFileName)
        {
            FileStream fs = null;
            MetaData md = null;

            fs = null;
            md = null;
            // The stream is opened before the try block, so if opening fails there is nothing to
            // close and the exception reaches the caller unchanged.
            fs = new FileStream(imageFileName, FileMode.Open, FileAccess.Read);
            try
            {
                md = MetaData.Create(fs);
            }
            finally
            {
                // Closing in finally releases the file handle even when parsing the image throws.
                // The returned MetaData holds no reference to the stream.
                fs.Close();
            }
            return md;
        }

        /// <summary>
        /// Static call to create a new MetaData instance on basis of a Managed and Mixed Assembly or
        /// Module image stream.
        /// </summary>
        /// <param name="imageStream">valid image stream to become source of the meta data</param>
        /// <returns>new MetaData instance with unmanaged peer object creation</returns>
        #region Documentation Tags
        /// <summary>
        /// If invalid file name passed or no unmanaged peer instance can be created, and exception
        /// of type ExecutionEngineException is thrown.
        /// </remarks>
        #endregion
        static public MetaData Create(Stream imageStream)
        {
            byte[] memImage = null;
            MetaData mdObj = null;

            // Length is used to size the buffer, so the stream must support seeking. The whole
            // image is held in one array, so its length must fit in an int.
            memImage = new byte[imageStream.Length];
            imageStream.Read(memImage, 0, (int)imageStream.Length);
            mdObj = MetaData.Create(memImage);
            return mdObj;
        }
        #endregion

        #region structured file expansion API
        /// <summary>
        /// Static call to append file content to given image stream.
        /// The managed reflection module (SOLVADOR_Reflection) does not expose any API of
        /// the meta data manager to append a file to the managed object image instead
        /// doing this on direct managed coding bases which again makes use of a low level
        /// C API provided by the unmanaged part (SOLVADOR.dll).
        /// </summary>
        /// <param name="imageStream">(initial) memory representation of an PE file not yet containing an embedded managed code object</param>
        /// <param name="fileName">name of the file to be appended ti the managed code object which eventually should be included into the PE file</param>
        /// <param name="fileStream">content of the file to be appended</param>
        /// <returns>A boolean to indivate success or failure of the reflection API's function</returns>
        /// <remarks>Condition for successful usage: the managed code object already can be constructed using only
        /// ther managed and reflection part dirctly at C# level (since it reads the PE file, while this file was
        /// not extended in format to support the sent call. This imposes due to design constraints restrictions on
        /// the meta data manager tool when being used by user code.</remarks>
        [return: MarshalAs(UnmanagedType.U1)]
        static public bool AppendFile(Stream imageStream, string fileName, Stream fileStream)
        {
            byte[]    newImage, memImage;
            byte[]    memFile = null;

            memImage = null;
            newImage = null;
            bool  returnValue = false;
            // Both streams are read completely into memory before the native call. Like
            // Create(Stream), this needs seekable streams whose lengths fit in an int.
            memImage = new byte[imageStream.Length];
            imageStream.Read(memImage, 0, (int)imageStream.Length);
            memFile = new byte[fileStream.Length];
            fileStream.Read(memFile, 0, (int)(fileStream.Length));
            // An empty result array from the native append is treated as failure by the check
            // below.
            newImage = MetaData.AppendFile(memImage, fileName, memFile);
            // Nothing is written unless the native call produced a non-empty image and the stream
            // accepts writes. Otherwise false is returned and imageStream is left as it was after
            // reading.
            if (newImage.Length > 0 && imageStream.CanWrite)
            {
                imageStream.Position = 0;
                imageStream.Write(newImage, 0, newImage.Length);
                imageStream.SetLength(newImage.Length);
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Post-process a managed and mixed code module with debug information supplied as a stream (which then by intention should be a /debug/ file) after
        /// the image was already constructed (while the image itself might be saved already to a file or  the process was not required to do so).
        /// The managed reflection module (SOLVADOR_Reflection) does not expose any API of the meta data manager to add debug information to the managed object
        /// image instead doing this on direct managed coding bases which again makes use of a low level C API provided by the unmanaged part (SOLVADOR.dll).
        /// </summary>
        /// <param name="debugFileName">name of a valid debug file containing source information from a given image to become augmented with correlation information</param>
        /// <returns>A boolean to indivate success or failure of the reflection API's function</returns>
        /// <remarks>Condition for successful usage: the manageds object already can be constructed using only the managed and reflection part dirctly at
        /// C # level (since it reads the PE file, while this file was not extended in format to support the sent call. This imposes due to design constraints
        /// restrictions on the meta data manager tool when being used by user code.</remarks>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddDebugInfo(string debugFileName)
        {
            FileStream  fs = null;
            bool result = false;

            // Same pattern as Create(string): the file is opened read-only, closed in finally, and
            // its content handed to the stream overload.
            fs = new FileStream(debugFileName, FileMode.Open, FileAccess.Read);
            try
            {
                result = AddDebugInfo(fs);
            }
            finally
            {
                fs.Close();
            }
            return result;
        }
        #endregion

        #region Unmanaged wrapper sporadic restored member functions
        /// <summary>
        /// Get the unmanaged MetaHeader associated with a MetaData instance.
        /// </summary>
        unsafe public MetaHeader Header
        {
            get
            {
                // Check state strategy consistency prior member access
                MetaHeader header = null;
                // Managed class wrapping unmanaged image header information. Create an instance on behalf of the
                // meta data instance given.
                CheckDisposed();
                header = null;
                // Every access asks the native side again and builds a new MetaHeader around the
                // returned pointer, so two reads give two distinct wrappers, each of them
                // disposable.
                solvaDorMetaHeader* pHeader = NativeReflection.GetMetaHeader(m_pUnmanaged);  // Unsafe call (access +allocation)
                if (pHeader!=null)
                    header = new MetaHeader(pHeader);

                // A null pointer from the native side leaves header null and ends in
                // NotSupportedException, so callers never receive a wrapper without a peer.
                if (header == null)
                    throw new NotSupportedException("Unmanaged MetaHeader not initialized");

                // enjoy with an "normal" C#-style managed object
                return header;
            }               
        }
        #endregion

        #region Disposed status and object life cycle functions
        /// <sunmmary>
        /// The managed reflector module (SOLVADOR_Reflection) exposes a dedicated wrapper Syritia.Solvador.Reflection.MetaData
        /// class in CLR world to access meta information encapsulating the unmanaged interface of it's DLL peer functions.
        /// MetaData demans a strategy API of type IDispose but add's an explicit call of "CheckDisposed" before any
        /// call to servcies of MetaData's public member functions.
        /// </summary>
        unsafe public void CheckDisposed()
        {
            // Check disposed by CLR compatible Dispose/Finalize interface and by wrapper's specific use
            // The disposed flag is checked before the pointer, so a disposed instance reports
            // ObjectDisposedException even when its pointer is also null.
            if (m_disposed)
                throw new System.ObjectDisposedException("MetaData already disposed");
            if (m_pUnmanaged == null)
                throw new NotSupportedException("Unmanaged MetaData not initialized");
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsDisposed()
        {
            return m_disposed;
        }

        /// <summary>
        /// Destructor's dispose stuff demanded by the IDisposable interface. It's private close helper of the Dispice
        /// public wrapper function. Implement the actual logic in the other helper function DisposeImpl.
        /// </summary>
        /// <param name="disposing">dispose by consumer</param>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            // True means a consumer called Dispose(), and false means the finalizer path. Each
            // path has its own helper even though both reach the same cleanup.
            if (disposing == true)
                DisposeImpl();
            else
            {
                DisposeEx();
            }
        }

        /// <summary>
        /// Public wrapper to demanded IDisposable interface, guarding the private member's Dispose function.
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed only after cleanup has run, so an exception in
            // Dispose(true) leaves the finalizer path still available.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
