/*
 * Keeps an in-memory COM stream and property bag: stream bytes live in a MemoryStream, and named
 * properties live in a string-keyed dictionary. Each public IStream, IPropertyBag and Clone entry
 * point checks the method execution manager first. When InvokeRequired is true, it packs its
 * arguments into an object array and passes the matching object[] Internal overload to
 * AddMethodQuery; otherwise it calls the typed Internal overload directly. Each object[] overload
 * unpacks the arguments in the order the public method packed them and forwards them. DEBUG is
 * defined here, so the Debug.Assert and Debug.WriteLine calls are compiled in even in release
 * builds.
 */
#define DEBUG
using System;
using System.Diagnostics;
using System.Text;
using Syritia.Fdt.Container;
using System.Runtime.InteropServices;
using System.Resources;
using Syritia.Internal.Fdt.Container.Manager;
using System.IO;
using System.Collections.Generic;
using Jigfdt.COMInterop;

namespace Syritia.Internal.Fdt.Container
{
	/// <summary>
	/// A serialized instance carries the stream bytes and the property dictionary; on
	/// deserialization alreadyRead comes back false and both managers come back null until
	/// Initialize runs.
	/// </summary>
	[Serializable]
	public class PersistenceContainer : IPersistenceContainer, Jigfdt.COMInterop.UCOMIPropertyBag
    , System.Runtime.InteropServices.UCOMIStream,
		ICloneable, IDisposable
	{	
		[NonSerialized]
		private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.ObjectModel", SourceLevels.Error);
        		
		[NonSerialized]
		private ResourceManager resourceManager;
		[NonSerialized]
		private MethodExecutionManager methodExecutionManager;



	    [NonSerialized] 
        private bool alreadyRead;
	    /// <summary>
	    /// Holds the IStream bytes; its Position is the single seek pointer shared by Read, Write,
	    /// Seek and CopyTo.
	    /// </summary>
	    readonly MemoryStream memStream;
	    /// <summary>
	    /// Property bag storage; the capacity of 5 is only an initial sizing hint.
	    /// </summary>
	    readonly Dictionary<string, Object> propertyHashtable;
	    


		public PersistenceContainer(ResourceManager resourceManager, MethodExecutionManager methodExecutionManager)
		{	
			TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, "PersistenceContainer.PersistenceContainer", TraceEventType.Verbose);
			
			// Runs before the stream and dictionary are created; a null methodExecutionManager
			// throws here, so no instance is produced.
			InternalInitialize(resourceManager, methodExecutionManager);			

		    this.memStream = new MemoryStream();
            this.propertyHashtable = new Dictionary<string, Object>(5);

		}

		/// <summary>
		/// Used by InternalClone to build a container with the same bytes, seek pointer, managers
		/// and properties.
		/// </summary>
		private PersistenceContainer(PersistenceContainer persistenceContainer)
		{			
			TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, "PersistenceContainer.PersistenceContainer", TraceEventType.Verbose);
			
			this.resourceManager = persistenceContainer.resourceManager;
			this.methodExecutionManager = persistenceContainer.methodExecutionManager;

			// ToArray copies the bytes, so later writes to either container do not show in the
			// other.
			byte[] clone = persistenceContainer.memStream.ToArray();
			// A MemoryStream built over an existing array cannot grow past that array's length, so
			// writes or SetSize beyond the clone's starting length throw NotSupportedException.
			this.memStream = new MemoryStream(clone);
			// The seek pointer is copied, but alreadyRead is not, so the clone's first Read still
			// rewinds to offset 0.
			this.memStream.Position = persistenceContainer.memStream.Position;
			
			this.propertyHashtable = new Dictionary<string, object>(persistenceContainer.propertyHashtable.Count);
            foreach (KeyValuePair<string, Object> de in persistenceContainer.propertyHashtable)
			{
                // String.Clone returns the same instance; values are shared references, so a
                // mutable value changed through one container is seen through the other.
                string newKey = de.Key.Clone() as string;
                this.propertyHashtable.Add(newKey, de.Value);
			}
		}

        #region Dispose
        /// <summary>
        /// This dispose function comply with the dispose pattern.
        /// </summary>
        /// <remarks>
        /// This function does not call GC.SuppressFinalize(this); because this function call is
        /// used by the serializer. If GC.SuppressFinalize(this) is call, the object
        /// is not serialized and the deserialized object is null
        /// </remarks>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Releases the unmanaged resources used and, optionally, releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only memStream is owned here; the managers are passed in from outside and left
            // alone. After disposal, stream operations on memStream throw ObjectDisposedException.
            if (disposing)
            {
                this.memStream.Dispose();
            }
        }
        #endregion




        public override string ToString()
		{	
            if (this.memStream != null)
            {
                // ToArray returns the whole contents regardless of Position; for example, bytes
                // 0x0A and 0xFF give "0AFF".
                byte[] buffer = this.memStream.ToArray();

                StringBuilder sb = new StringBuilder();            
                foreach (byte b in buffer)
                {
                    sb.Append(string.Format("{0:X2}", b));				
                }

                return sb.ToString();
            }
            return string.Empty;
		}




		public void Initialize(ResourceManager resourceManager, MethodExecutionManager methodExecutionManager)
		{			
			// After deserialization this.methodExecutionManager is null, so the check skips the
			// queue and InternalInitialize runs at once. Otherwise the replacement is queued
			// through the current manager when it reports InvokeRequired.
			if(this.methodExecutionManager != null && this.methodExecutionManager.InvokeRequired)
			{
				object[] methodParameters = {resourceManager, methodExecutionManager};
				this.methodExecutionManager.AddMethodQuery(new MethodExecutionCall(InternalInitialize), methodParameters);						
			}
			else
			{
				InternalInitialize(resourceManager, methodExecutionManager);			
			}			
		}

		#region "IPropertyBag Members"
        /// <summary>
        /// Reads a property from the PersistenceContainer by property name.
        /// </summary>
        /// <param name="pszPropName">The name of the property to read.</param>
        /// <param name="pVar">An object representing the requested property value.</param>
        /// <param name="pErrorLog">An IErrorLog interface pointer, which the property bag can use to report an error when it reads the requested property.</param>
        public void Read(string pszPropName, out object pVar ,Jigfdt.COMInterop.UCOMIErrorLog pErrorLog)
		{			
		    if (this.methodExecutionManager.InvokeRequired) 
		    {
                // Index 1 only holds the place of the out parameter; the object[] overload skips
                // it and returns the read value instead.
                object[] methodParameters = { pszPropName, null, pErrorLog };
                // pVar takes whatever AddMethodQuery returns.
                pVar = this.methodExecutionManager.AddMethodQuery(
		            new MethodExecutionCall(InternalReadPropertyBag),
		            methodParameters);
		    }
		    else 
		    {
		        InternalReadPropertyBag(pszPropName, out pVar, pErrorLog);
		    
		    }			    
		}
	    
		public void Write(string pszPropName, ref object pVar)
		{
		    if (this.methodExecutionManager.InvokeRequired)
		    {
		        object[] methodParameters = { pszPropName, pVar };
		        // AddMethodQuery's result is not used; InternalWritePropertyBag never reassigns
		        // pVar, so the caller's reference is unchanged on both paths.
		        this.methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalWritePropertyBag), methodParameters);
		    }
		    else
		    {
		        InternalWritePropertyBag(pszPropName, ref pVar);
		    }			
		}
		#endregion
        
		#region "IStream Members"
		/// <summary>
		/// pcbRead may be IntPtr.Zero, in which case no count is reported.
		/// </summary>
		public void Read(byte[] pv, int cb, IntPtr pcbRead)
		{             
            if (this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { pv, cb, pcbRead };
                this.methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalReadStream), methodParameters);
            }
            else
            {
                this.InternalReadStream(pv, cb, pcbRead);
            }		
		}
	    
		public void Write(byte[] pv, int cb, IntPtr pcbWritten)
		{			
            if (this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { pv, cb, pcbWritten };
                this.methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalWriteStream), methodParameters);
            }
            else
            {
                this.InternalWriteStream(pv, cb, pcbWritten);
            }		
		}
		

		public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
		{            
            if (this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { dlibMove, dwOrigin, plibNewPosition };
                this.methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalSeekStream), methodParameters);
            }
            else
            {
                this.InternalSeekStream(dlibMove, dwOrigin, plibNewPosition);
            }		
		}
	    
		/// <summary>
		/// Tracing happens on the calling thread before the queue-or-run decision.
		/// </summary>
		public void SetSize(long libNewSize)
		{
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.SetSize"), TraceEventType.Verbose);            
            if (this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { libNewSize };
                this.methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalSetSize),
                    methodParameters);
            }
            else
            {
                this.InternalSetSize(libNewSize);
            }		
		}

        private void InternalSetSize(long newSize)
        {
            // MemoryStream length is bounded by int, so sizes above int.MaxValue throw
            // ArgumentOutOfRangeException; growing fills the new bytes with zeros.
            this.memStream.SetLength(newSize);
        }

        /// <summary>
        /// Returns null because resizing has no result to hand back through AddMethodQuery.
        /// </summary>
        private object InternalSetSize(object[] methodParameters)
        {
            long newSize = (long)methodParameters[0];
            this.InternalSetSize(newSize);
            return null;
        }
						
	    
		public void CopyTo(System.Runtime.InteropServices.UCOMIStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
		{
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.CopyTo"), TraceEventType.Verbose);            
            if (this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { pstm, cb, pcbRead, pcbWritten };
                this.methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalCopyTo), methodParameters);
            }
            else
            {
                this.InternalCopyTo(pstm, cb, pcbRead, pcbWritten);
            }		
		}

	    /// <summary>
	    /// Copies a specified number of bytes from the current seek pointer in the stream to the current seek pointer in another stream.
	    /// </summary>
	    /// <param name="pstm">A reference to the destination stream.</param>
	    /// <param name="cb">The number of bytes to copy from the source stream.</param>
	    /// <param name="pcbRead">On successful return, contains the actual number of bytes read from the source. </param>
	    /// <param name="pcbWritten">On successful return, contains the actual number of bytes written to the destination.</param>
        private void InternalCopyTo(System.Runtime.InteropServices.UCOMIStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
             // The buffer is cb bytes long whatever remains, and the copy starts at the current
             // position with no first-read rewind. For example, with a 100-byte stream at position
             // 90 and cb 20, nbRead is 10, only those 10 bytes go to pstm, and the position ends
             // at 100.
             byte[] pv = new byte[cb]; 
             int nbRead = this.memStream.Read(pv, 0, (int)cb);
             // pcbRead is written only when a pointer is given.
             if (pcbRead != IntPtr.Zero)
             {
                 Marshal.WriteInt32(pcbRead, nbRead);
             }
             // pcbWritten is passed through, so the destination stream reports its own written
             // count.
             pstm.Write(pv, nbRead, pcbWritten);
        }

        private object InternalCopyTo(object[] methodParameters)
        {
            // The unboxing casts need the exact boxed types (long, IntPtr) that CopyTo packed, or
            // they throw InvalidCastException; 'as' yields null for a non-stream argument.
            System.Runtime.InteropServices.UCOMIStream pstm = methodParameters[0] as System.Runtime.InteropServices.UCOMIStream;
            long cb = (long)methodParameters[1];
            IntPtr pcbRead = (IntPtr)methodParameters[2];
            IntPtr pcbWritten = (IntPtr)methodParameters[3];
            this.InternalCopyTo(pstm, cb, pcbRead, pcbWritten);
            return null;
        }



        /// <summary>
        /// Ensures that any changes made to a stream object open in transacted mode are reflected in the parent storage.
        /// </summary>
        /// <param name="grfCommitFlags">A value that controls how the changes for the storage object are committed.</param>
        public void Commit(int grfCommitFlags)
        {
            // Only traces; writes already land in memStream directly, so no staged data exists to
            // commit.
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.Commit"), TraceEventType.Verbose);            
        }

        /// <summary>
        /// Discards all changes that have been made to a transacted stream since the last Commit call.
        /// </summary>
        public void Revert()
        {
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.Revert"), TraceEventType.Verbose);            
            // Flush on a MemoryStream leaves contents and position as they are, so earlier writes
            // are not undone.
            this.memStream.Flush();            
        }

        /// <summary>
        /// Restricts access to a specified range of bytes in the stream.
        /// </summary>
        /// <param name="libOffset">The byte offset for the beginning of the range.</param>
        /// <param name="cb">The length of the range, in bytes, to restrict.</param>
        /// <param name="dwLockType">The requested restrictions on accessing the range.</param>
        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            // Only traces; no range is restricted and dwLockType is not examined.
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.LockRegion"), TraceEventType.Verbose);            
        }

        /// <summary>
        /// Removes the access restriction on a previously restricted range of bytes.
        /// </summary>
        /// <param name="libOffset">The byte offset for the beginning of the range.</param>
        /// <param name="cb">The length, in bytes, of the range to restrict.</param>
        /// <param name="dwLockType">The access restrictions previously placed o the range.</param>
        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.UnlockRegion"), TraceEventType.Verbose);           
        }
		

		public void Stat(out STATSTG pstatstg, int grfStatFlag)
		{            
            if (this.methodExecutionManager.InvokeRequired)
            {
                // Nullable so a null result from AddMethodQuery can be told apart; a boxed STATSTG
                // unboxes into STATSTG?.
                STATSTG? statstg;
                object[] methodParameters = { grfStatFlag };
                statstg = (STATSTG?)this.methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalStatStream), methodParameters);

                if (statstg == null)
                {
                    // A null result gives a zeroed STATSTG, so cbSize reads as 0.
                    pstatstg = new STATSTG();
                }
                else
                {
                    pstatstg = statstg.Value;
                }
            }
            else
            {
                this.InternalStatStream(out pstatstg, grfStatFlag);
            }		
		}


        /// <summary>
        /// Creates a new stream object with its own seek pointer that references the same bytes as the original stream.
        /// </summary>
        /// <param name="ppstm">A reference to a newly created stream. When this method returns, the value of this parameter is the new clone stream.</param>
	    public void Clone(out System.Runtime.InteropServices.UCOMIStream ppstm)
        {
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, resourceManager, ("PersistenceContainer.Clone"), TraceEventType.Verbose);
            // The cast succeeds for the PersistenceContainer that Clone produces; the queued path
            // depends on AddMethodQuery returning that object.
            ppstm = (System.Runtime.InteropServices.UCOMIStream)this.Clone();
        }
		#endregion		

		#region "Iclonable Members"
		public object Clone()
		{			
            object clone;
            if (this.methodExecutionManager.InvokeRequired)
            {
                // Empty because InternalClone takes no arguments.
                object[] methodParameters = { };
                clone = this.methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalClone), methodParameters);
            }
            else
            {
                clone = this.InternalClone();
            }
            return clone;
		}
		#endregion

        /// <summary>
        /// Returns without using text.
        /// </summary>
        public void MarkTraceFile(string text)
        {            
        }

		#region "Internal Methods"
        internal void InternalInitialize(ResourceManager resourceManager, MethodExecutionManager methodExecutionManager)
        {            
            // A null resourceManager is logged but still stored; later calls that use it, such as
            // the error path of InternalReadPropertyBag, depend on it being set.
            if (resourceManager == null)
            {
                TraceWrapper.WriteMessageToLog(PersistenceContainer.traceSource, null, ("ArgumentNullException.ResourceManager"), TraceEventType.Error);
            }
            this.resourceManager = resourceManager;

            // Checked after resourceManager is stored, so on this exception the resource manager
            // has already been replaced while the old methodExecutionManager stays.
            if (methodExecutionManager == null)
            {
                throw new ArgumentNullException("methodExecutionManager");
            }
            this.methodExecutionManager = methodExecutionManager;
        }

        internal object InternalInitialize(object[] methodParameters)
        {
            ResourceManager resourceManager = methodParameters[0] as ResourceManager;
            MethodExecutionManager methodExecutionManager = methodParameters[1] as MethodExecutionManager;
            this.InternalInitialize(resourceManager, methodExecutionManager);
            return null;
        }


        internal void InternalReadPropertyBag(string pszPropName, out object pVar, Jigfdt.COMInterop.UCOMIErrorLog pErrorLog)
        {
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.Read"), TraceEventType.Verbose);            
            object var = null;

            // Dictionary.ContainsKey throws ArgumentNullException for a null name, whereas a write
            // with a null name is skipped.
            if (this.propertyHashtable.ContainsKey(pszPropName))
            {
                var = this.propertyHashtable[pszPropName];
            }

            // A stored null is treated like a missing property: pVar is null and an error is
            // logged.
            if (var != null)
            {
                pVar = var;
            }
            else
            {
                pVar = null;
                if (pErrorLog != null)
                {
                    // A zeroed EXCEPINFO is passed; only the resource string describes the
                    // failure.
                    System.Runtime.InteropServices.EXCEPINFO excepInfo = new System.Runtime.InteropServices.EXCEPINFO();
                    string error = this.resourceManager.GetString("PROPERTYBAG_ERROR");
                    pErrorLog.AddError(error, excepInfo);
                }
            }        
        }

        internal object InternalReadPropertyBag(object[] methodParameters)
        {
            string pszPropName = methodParameters[0] as string;
            object pVar;
            Jigfdt.COMInterop.UCOMIErrorLog pErrorLog = methodParameters[2] as Jigfdt.COMInterop.UCOMIErrorLog;
            this.InternalReadPropertyBag(pszPropName, out pVar, pErrorLog);
            return pVar;
        }

        internal void InternalWritePropertyBag(string pszPropName, ref object pVar)
        {
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.Write"), TraceEventType.Verbose);            
            Debug.WriteLine("IPropertyBag::Write - VarName: " + pszPropName);
            // Null or empty names are ignored with no error, so nothing is stored for them.
            if ((pszPropName != null) && (pszPropName.Length != 0))
            {
                // Writing an existing name replaces its value; the dictionary never holds
                // duplicates.
                if (this.propertyHashtable.ContainsKey(pszPropName))
                {
                    this.propertyHashtable[pszPropName] = pVar;
                }
                else
                {
                    this.propertyHashtable.Add(pszPropName, pVar);
                }
            }
        }

        internal object InternalWritePropertyBag(object[] methodParameters)
        {
            string pszPropName = methodParameters[0] as string;
            object pVar = methodParameters[1];
            this.InternalWritePropertyBag(pszPropName, ref pVar);
            // Returns pVar unchanged, since the typed overload does not reassign it.
            return pVar;
        }


        internal void InternalReadStream(byte[] pv, int cb, IntPtr pcbRead)
        {
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.Read"), TraceEventType.Verbose);            
		    // Rewinds only on the first read. For example, after writing 8 bytes (position 8), a
		    // Read of 4 returns bytes 0 to 3, and the next Read returns bytes 4 to 7. A Seek made
		    // before the first read is overridden.
		    if (!this.alreadyRead)
			{
			    this.memStream.Seek(0, SeekOrigin.Begin);
				this.alreadyRead = true;
			}
		    
            // Fills pv from index 0; nbRead is smaller than cb near the end and 0 at the end.
            int nbRead = this.memStream.Read(pv, 0, cb);
			if (pcbRead != IntPtr.Zero)
			{
			    Marshal.WriteInt32(pcbRead, nbRead);
			}
        }

        internal object InternalReadStream(object[] methodParameters)
        {
            byte[] pv = methodParameters[0] as byte[];
            int cb = (int)methodParameters[1];
            IntPtr pcbRead = (IntPtr)methodParameters[2];
            InternalReadStream(pv, cb, pcbRead);
            return null;
        }

        internal void InternalWriteStream(byte[] pv, int cb, IntPtr pcbWritten)
        {
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.Write"), TraceEventType.Verbose);            
            // Reports the requested count before writing; MemoryStream.Write either writes all cb
            // bytes or throws, so on success the reported count matches.
            if (pcbWritten != IntPtr.Zero)
            {       
                Marshal.WriteInt32(pcbWritten, cb); 
			}

            // Writes at the current position, overwriting existing bytes and extending the length
            // past the end.
            this.memStream.Write(pv, 0, cb);
        }

        internal object InternalWriteStream(object[] methodParameters)
        {
            byte[] pv = methodParameters[0] as byte[];
            int cb = (int)methodParameters[1];
            IntPtr pcbWritten = (IntPtr)methodParameters[2];
            InternalWriteStream(pv, cb, pcbWritten);
            return null;
        }

        public void InternalSeekStream(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long position = 0;
			
			TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.Seek"), TraceEventType.Verbose);            

			// CanSeek is false once memStream is disposed, so position stays 0 and 0 is reported.
			if (this.memStream.CanSeek == true)
			{
				SeekOrigin origin = SeekOrigin.Begin;
				// The values 0, 1 and 2 match the COM STREAM_SEEK_SET, STREAM_SEEK_CUR and
				// STREAM_SEEK_END origins.
				switch (dwOrigin)
				{
					case 0:
						origin = SeekOrigin.Begin;
						break;
					case 1:
						origin = SeekOrigin.Current;
						break;
					case 2:
						origin = SeekOrigin.End;
						break;
					default:
						// Any other value fails the assertion and then seeks from Begin.
						Debug.Assert(false);
						break;
				}

				// For example, with length 50, Seek(-10, 2) moves to 40 and reports 40. A target
				// before offset 0 throws IOException, which is caught here, so the position does
				// not move and 0 is reported.
				try 
				{
                    position = this.memStream.Seek(dlibMove, origin);
				}
				catch (Exception ex) 
				{
					System.Diagnostics.Debug.WriteLine("!!! Seek failed !!! msg: " + ex.Message);
				}
			}
			
			if (plibNewPosition != (System.IntPtr)0)
			{
				// Written as a 64-bit value, matching the ULARGE_INTEGER new-position output of
				// COM Seek.
				Marshal.WriteInt64(plibNewPosition, position);
			}
        }

        public object InternalSeekStream(object[] methodParameters)
        {
            long dlibMove = (long)methodParameters[0];
            int dwOrigin = (int)methodParameters[1];
            IntPtr plibNewPosition = (IntPtr)methodParameters[2];
            InternalSeekStream(dlibMove, dwOrigin, plibNewPosition);
            return null;
        }

        internal void InternalStatStream(out STATSTG pstatstg, int grfStatFlag)
        {
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.Stat"), TraceEventType.Verbose);            
            pstatstg = new STATSTG();
            // Only cbSize is filled; all other STATSTG fields keep their default values.
            pstatstg.cbSize = this.memStream.Length; 
        }

        internal object InternalStatStream(object[] methodParameters)
        {
            STATSTG pstatstg;
            int grfStatFlag = (int)methodParameters[0];
            InternalStatStream(out pstatstg, grfStatFlag);
            // Returns a boxed STATSTG, which Stat unboxes into STATSTG?.
            return pstatstg;
        }



        public object InternalClone()
        {
            TraceWrapper.WriteMessageToLogDebug(PersistenceContainer.traceSource, this.resourceManager, ("PersistenceContainer.Clone"), TraceEventType.Verbose);            
            // Runs the copy constructor on whichever thread calls this method.
            return new PersistenceContainer(this);
        }

        public object InternalClone(object[] methodParameters)
        {
            return InternalClone();
   
        }

	    #endregion

    }
}
