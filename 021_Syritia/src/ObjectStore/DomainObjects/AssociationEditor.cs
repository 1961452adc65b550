/*
 * Edits IDomainObjectList property values by building a new inner UITypeEditor on every call and
 * delegating to it. The inner editor's type comes from a static type name shared by the whole
 * process. When that name is unset or cannot be resolved, it falls back to the framework
 * CollectionEditor.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace Syritia.ObjectStore.DomainObjects
{
   /// <summary>
   /// Implements an editor for the IDomainObjectList interface.
   /// By default, this class propagates the request to the CollectionEditor of the forms framework.
   /// Specify a CollectionEditor type in EditorTypeName to override this behaviour.
   /// </summary>
   public class AssociationEditor : UITypeEditor
   {
      #region Properties
      public static string EditorTypeName
      {
         get { return editorTypeName; }
         set { editorTypeName = value; }
      }
      #endregion Properties
      #region Methods
      #region Public methods
      [PermissionSet (SecurityAction.LinkDemand, Name="FullTrust")]
      public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
      {
         return CreateEditor().GetEditStyle (context);
      }

      [PermissionSet (SecurityAction.LinkDemand, Name="FullTrust")]
      public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
      {
         // Values that are not lists, including null, are returned unchanged and no editor opens.
         if (value is IDomainObjectList)
            return CreateEditor().EditValue (context, provider, value);
         return value;
      }
      #endregion Public methods
      #region Non-public methods
      private static UITypeEditor CreateEditor() 
      { 
         Type editorType = null; 
         // Type.GetType returns null for a name it cannot resolve, so a wrong name quietly falls
         // back to CollectionEditor.
         if (EditorTypeName != null)
            editorType = Type.GetType (EditorTypeName);
         if (editorType == null)
            editorType = typeof (System.ComponentModel.Design.CollectionEditor);
         // The chosen type needs a public constructor taking a single Type argument.
         return Activator.CreateInstance (editorType, new object[] { typeof(IDomainObjectList) }) as UITypeEditor; 
      }
      #endregion Non-public methods
      #endregion Methods
      #region Fields
      private static string editorTypeName;
      #endregion Fields
   }
}
