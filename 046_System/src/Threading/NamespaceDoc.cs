namespace System.Threading {
	/// <summary>
	///  The System.Threading namespace provides classes and interfaces that enable
	///  multi-threaded programming.
	/// </summary>
	/// <remarks>
	/// <para>
	/// In addition to classes for synchronizing thread activities and access to
	/// shared data, this namespace includes a  <see cref="System.Threading.ThreadPool"/>
	/// class that manages a pool of worker threads, a  <see cref="System.Threading.Timer"/>
	/// class that invokes callback methods on thread pool threads, and a  <see cref="System.Threading.WaitHandle"/>
	/// class that encapsulates OS-specific wait handles.
	///  </para>
	///  <para>
	/// The  <see cref="System.Threading.Thread"/>
	/// class is used to create and control threads,
	/// to set their priority, and to get their status.
	///  </para>
	///  <para>
	///  To synchronize access to data shared by multiple threads, the following synchronization classes
	/// are provided: <see cref="System.Threading.ReaderWriterLock"/>,
	/// <see cref="System.Threading.Monitor"/>,
	/// <see cref="System.Threading.Mutex"/>,
	/// <see cref="ManualResetEvent"/>, and
	/// <see cref="AutoResetEvent"/>.
	/// The operating system will grant mutually exclusive execution for the portions of an
	/// application containing a  <see cref="Monitor"/>,
	/// a <see cref="ReaderWriterLock"/>, 
    /// a <see cref="ManualResetEvent"/>, 
    /// a <see cref="AutoResetEvent"/>, and
	/// a Mutex. A mutually exclusive thread obtains the ability to execute code until a second thread
	/// requests ownership of the same locking object. The second thread blocks until the first object
	/// releases its lock. The common language runtime provides functions to acquire and release locks
	/// for the ReaderWriterLock, Monitor, Mutex, ManualResetEvent, and AutoResetEvent. With the Monitor, ManualResetEvent,
	/// and AutoResetEvent, ownership of regions of code are synchronized by providing exclusive locking. The Mutex 
	/// class provides synchronization between the application domains and processes that share data. 
	/// ReaderWriterLock allows a single writer thread exclusive access to a resource, 
	/// while allowing read-only access to that same resource for any number of reader threads.
	/// </para>
	/// </remarks>
	class NamespaceDoc {}
}
