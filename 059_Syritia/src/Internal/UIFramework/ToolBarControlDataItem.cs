namespace Syritia.Internal.UIFramework
{
	using System.Reflection;
	using System.Windows.Controls;
	using Syritia.UIFramework;
	using Syritia.WpfCommon;

	/// <summary>
	/// Base class for toolbar items.
	/// </summary>
	[Obfuscation(Exclude = true)]
	internal abstract class ToolBarControlDataItem : ViewModelBase
	{
		/// <summary>
		/// Names start empty, not null. Setters raise PropertyChanged only on a real change, using
		/// the property's own name, which the toolbar bindings listen for.
		/// </summary>
		private string systemName = string.Empty;
		private string displayName = string.Empty;
		/// <summary>
		/// Starts null. A null tooltip text gives a null tooltip.
		/// </summary>
		private string tooltipText;

		/// <summary>
		/// Gets or sets system name of the toolbar item.
		/// </summary>
		/// <value>System name.</value>
		public virtual string SystemName
		{
			get { return this.systemName; }
			set
			{
				if (this.systemName != value)
				{
					this.systemName = value;
					OnPropertyChanged("SystemName");
				}
			}
		}

		/// <summary>
		/// Gets or sets display name of the toolbar item.
		/// </summary>
		/// <value>Display name.</value>
		public virtual string DisplayName
		{
			get { return this.displayName; }
			set
			{
				if (this.displayName != value)
				{
					this.displayName = value;
					OnPropertyChanged("DisplayName");
				}
			}
		}

		/// <summary>
		/// Gets or sets the text shown as tooltip for the toolbar item.
		/// </summary>
		/// <value>The tooltip text.</value>
		public virtual string TooltipText
		{
			get
			{
				return this.tooltipText;
			}
			set
			{
				if (this.tooltipText != value)
				{
					this.tooltipText = value;
					OnPropertyChanged("TooltipText");
				}
			}
		}
	}
}
