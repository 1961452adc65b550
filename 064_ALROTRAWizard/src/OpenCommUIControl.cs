using System.ComponentModel;
using System.Windows.Forms;
using Syritia.Components;

namespace ALROTRA.Wizard
{
	/// <summary>
	/// The page that shows the user interface of the communication DTM, which the FDT container opened.
	/// </summary>
	public class OpenCommUIControl : UserControl, ISelectControl
	{
		public OpenCommUIControl(ISite site)
		{
			this.Site = site;
			this.AutoScroll = true;
		}

		/// <summary>
		/// Shows the DTM's control in place of the one shown before.
		/// </summary>
		internal void InitializeView(Control control)
		{
			this.Controls.Clear();
			if (control != null)
			{
				control.Dock = DockStyle.Fill;
				this.Controls.Add(control);
			}
		}

		#region ISelectControl Members

		public string Issue
		{
			get
			{
				ICommonResourceService2 commonResourceService = Site.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
				return commonResourceService.GetString("OpenCommUI.Issue@ALROTRA.WizardResourcesStrings");
			}
		}

		#endregion
	}
}
