using System;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Descriptor for a domain object that is suitable for object serialization.
	/// </summary>
	[Serializable]
	public class ObjectDescriptor
	{
		#region Fields

		/// <summary>
		/// Filled from the calling process at construction, so a receiver can compare it with its
		/// own process ID to tell whether the object lives locally.
		/// </summary>
		private string processId;
		private Guid objectStoreId;
		private Type objectType;
		private Type interfaceType;
		private string moduleTypeName;
		private long id;
		/// <summary>
		/// Absolute path of the object as returned by GetAbsolutePath at construction; null when
		/// the protected constructor was used.
		/// </summary>
		private string[] path;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets the name of the data format.
		/// </summary>
		public static string DataFormatName { get { return typeof(ObjectDescriptor).Name; } }

		/// <summary>
		/// Gets the ID of the process in which the object resides.
		/// </summary>
		public string ProcessId
		{
			get { return this.processId; }
		}

		/// <summary>
		/// Gets the ID of the object store containing the object.
		/// </summary>
		public Guid ObjectStoreId
		{
			get { return this.objectStoreId; }
		}

		/// <summary>
		///Gets the interface type of the object.
		/// </summary>
		public Type InterfaceType
		{
			get { return this.interfaceType; }
		}

		/// <summary>
		/// Gets the type of the object.
		/// </summary>
		public Type ObjectType
		{
			get { return this.objectType; }
		}

		/// <summary>
		/// Gets the module type name of the object.
		/// </summary>
		public string ModuleTypeName
		{
			get { return this.moduleTypeName; }
		}

		/// <summary>
		/// Gets the object's ID.
		/// </summary>
		public long Id
		{
			get { return this.id; }
		}

		/// <summary>
		/// Gets the LDAP-like path of the object.
		/// </summary>
		/// <returns>Returns the object's path.</returns>
		public string[] GetPath()
		{
			// Returns the stored array itself, so changes made by a caller show up in this
			// descriptor.
			return this.path;
		}

		#endregion Properties

		#region Construction

		/// <summary>
		/// Initializes a new instance of the ObjectDescriptor class.
		/// </summary>
		/// <param name="obj">The object whose descriptive properties are to be cached.</param>
		/// <param name="objectStoreId">The ID if the object store containing the object.</param>
		public ObjectDescriptor(IObject obj, Guid objectStoreId)
		{
			if (obj == null) throw new ArgumentNullException("obj");

			// Each constructor records the creating process, never the process that later
			// deserializes the descriptor.
			this.processId = System.Runtime.Remoting.RemotingConfiguration.ProcessId;
			this.objectStoreId = objectStoreId;
			this.interfaceType = obj.InterfaceType;
			this.objectType = obj.GetType();
			this.id = obj.Id;
			// Only a module head carries a module type name; for every other object ModuleTypeName
			// stays null.
			IModule module = obj as IModule;
			if (module != null && module.IsModuleHead)
			{
				this.moduleTypeName = module.ModuleType.Name;
			}
			this.path = obj.GetAbsolutePath();
		}

		/// <summary>
		/// Initializes a new instance of the ObjectDescriptor class.
		/// </summary>
		/// <param name="interfaceType">The interface type of the object.</param>
		/// <param name="type">The type of the object.</param>
		/// <param name="id">The ID of the object.</param>
		/// <param name="moduleType">The type name of the module to which the object belongs.</param>
		/// <param name="path">The object's LDAP-like path.</param>
		/// <param name="objectStoreId">The ID if the object store containing the object.</param>
		public ObjectDescriptor(Type interfaceType, Type type, long id, string moduleType, string[] path, Guid objectStoreId)
		{
			// This constructor checks no argument, so any field may end up null.
			this.processId = System.Runtime.Remoting.RemotingConfiguration.ProcessId;
			this.objectStoreId = objectStoreId;
			this.interfaceType = interfaceType;
			this.objectType = type;
			this.id = id;
			this.moduleTypeName = moduleType;
			this.path = path;
		}

		/// <summary>
		/// Initializes a new instance of the ObjectDescriptor class.
		/// </summary>
		/// <param name="interfaceType">The interface type of the object.</param>
		/// <param name="objectType">The type of the object.</param>
		/// <param name="objectStoreId">The ID if the object store containing the object.</param>
		protected ObjectDescriptor(Type interfaceType, Type objectType, Guid objectStoreId)
		{
			// Unlike the public overload, this constructor requires both types but leaves id at
			// zero and moduleTypeName and path at null, for derived descriptors that fill in their
			// own data.
			if (interfaceType == null) throw new ArgumentNullException("interfaceType");
			if (objectType == null) throw new ArgumentNullException("objectType");

			this.processId = System.Runtime.Remoting.RemotingConfiguration.ProcessId;
			this.objectStoreId = objectStoreId;
			this.interfaceType = interfaceType;
			this.objectType = objectType;
		}

		#endregion Construction
	}
}
