namespace Syritia.Internal.Components
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.ComponentModel;

	/// <summary>
	/// Model of a component loaded by the Syritia Application,
	/// holding all information for both MEF and non-MEF
	/// components.
	/// </summary>
	public class ComponentInfo : INotifyPropertyChanged
    {
		private double timeForStartupCompleting;
		private double timeForStartupCompleted;

		/// <summary>
		/// Initializes a new instance of <see cref="ComponentInfo"/>.
		/// </summary>
		public ComponentInfo()
		{
			// Childs starts as an empty list and its setter is private, so it is never null.
			this.Childs = new List<ComponentInfo>();
		}

		/// <summary>
		/// Gets or sets the identifying name of the component.
		/// </summary>
		/// <value>The identifying name of the component.</value>
		public string Name { get; set; }

		public IList<ComponentInfo> Childs { get; private set; }

		/// <summary>
		/// Every assignment raises PropertyChanged, even when the value is unchanged.
		/// </summary>
		public double TimeForStartupCompleting
		{
			get
			{
				return this.timeForStartupCompleting;
			}
			set
			{
				this.timeForStartupCompleting = value;
				// The string must match the property name exactly, or bound views will not
				// refresh.
				if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("TimeForStartupCompleting")); }
			}
		}

		public double TimeForStartupCompleted
		{
			get
			{
				return this.timeForStartupCompleted;
			}
			set
			{
				this.timeForStartupCompleted = value;
				if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("TimeForStartupCompleted")); }
			}
		}

		[SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
		public string Type { get; set; }

		public bool LoadOnDemand { get; set; }

		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Mef")]
		public CompositionPartViewModel MefPart { get; set; }

		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Mef")]
		public bool IsMefPart
		{
			get
			{
				return this.MefPart != null;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// A new list is built on each read, with children first and the MEF part, if any, last.
		/// </summary>
		public IEnumerable<object> AllChilds
		{
			get
			{
				var allChilds = new List<Object>();
				allChilds.AddRange(Childs);
				if (MefPart != null)
				{
					allChilds.Add(MefPart);
				}

				return allChilds;
			}
		}
	}
}
