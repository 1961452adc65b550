using System;

namespace Solvador.Pcos
{
	/// <summary>
	/// Marks an IO driver class with the name the IO configuration uses for it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class IODriverAttribute : Attribute
	{
		public IODriverAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	/// <summary>
	/// One IO group of a driver: its size in bytes, its type and mode, and the task that exchanges
	/// it. A driver's Init gets the input and the output groups.
	/// </summary>
	public class IOGroup
	{
		public ushort Size;
		public ushort Type;
		public ushort Mode;
		public ushort Task;
	}
}
