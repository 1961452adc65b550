using System;
using Syritia.ObjectStore;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// Copies objects to the clipboard inside a transaction of its own.
	/// </summary>
	internal sealed class CopyCommand : HiddenCommand
	{
		private AutomationObject[] data;

		public CopyCommand(ObjectStore objectStore)
			: base(objectStore)
		{
		}

		public AutomationObject[] Data
		{
			get { return data; }
			set { data = value; }
		}

		protected override void DoExecute()
		{
			if (data == null)
				throw new InvalidOperationException("The command has an invalid argument.");

			ObjectStore.Copy(data);
		}
	}
}
