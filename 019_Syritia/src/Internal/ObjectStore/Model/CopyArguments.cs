namespace Syritia.Internal.ObjectStore.Model
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// What a copy of objects is for, the object it starts from, and the copies made so far by
	/// original, so that references among the copied objects can be pointed at the copies.
	/// </summary>
	public class CopyArguments
	{
		private readonly AutomationObject original;
		private readonly CopyMode mode;
		private readonly Dictionary<AutomationObject, AutomationObject> copies = new Dictionary<AutomationObject, AutomationObject>();

		public CopyArguments(AutomationObject original, CopyMode mode)
		{
			this.original = original;
			this.mode = mode;
		}

		public AutomationObject Original
		{
			get { return this.original; }
		}

		public CopyMode Mode
		{
			get { return this.mode; }
		}

		/// <summary>The copies made so far, by original.</summary>
		public IDictionary<AutomationObject, AutomationObject> Copies
		{
			get { return this.copies; }
		}
	}
}
