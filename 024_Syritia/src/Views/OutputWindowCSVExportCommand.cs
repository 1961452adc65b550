using System;
using Syritia.Components;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Syritia.UIFramework;
using Syritia.Internal.Views;

namespace Syritia.Views
{
	/// <summary>
	/// This class implements the CSV export command for the project output window.
	/// </summary>
	internal class OutputWindowCSVExportCommand : Command
	{
		/// <summary>
		/// Initializes a new instance <see cref="OutputWindowCSVExportCommand"/>.
		/// </summary>
		/// <param name="uiFramework">The <see cref="IUIFramework2"/> instance.</param>
		internal OutputWindowCSVExportCommand(IUIFramework2 uiFramework)
		{
            if (uiFramework == null)
            {
                throw new ArgumentNullException("uiFramework");
            }
            this.uiFramework = uiFramework;
			OriginalName = "OutputWindow.CSVExport";
		}

		/// <summary>
		/// Gets the state of this command.
		/// </summary>
		/// <param name="context">Other information that is available in the context.</param>
		/// <param name="parameters">Additional parameters that can be used.</param>
		/// <returns>The state of this command. <see cref="CommandStates"/></returns>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			CommandStates state = CommandStates.None;

			// Found lazily and cached. It stays null, and the command stays disabled, until a
			// control bar frame hosts IMessageViews.
			if (outputWindow == null)
				RequestOutputWindow();
			if (outputWindow != null)
			{
				IMessageView messageView = outputWindow.GetTopMostMessageView();
				// The context is ignored; only the top-most view's item count decides the state.
				if (messageView != null && messageView.MessageItems.Count > 0)
				{
					state = CommandStates.Enabled;
				}
			}
			return state;
		}

		/// <summary>
		/// Performs the action associated with this command.
		/// </summary>
		/// <param name="context">Additional context information. The context parameter is used to provide
		/// the viewsite, components site or root site as the source of the context.</param>
		/// <param name="parameters">Additional parameters that can be used.</param>
		protected override void OnExecute(object context, params object[] parameters)
		{
			if (outputWindow == null)
				RequestOutputWindow();
			if (outputWindow != null)
			{

				using (SaveFileDialog dlg = new SaveFileDialog())
				{
					// The current control bar must be an IServiceProvider that offers
					// ICommonResourceService2.
					ICommonResourceService2 commonResourceService = (ICommonResourceService2)this.uiFramework.CurrentControlBar.GetService(typeof(ICommonResourceService2));
					dlg.Title = commonResourceService.GetString("CSVExport", CultureInfo.CurrentUICulture);
					dlg.Filter = Strings.CSVFiles + " (*.csv)|*.csv|" + Strings.AllFiles + " (*.*)|*.*";
					dlg.RestoreDirectory = true;
					dlg.DefaultExt = "csv";
					dlg.AddExtension = true;
					dlg.CheckFileExists = false;

					// The dialog reopens until a write succeeds or the user cancels. A wrong
					// extension or a failed write shows a message and asks again.
					while (DialogResult.OK == dlg.ShowDialog())
					{
						string filename = dlg.FileName;
						// Only a .csv name, compared case-insensitively, is accepted, even when
						// the all-files filter is chosen.
						if (filename.EndsWith(".csv", StringComparison.OrdinalIgnoreCase) == true)
						{
							IMessageView messageView = outputWindow.GetTopMostMessageView();
							try
							{
								// CreateText creates or overwrites the file and writes UTF-8.
								using (StreamWriter writer = File.CreateText(filename))
								{
									if (writer != null && messageView != null)
									{
										StringBuilder sb = new StringBuilder();
										string helpUri = string.Empty;
										// Every item must be a MessageItem. Each line is
										// severity;prefix;message without the prefix, for example
										// "Error;X12: ;text".
										foreach (MessageItem item in messageView.MessageItems)
										{
											sb.Length = 0;
											sb.Append(GetlanguageSpecificSeverity(item.MappedSeverity));
											sb.Append(";");
											helpUri = item.GetMessagePrefix();
											sb.Append(helpUri);
											sb.Append(";");
											if (item.SubItems.Count > 1)
											{
												// Replace removes every occurrence of the prefix,
												// not only the leading one.
												if (string.IsNullOrEmpty(helpUri))
													sb.Append(item.SubItems[1].Text);
												else
													sb.Append(item.SubItems[1].Text.Replace(helpUri, ""));
											}
											else
											{
												if (string.IsNullOrEmpty(helpUri))
													sb.Append(item.Text);
												else
												{
													sb.Append(item.Text.Replace(helpUri, ""));
												}
											}

											writer.WriteLine(sb.ToString());
										}
									}
								}

								break;
							}
							catch (Exception e)
							{
								// Any exception is shown and the dialog opens again.
								MessageBox.Show(e.Message, dlg.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
						}
						else
						{
							MessageBox.Show(Strings.WrongFileExtension, dlg.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the language specific severity.
		/// </summary>
		/// <param name="severity">Severity to translate.</param>
		private static string GetlanguageSpecificSeverity(MessageSeverity severity)
		{
			string translatedSeverity = string.Empty;
			switch (severity)
			{
				case MessageSeverity.Warning:
					translatedSeverity = Strings.SeverityWarning;
					break;
				case MessageSeverity.Error:
					translatedSeverity = Strings.SeverityError;
					break;
				case MessageSeverity.Information:
					translatedSeverity = Strings.SeverityInformation;
					break;
				// MappedSeverity yields only the three cases above, so the export loop never
				// reaches this empty default.
				default:
					break;
			}
			return translatedSeverity;
		}

		/// <summary>
		/// Perform lazy initialization to get the output window
		/// </summary>
		private void RequestOutputWindow()
		{
			foreach (IControlBarFrame2 cbf in uiFramework.ControlBarFrameDictionary.Values)
			{
				// Every frame must implement IFrameworkWindow2; the first whose control is an
				// IMessageViews is used.
				outputWindow = cbf.Control as IMessageViews;
				if (outputWindow != null)
					break;
			}
		}

		#region Attributes
		IUIFramework2 uiFramework;
		IMessageViews outputWindow;
		#endregion
	}
}
