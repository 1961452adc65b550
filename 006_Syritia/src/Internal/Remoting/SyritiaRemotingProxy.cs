using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// Stands for a remote service interface: each call on the transparent proxy becomes an invoke
	/// request with the service handle that GetService obtained.
	/// </summary>
	/// <remarks>
	/// Interfaces marked with <see cref="UseOldStylePaddingAttribute"/> go through the padded
	/// formatter, all others through the packed one.
	/// </remarks>
	internal class SyritiaRemotingProxy : RealProxy
	{
		/// <summary>
		/// One lock for all traffic of the process: a request and its reply are never interleaved
		/// with another call on the same stream.
		/// </summary>
		internal static readonly object syncRoot = new object();

		private Type serviceType;
		private ISyritiaClientFormatterSink formatterSink;
		private int serviceHandle;

		public SyritiaRemotingProxy(Type serviceType, SyritiaTransportSink transport, TimeSpan timeout)
			: base(serviceType)
		{
			this.serviceType = serviceType;
			if (serviceType.IsDefined(typeof(UseOldStylePaddingAttribute), false))
				formatterSink = new SyritiaClientFormatterSink(transport, timeout);
			else
				formatterSink = new SyritiaPackedClientFormatterSink(transport, timeout);
		}

		/// <summary>
		/// Asks the peer for the service by the interface's full name; 0 means it is not offered.
		/// </summary>
		public int GetService()
		{
			lock (syncRoot)
			{
				serviceHandle = formatterSink.GetService(serviceType.FullName);
			}
			return serviceHandle;
		}

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage call = (IMethodCallMessage)msg;
			MethodInfo method = (MethodInfo)call.MethodBase;

			List<SyritiaMarshalType> inMarshalling = new List<SyritiaMarshalType>();
			List<SyritiaMarshalType> outMarshalling = new List<SyritiaMarshalType>();
			foreach (ParameterInfo parameter in method.GetParameters())
			{
				SyritiaMarshalType marshalType = GetMarshalType(parameter.GetCustomAttributes(false));
				if (!parameter.IsOut)
					inMarshalling.Add(marshalType);
				if (parameter.ParameterType.IsByRef)
					outMarshalling.Add(marshalType);
			}
			outMarshalling.Add(GetMarshalType(method.ReturnParameter.GetCustomAttributes(false)));

			msg.Properties["SyritiaMethodIndex"] = GetMethodIndex(method);
			msg.Properties["SyritiaInMarshalling"] = inMarshalling.ToArray();
			msg.Properties["SyritiaOutMarshalling"] = outMarshalling.ToArray();

			lock (syncRoot)
			{
				return formatterSink.SyncProcessMessage(msg, serviceHandle);
			}
		}

		/// <summary>
		/// The marshalling given by a <see cref="SyritiaMarshalAsAttribute"/> among the attributes,
		/// otherwise None.
		/// </summary>
		internal static SyritiaMarshalType GetMarshalType(object[] attributes)
		{
			foreach (object attribute in attributes)
			{
				SyritiaMarshalAsAttribute marshalAs = attribute as SyritiaMarshalAsAttribute;
				if (marshalAs != null)
					return marshalAs.MarshalType;
			}
			return SyritiaMarshalType.None;
		}

		/// <summary>
		/// The wire index of a method: its <see cref="RemotingMethodAttribute"/>, else its 1-based
		/// position among the methods of its interface.
		/// </summary>
		internal static short GetMethodIndex(MethodInfo method)
		{
			RemotingMethodAttribute attribute = (RemotingMethodAttribute)Attribute.GetCustomAttribute(method, typeof(RemotingMethodAttribute));
			if (attribute != null)
				return attribute.Index;

			return (short)(Array.IndexOf(method.DeclaringType.GetMethods(), method) + 1);
		}
	}
}
