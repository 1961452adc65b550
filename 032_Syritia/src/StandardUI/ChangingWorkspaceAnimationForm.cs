using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syritia.StandardUI
{
	/// <summary>
	/// Covers the main form with a picture of it while the workspace changes, so the user does not
	/// see the control bars move; when closed, it fades out.
	/// </summary>
	internal class ChangingWorkspaceAnimationForm : Form
	{
		private readonly Timer timer = new Timer();
		private readonly float fadeStep;
		private double opacity = 1;

		/// <param name="mainForm">The form to cover.</param>
		/// <param name="delay">Milliseconds to wait before the fade-out starts, after CloseForm.</param>
		/// <param name="fadeStep">The opacity taken away at each step of the fade-out.</param>
		internal ChangingWorkspaceAnimationForm(Form mainForm, int delay, float fadeStep)
		{
			this.fadeStep = fadeStep > 0 ? fadeStep : 1;
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Owner = mainForm;
			this.Bounds = mainForm.RectangleToScreen(mainForm.ClientRectangle);
			Bitmap picture = new Bitmap(Math.Max(1, mainForm.Width), Math.Max(1, mainForm.Height));
			mainForm.DrawToBitmap(picture, new Rectangle(Point.Empty, picture.Size));
			this.BackgroundImage = picture;
			this.BackgroundImageLayout = ImageLayout.None;
			this.timer.Interval = Math.Max(1, delay);
			this.timer.Tick += this.Timer_Tick;
		}

		/// <summary>Starts the fade-out; the form closes when it is gone.</summary>
		internal void CloseForm()
		{
			this.timer.Start();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.timer.Dispose();
				if (this.BackgroundImage != null)
				{
					this.BackgroundImage.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			// Counted here: where the windowing system has no transparency, Opacity stays at 1.
			this.timer.Interval = 20;
			this.opacity -= this.fadeStep;
			if (this.opacity > 0)
			{
				this.Opacity = this.opacity;
			}
			else
			{
				this.timer.Stop();
				// Dispose, not Close: Mono ignores Close while a modal dialog has disabled this form.
				this.Dispose();
			}
		}
	}
}
