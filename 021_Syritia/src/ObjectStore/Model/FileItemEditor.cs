using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Syritia.ObjectStore.Properties;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Represents a user interface editor to select a <see cref="FileItem"/>.
	/// </summary>
	public class FileItemEditor : UITypeEditor
	{
		#region DefaultEditor - class

		/// <summary>
		/// Represents the default editor used for <see cref="FileItem"/>.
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
				// No FileItem can be built without an owning IObject, so the value comes back
				// unchanged and no dialog is shown.
				IObject obj = GetObject(context);
				if (obj != null)
				{
					string fileName;

					FileItem fileItem = value as FileItem;
					if (fileItem != null)
					{
						// The dialog is seeded with the current item's text so it can start from
						// the existing file.
						fileName = (string)base.EditValue(context, provider, fileItem.ToString());
					}
					else
					{
						fileName = (string)base.EditValue(context, provider, null);
					}
					// A null name gives a null result rather than a FileItem built from no file.
					if (fileName == null)
					{
						return null;
					}

					// The item's type comes from CreationTypeName, so the result is null when that
					// is unset or unresolvable.
					return FileItemEditor.CreateInstance(obj, fileName);
				}
				return value;
			}

			/// <summary>
			/// Determines if this editor supports the painting of a representation of an object's value.
			/// </summary>
			/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.
			/// </param>
			/// <returns><see langword="false"/></returns>
			public override bool GetPaintValueSupported(ITypeDescriptorContext context)
			{
				// Plain files get no preview in the grid.
				return false;
			}
			#endregion

			#region private - methods

			/// <summary>
			/// Gets the <see cref="IObject"/> .
			/// </summary>
			/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.
			/// </param>
			/// <returns><see cref="IObject"/> or <see langword="null"/>.</returns>
			private static IObject GetObject(ITypeDescriptorContext context)
			{
				// The instance is either the IObject itself or a wrapper whose "WrappedObject"
				// property, public or not, holds it. Any other instance gives null.
				if (context.Instance != null)
				{
					IObject obj = context.Instance as IObject;
					if (obj != null)
					{
						return obj;
					}
					// Reflection lets any wrapper type supply the owner without implementing a
					// shared interface.
					PropertyInfo info = context.Instance.GetType().GetProperty("WrappedObject",
						BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (info != null)
					{
						return info.GetValue(context.Instance, null) as IObject;
					}
				}

				return null;
			}
			#endregion
		}
		#endregion

		#region static

		#region EditorTypeName, CreationTypeName - properties

		/// <summary>
		/// Both names go through Type.GetType, so a type outside this assembly and mscorlib needs
		/// an assembly-qualified name.
		/// </summary>
		private static string editorTypeName;
		/// <summary>
		/// Gets or sets the fully qualified name of the type of the <see cref="UITypeEditor"/> used for creating instances of
		/// <see cref="FileItemEditor"/>.
		/// </summary>
		public static string EditorTypeName
		{
			get { return editorTypeName; }
			set { editorTypeName = value; }
		}

		private static string creationTypeName;
		/// <summary>
		/// Gets or sets the fully qualified name of the type of <see cref="FileItem"/> to create when the user
		/// seletcs a new <see see cref="FileItem"/> using the editor.
		/// </summary>
		/// <value>The type of <see cref="FileItem"/> to create.</value>
		public static string CreationTypeName
		{
			get { return creationTypeName; }
			set { creationTypeName = value; }
		}
		#endregion

		#region CreateInstance - method

		/// <summary>
		/// Creates an instance of <see cref="FileItem"/>.
		/// </summary>
		/// <param name="obj">The <see cref="IObject"/>.</param>
		/// <param name="fileName">The file.</param>
		/// <returns>The created instance or <see langword="null"/>.</returns>
		public static FileItem CreateInstance(IObject obj, string fileName)
		{
			// The configured type needs a public constructor taking (IObject, string), or
			// Activator throws MissingMethodException. A type that is not a FileItem yields null.
			if (creationTypeName != null)
			{
				Type type = Type.GetType(creationTypeName);
				if (type != null)
				{
					return Activator.CreateInstance(type, new object[] { obj, fileName }) as FileItem;
				}
			}
			return null;
		}
		#endregion

		#endregion

		#region CreateEditor - method

		/// <summary>
		/// Creates the <see cref="UITypeEditor"/> used for editing.
		/// </summary>
		/// <returns>The new instance.</returns>
		private static UITypeEditor CreateEditor()
		{
			// A new editor is built on every call, so a change to EditorTypeName applies at once
			// and no state carries over between style, edit and paint calls.
			Type type = null;
			if (EditorTypeName != null)
			{
				type = Type.GetType(EditorTypeName);
			}

			// An unset or unresolvable name falls back to the built-in file dialog editor.
			if (type == null)
			{
				type = typeof(DefaultEditor);
			}

			// A configured type must derive from UITypeEditor and have a public parameterless
			// constructor.
			return Activator.CreateInstance(type) as UITypeEditor;
		}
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
			// Every override hands off to a fresh editor from CreateEditor.
			return CreateEditor().GetEditStyle(context);
		}

		/// <summary>
		/// Edits the specified object's value using the editor style indicated by <see cref="GetEditStyle(ITypeDescriptorContext)"/>.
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
		/// Paints a representation of the value of a <see cref="FileItem"/> object using the specified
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
