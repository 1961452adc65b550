using System.Collections;

namespace Syritia.UIFramework.Implementation
{
	/// <summary>
	/// The control bars of the UI framework by their system names. A name that is not there gives
	/// null.
	/// </summary>
	public class ControlBarFrameDictionary : Hashtable
	{
		public ControlBarFrameDictionary(int capacity)
			: base(capacity)
		{
		}

		public ControlBarFrame this[string key]
		{
			get { return (ControlBarFrame)base[key]; }
			set { base[key] = value; }
		}
	}
}
