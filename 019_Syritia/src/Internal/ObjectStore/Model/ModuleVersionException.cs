namespace Syritia.Internal.ObjectStore.Model
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>Thrown when a module's version conflicts with its type's and the open was cancelled.</summary>
	[Serializable]
	public class ModuleVersionException : Exception
	{
		public ModuleVersionException(string message)
			: base(message)
		{
		}

		protected ModuleVersionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>Thrown when an object has no property of the given name.</summary>
	[Serializable]
	public class PropertyNotFoundException : ArgumentException
	{
		public PropertyNotFoundException(string message)
			: base(message)
		{
		}

		public PropertyNotFoundException(string message, string paramName)
			: base(message, paramName)
		{
		}

		protected PropertyNotFoundException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
