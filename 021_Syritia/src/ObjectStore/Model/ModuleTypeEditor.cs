/*
 * Property-grid editor that hands its work to another UITypeEditor, named by a static string
 * shared across the process. Each GetEditStyle or EditValue call resolves that name and creates a
 * fresh instance. With no name set, the editor offers no UI and returns the value unchanged.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.Security.Permissions;

namespace Syritia.ObjectStore.Model
{
	public class ModuleTypeEditor : UITypeEditor
	{
		#region Properties

		/// <summary>
		/// Set before the grid asks for an editor; Type.GetType needs an assembly-qualified name
		/// unless the type lives in the calling assembly or mscorlib.
		/// </summary>
		private static string editorTypeName;
		public static string EditorTypeName
		{
			get { return ModuleTypeEditor.editorTypeName; }
			set { ModuleTypeEditor.editorTypeName = value; }
		}

		#endregion Properties

		private static UITypeEditor CreateEditor()
		{
			// A null name yields null, which both callers treat as "no delegate editor".
			if (ModuleTypeEditor.EditorTypeName != null)
			{
				Type type = Type.GetType(ModuleTypeEditor.EditorTypeName);
				return Activator.CreateInstance(type) as UITypeEditor;
			}
			return null;
		}

		[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			UITypeEditor editor = CreateEditor();
			if (editor != null)
				return editor.GetEditStyle(context);
			return UITypeEditorEditStyle.None;
		}

		[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Delegation happens only when the value is an IModuleType; any other value, including
			// null, comes back unchanged.
			IModuleType moduleType = value as IModuleType;
			UITypeEditor editor = CreateEditor();
			if ((moduleType != null)  && (editor != null))
				return editor.EditValue(context, provider, value);
			return value;
		}
	}
}
