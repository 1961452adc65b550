using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
	// Y_MSPair is the master and slave position pairs for masterSlaveArray arrays
	[Native]
	internal struct Y_MSPair
	{
		/// <summary>
		/// Native layout of two doubles, master first, then slave; keep this order.
		/// </summary>
		public double Master;
		public double Slave;
	}
}
