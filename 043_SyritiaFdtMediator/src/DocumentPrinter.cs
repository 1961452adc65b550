using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using MessageSeverity = Syritia.Components.MessageSeverity;

namespace Syritia.Fdt.Mediator
{
	/// <summary>
	/// Prints the text that <see cref="PrintDocumentation"/> and <see cref="PrintCatalog"/> fill
	/// from the print templates: the user picks the printer, the lines go onto as many pages as
	/// they need. Without an installed printer the FDT message log tells so.
	/// </summary>
	internal static class DocumentPrinter
	{
		public static void Print(IWin32Window owner, FdtMediator fdtMediator, string title, string text)
		{
			using (PrintDocument document = new PrintDocument())
			{
				if (!document.PrinterSettings.IsValid)
				{
					fdtMediator.GetMessageLog().FormattedMessage(fdtMediator.ResourceManager.GetString("Print.NoPrinter"), MessageSeverity.Warning, title);
					return;
				}
				document.DocumentName = title;
				string[] lines = text.Replace("\r\n", "\n").Split('\n');
				int nextLine = 0;
				using (Font font = new Font(FontFamily.GenericMonospace, 9f))
				{
					document.PrintPage += delegate(object sender, PrintPageEventArgs e)
					{
						float y = e.MarginBounds.Top;
						float lineHeight = font.GetHeight(e.Graphics);
						while (nextLine < lines.Length && y + lineHeight <= e.MarginBounds.Bottom)
						{
							e.Graphics.DrawString(lines[nextLine++], font, Brushes.Black, e.MarginBounds.Left, y);
							y += lineHeight;
						}
						e.HasMorePages = nextLine < lines.Length;
					};
					using (PrintDialog dialog = new PrintDialog())
					{
						dialog.Document = document;
						dialog.UseEXDialog = true;
						if (dialog.ShowDialog(owner) == DialogResult.OK)
						{
							document.Print();
						}
					}
				}
			}
		}
	}
}
