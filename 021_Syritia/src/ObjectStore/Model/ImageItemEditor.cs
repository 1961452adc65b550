using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Syritia.ObjectStore.Properties;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Represents a user interface editor to select a <see cref="ImageItem"/>.
	/// </summary>
	public class ImageItemEditor : UITypeEditor
	{
		#region DefaultEditor - class

		/// <summary>
		/// Represents the default editor used for <see cref="ImageItem"/>.
		/// </summary>
		private class DefaultEditor : FileNameEditor
		{
			#region overrides - methods

			/// <summary>
			/// Edits the specified object's value using the editor style indicated by <see cref="GetEditStyle()"/>.
			/// </summary>
			/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
			/// <param name="provider">An <see cref="IServiceProvider"/> that this editor can use to obtain services.</param>
			/// <param name="value">The object to edit.</param>
			/// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
			public override object EditValue(ITypeDescriptorContext context,
				IServiceProvider provider, object value)
			{
				// Unlike the file editor, no owning object is needed; the chosen file is loaded
				// right away.
				string fileName;

				ImageItem imageItem = value as ImageItem;
				if (imageItem != null)
				{
					// The dialog is seeded with the image name, which for pooled images is fetched
					// from the pool.
					fileName = (string)base.EditValue(context, provider, imageItem.Name);
				}
				else
				{
					fileName = (string)base.EditValue(context, provider, null);
				}
				// A null name gives a null result instead of an item loaded from no file.
				if (fileName == null)
				{
					return null;
				}

				// This uses the current UI culture. A file with an ".ico" extension becomes an
				// Icon and any other file a System.Drawing.Image. A file missing by now throws
				// FileNotFoundException.
				return new ImageItem(fileName);
			}

			/// <summary>
			/// Determines if this editor supports the painting of a representation of an object's value.
			/// </summary>
			/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.
			/// </param>
			/// <returns><see langword="true"/></returns>
			public override bool GetPaintValueSupported(ITypeDescriptorContext context)
			{
				// Returning true makes the grid reserve a swatch and call PaintValue.
				return true;
			}

			/// <summary>
			/// Paints a representation of the value of a <see cref="ImageItem"/> object using the specified
			/// <see cref="PaintValueEventArgs"/>.
			/// </summary>
			/// <param name="e">A <see cref="PaintValueEventArgs"/> that indicates what to paint and where to paint it.</param>
			public override void PaintValue(PaintValueEventArgs e)
			{
				if (e == null)
				{
					throw new ArgumentNullException("e");
				}

				ImageItem imageItem = e.Value as ImageItem;
				if (imageItem != null)
				{
					// Icons are never scaled up. A bound wider or taller than the icon shrinks to
					// the icon's size on that axis.
					Icon icon = imageItem.Image as Icon;
					if (icon != null)
					{
						Rectangle rect = e.Bounds;
						if (icon.Width < rect.Width)
						{
							rect.X += (rect.Width - icon.Width) / 2;
							rect.Width = icon.Width;
						}
						// For example, with a bound height of 16 and an icon height of 12, Y moves
						// down by 2 and the height becomes 12.
						if (icon.Height < rect.Height)
						{
							rect.Y += (rect.Height - icon.Height) / 2;
							rect.Height = icon.Height;
						}
						e.Graphics.DrawIcon(icon, rect);
					}
					else
					{
						// Any other content, such as the raw bytes of a deserialized item, paints
						// nothing.
						System.Drawing.Image image = imageItem.Image as System.Drawing.Image;
						if (image != null)
						{
							Rectangle rect = e.Bounds;
							// The frame is one pixel smaller because DrawRectangle covers Width+1
							// by Height+1 pixels. A 20x14 bound gives a 19x13 rectangle.
							rect.Width--;
							rect.Height--;
							e.Graphics.DrawRectangle(SystemPens.WindowFrame, rect);
							// The image is stretched to the full bound, so its aspect ratio is not
							// kept.
							e.Graphics.DrawImage(image, e.Bounds);
						}
					}
				}
			}
			#endregion
		}
		#endregion

		#region static

		#region EditorTypeName - property

		/// <summary>
		/// This is resolved with Type.GetType, so a type in another assembly needs an
		/// assembly-qualified name.
		/// </summary>
		private static string editorTypeName;
		/// <summary>
		/// Gets or sets the fully qualified name of the type of the <see cref="UITypeEditor"/> used for creating instances of
		/// <see cref="ImageItemEditor"/>.
		/// </summary>
		public static string EditorTypeName
		{
			get { return editorTypeName; }
			set { editorTypeName = value; }
		}
		#endregion

		#region CreateEditor - method

		/// <summary>
		/// Creates the <see cref="UITypeEditor"/> used for editing.
		/// </summary>
		/// <returns>The new instance.</returns>
		private static UITypeEditor CreateEditor()
		{
			// A new editor is built on every call, so a change to EditorTypeName applies at once.
			Type type = null;
			if (EditorTypeName != null)
			{
				type = Type.GetType(EditorTypeName);
			}

			if (type == null)
			{
				type = typeof(DefaultEditor);
			}

			// The configured type must derive from UITypeEditor and have a public parameterless
			// constructor.
			return Activator.CreateInstance(type) as UITypeEditor;
		}
		#endregion

		#endregion

		#region overrides - methods

		/// <summary>
		/// Gets the editor style used by the <see cref="EditValue()"/> method.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.
		/// </param>
		/// <returns>A <see cref="UITypeEditorEditStyle"/> value that indicates the style of editor used by <see cref="EditValue()"/>.</returns>
		[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return CreateEditor().GetEditStyle(context);
		}

		/// <summary>
		/// Edits the specified object's value using the editor style indicated by <see cref="GetEditStyle()"/>.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <param name="provider">An <see cref="IServiceProvider"/> that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
		[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			return CreateEditor().EditValue(context, provider, value);
		}

		/// <summary>
		/// Paints a representation of the value of an <see cref="ImageItem"/> object using the specified
		/// <see cref="PaintValueEventArgs"/>.
		/// </summary>
		/// <param name="e">A <see cref="PaintValueEventArgs"/> that indicates what to paint and where to paint it.</param>
		[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
		public override void PaintValue(PaintValueEventArgs e)
		{
			CreateEditor().PaintValue(e);
		}

		/// <summary>
		/// Determines if this editor supports the painting of a representation of an object's value.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.
		/// </param>
		/// <returns><see langword="true"/> if <see cref="PaintValue(PaintValueEventArgs)"/> is implemented.</returns>
		[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return CreateEditor().GetPaintValueSupported(context);
		}
		#endregion
	}
}
