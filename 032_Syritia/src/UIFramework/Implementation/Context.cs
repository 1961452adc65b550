namespace Syritia.UIFramework.Implementation
{
	/// <summary>
	/// A named value of the UI framework, such as the current editor; a change of the value is
	/// told by <see cref="ValueChanged"/>.
	/// </summary>
	internal class Context : IContext
	{
		private object currentValue;

		internal Context(string name)
		{
			this.Name = name;
		}

		public event ContextValueChangedEventHandler ValueChanged;

		public string Name { get; private set; }

		public object Value
		{
			get
			{
				return this.currentValue;
			}

			set
			{
				if (this.currentValue != value)
				{
					this.currentValue = value;
					if (this.ValueChanged != null)
					{
						this.ValueChanged(this, new ContextValueChangedEventArgs(this));
					}
				}
			}
		}
	}
}
