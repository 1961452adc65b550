namespace Syritia.Internal.ObjectStore.Model
{
	using System;
	using System.Runtime.Remoting.Messaging;
	using System.Security.Principal;
	using System.Threading;

	/// <summary>
	/// Who works in a transaction domain: its id and the principal of the thread that made it.
	/// </summary>
	[Serializable]
	public sealed class ClientCallContextData : ILogicalThreadAffinative, ICloneable
	{
		private readonly string id;
		private readonly IPrincipal principal;

		public ClientCallContextData(string id)
			: this(id, Thread.CurrentPrincipal)
		{
		}

		private ClientCallContextData(string id, IPrincipal principal)
		{
			this.id = id;
			this.principal = principal;
		}

		public string Id
		{
			get { return this.id; }
		}

		public IPrincipal Principal
		{
			get { return this.principal; }
		}

		public object Clone()
		{
			return new ClientCallContextData(this.id, this.principal);
		}
	}
}
