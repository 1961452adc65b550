/*
 * Holds one bindable checked flag: assigning IsChecked a different value stores it and raises
 * PropertyChanged with the name "IsChecked", while assigning the current value raises nothing.
 */
using System.ComponentModel;
using System.Reflection;

namespace Syritia.Internal.UIFramework
{
	[Obfuscation(Exclude = true)]
	internal class ToggleButtonDataItem : INotifyPropertyChanged
	{
		private bool isChecked = false;
		
		public bool IsChecked
		{
			get
			{
				return this.isChecked;
			}
			set
			{
				if (value != this.isChecked)
				{
					this.isChecked = value;
					if (PropertyChanged != null)
					{
						PropertyChangedEventArgs e = new PropertyChangedEventArgs("IsChecked");
						PropertyChanged(this, e);
					}
				}
			}
		}
		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;
		#endregion
	}
}
