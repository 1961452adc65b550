using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Syritia.UIFramework.Implementation
{
	/// <summary>
	/// A panel of the status bar as the UI framework keeps it: a text with an icon, or a control.
	/// The UI shows it and follows its changes through <see cref="ValueChanged"/> and
	/// <see cref="BackColorChanged"/>.
	/// </summary>
	public class SyritiaStatusBarPanel
	{
		private string text = string.Empty;
		private Icon icon;
		private Color backColor = SystemColors.Control;

		/// <summary>Raised when the text or the icon changed.</summary>
		public event EventHandler ValueChanged;

		/// <summary>Raised when the background colour changed.</summary>
		public event EventHandler BackColorChanged;

		/// <summary>Raised when the user double-clicked the panel.</summary>
		public event EventHandler DoubleClick;

		public string Text
		{
			get
			{
				return this.text;
			}

			set
			{
				this.text = value;
				this.OnValueChanged();
			}
		}

		public Icon Icon
		{
			get
			{
				return this.icon;
			}

			set
			{
				this.icon = value;
				this.OnValueChanged();
			}
		}

		public virtual Color BackColor
		{
			get
			{
				return this.backColor;
			}

			set
			{
				this.backColor = value;
				if (this.BackColorChanged != null)
				{
					this.BackColorChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>Gets or sets the control that the panel shows instead of a text.</summary>
		public Control Control { get; set; }

		/// <summary>Raises <see cref="DoubleClick"/>, as the UI does on a double-click.</summary>
		public void PerformDoubleClick(EventArgs e)
		{
			if (this.DoubleClick != null)
			{
				this.DoubleClick(this, e);
			}
		}

		private void OnValueChanged()
		{
			if (this.ValueChanged != null)
			{
				this.ValueChanged(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// The status bar panels of the UI framework or of an editor, in their order on the bar.
	/// </summary>
	public class SyritiaStatusBarPanelCollection : CollectionBase
	{
		/// <summary>Creates a panel at the end of the collection.</summary>
		public virtual SyritiaStatusBarPanel CreatePanel()
		{
			SyritiaStatusBarPanel panel = new SyritiaStatusBarPanel();
			this.InnerList.Add(panel);
			return panel;
		}

		public SyritiaStatusBarPanel this[int index]
		{
			get { return (SyritiaStatusBarPanel)this.InnerList[index]; }
		}
	}
}
