using System;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// Represents one value in the application context.
	/// </summary>
	internal class Context : IContext
	{
		/// <summary>
		/// Stores the name of current element type, e.g. NodeEditor.
		/// </summary>
		public const string CurrentEditor = "Syritia.UIFramework.CurrentEditor";

		public const string CurrentControlBar = "Syritia.UIFramework.CurrentControlBar";

		/// <summary>
		/// Stores current FrameworkWindow's contextname.
		/// </summary>
		public const string FocusedFrameworkWindow = "Syritia.UIFramework.FocusedFrameworkWindow";

		#region fields which may be changed by context owners
		private object oldValue;
		private object currentValue;
		#endregion

		internal Context(string name)
		{
			this.Name = name;
		}

		#region properties

		/// <summary>
		/// Name of the context.
		/// </summary>
		public string Name { get; protected set; }

		/// <summary>
		/// Value of the context.
		/// </summary>
		public object Value
		{
			get
			{
				return this.currentValue;
			}
			set
			{
				// Objects are compared by reference here, so a boxed value type (for example two
				// separately boxed ints of 5) always counts as a change and raises ValueChanged.
				if (this.currentValue != value)
				{
					// The previous value is kept so the ValueChanged arguments can carry both the
					// old and the new value.
					this.oldValue = this.currentValue;
					this.currentValue = value;
					this.OnValueChanged();
				}

				// ValueSet is raised on every assignment, even an unchanged one, and always after
				// ValueChanged.
				this.OnValueSet();
			}
		}

		#endregion

		#region events
		public event EventHandler ValueSet;

		protected virtual void OnValueSet()
		{
			if (this.ValueSet != null)
			{
				this.ValueSet(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when the value of a context changed.
		/// </summary>
		public event ContextValueChangedEventHandler ValueChanged;

		protected virtual void OnValueChanged()
		{
			if (this.ValueChanged != null)
			{
				this.ValueChanged(this, new ContextValueChangedEventArgs(this.oldValue, this.currentValue));
			}
		}
		#endregion

	}
}
