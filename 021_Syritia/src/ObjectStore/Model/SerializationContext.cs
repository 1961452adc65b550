namespace Syritia.ObjectStore.Model
{
    /// <summary>
    /// Establishes a context for serialization of an object or object tree.
    /// </summary>
    public class SerializationContext
    {
        /// <summary>
        /// Both values are set once in the constructor and cannot change afterwards.
        /// </summary>
        private SerializationMode mode;
        private IObject rootObject;

        /// <summary>
        /// Gets the serialization mode, which determines whether or not the serialized data
        /// is needed in a remote process.
        /// </summary>
        public SerializationMode Mode
        {
            get { return this.mode; }
        }

        /// <summary>
        /// Gets the root object of the serialization operation.
        /// </summary>
        public IObject RootObject
        {
            get { return this.rootObject; }
        }

        /// <summary>
        /// Initializes a new instance of the SerializationContext class.
        /// </summary>
        /// <param name="mode">The operation mode the object is serialized for.</param>
        /// <param name="rootObject">The root object of the serialization operation.</param>
        public SerializationContext(SerializationMode mode, IObject rootObject)
        {
            this.mode = mode;
            // A null root object is accepted without a check.
            this.rootObject = rootObject;
        }
    }
}
