/*
 * A property-grid image editor that hands each of its four overridden operations to a newly
 * created inner editor. The inner editor's type is resolved from the static EditorTypeName, or is
 * the nested DefaultEditor when that name is null or does not resolve. DefaultEditor opens a file
 * dialog filtered to images and loads the chosen file: files ending in .ico become an Icon and all
 * others become an Image. It also draws a preview in the grid cell, centring icons and framing
 * images.
 */
using System;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Security.Permissions;

namespace Syritia.Internal.ObjectStore.Model.Design {
	public class ImageIconEditor : UITypeEditor {

		/// <summary>
		/// Inner editor used when no other editor type is configured; it turns a chosen file name
		/// into a loaded Icon or Image.
		/// </summary>
		private class DefaultEditor : FileNameEditor {

			protected override void InitializeDialog(OpenFileDialog openFileDialog) {
				if (openFileDialog == null) {
					throw new ArgumentNullException("openFileDialog");
				}
				base.InitializeDialog(openFileDialog);
				openFileDialog.Filter = ModelResources.AllImagesFilter;
			}

			public override bool GetPaintValueSupported(ITypeDescriptorContext context) {
				return true;
			}

			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
				// Null is passed as the current value so that a cancelled dialog yields null,
				// letting the else branch return the caller's original value unchanged.
				string fileName = base.EditValue(context, provider, null) as string;
				if (fileName != null) {
					// The match ignores case, so "logo.ICO" loads as an Icon, while "logo.png" or
					// a name with no extension goes to Image.FromFile.
					if (String.Compare(Path.GetExtension(fileName), ".ico", StringComparison.OrdinalIgnoreCase) == 0) {
						return new Icon(fileName);
					}
					else {
						return Image.FromFile(fileName);
					}
				}
				else {
					return value;
				}
			}

			public override void PaintValue(PaintValueEventArgs e) {
				if (e == null) {
					throw new ArgumentNullException("e");
				}
				Icon icon = e.Value as Icon;
				if (icon != null) {
					Rectangle rect = e.Bounds;
					// An icon smaller than the cell is centred. For example, cell width 20 and
					// icon width 16 move X right by (20 - 16) / 2 = 2 and give width 16.
					if (icon.Width < rect.Width) {
						rect.X += (rect.Width - icon.Width) / 2;
						rect.Width = icon.Width;
					}
					if (icon.Height < rect.Height) {
						rect.Y += (rect.Height - icon.Height) / 2;
						rect.Height = icon.Height;
					}
					e.Graphics.DrawIcon(icon, rect);
				}
				else {
					Image image = e.Value as Image;
					if (image != null) {
						Rectangle rect = e.Bounds;
						// DrawRectangle covers width plus one pixels, so shrinking by one keeps
						// the frame's right and bottom edges inside the cell bounds.
						rect.Width--;
						rect.Height--;
						e.Graphics.DrawRectangle(SystemPens.WindowFrame, rect);
						e.Graphics.DrawImage(image, e.Bounds);
					}
				}
			}
		}

		#region Static members

		/// <summary>
		/// Shared by every ImageIconEditor; null selects DefaultEditor.
		/// </summary>
		private static string editorTypeName = null;

		/// <summary>
		/// Resolved with Type.GetType on every call, so a change takes effect at the next edit or
		/// paint.
		/// </summary>
		public static string EditorTypeName {
			get { return editorTypeName; }
			set { editorTypeName = value; }
		}

		#endregion

		#region Overridden Methods

		[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			if (context == null) {
				throw new ArgumentNullException("context");
			}
			return CreateEditor().GetEditStyle(context);
		}

		[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			return CreateEditor().EditValue(context, provider, value);
		}

		[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
		public override bool GetPaintValueSupported(ITypeDescriptorContext context) {
			return CreateEditor().GetPaintValueSupported(context);
		}

		[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
		public override void PaintValue(PaintValueEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			// A null value paints nothing and creates no inner editor.
			if (e.Value != null) {
				CreateEditor().PaintValue(e);
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Builds a fresh editor on each call, so no state carries over between edits or paints.
		/// </summary>
		private static UITypeEditor CreateEditor() {
			Type editorType = null;
			if (EditorTypeName != null) {
				editorType = Type.GetType(EditorTypeName);
			}
			if (editorType == null) {
				editorType = typeof(DefaultEditor);
			}
			return Activator.CreateInstance(editorType) as UITypeEditor;
		}

		#endregion
	}
}
