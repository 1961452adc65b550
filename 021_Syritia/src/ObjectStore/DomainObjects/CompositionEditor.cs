/*
 * Works like AssociationEditor for IDomainObjectList values, building and delegating to an inner
 * editor on every call. It keeps its own static EditorTypeName, so setting an override on one
 * editor leaves the other unchanged. An unset or unresolvable name falls back to the framework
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
   public class CompositionEditor : UITypeEditor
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
         // The as cast sends null and non-list values back unchanged, without opening an editor.
         IDomainObjectList list = value as IDomainObjectList;
         if (list != null)
            return CreateEditor().EditValue (context, provider, list);
         return value;
      }
      #endregion Public methods
      #region Non-public methods
      private static UITypeEditor CreateEditor() 
      { 
         Type editorType = null; 
         // Type.GetType yields null for a name it cannot resolve, which triggers the
         // CollectionEditor fallback below.
         if (EditorTypeName != null)
            editorType = Type.GetType (EditorTypeName);
         if (editorType == null)
            editorType = typeof (System.ComponentModel.Design.CollectionEditor);
         // The type must have a public constructor taking a single Type argument.
         return Activator.CreateInstance (editorType, new object[] { typeof(IDomainObjectList) }) as UITypeEditor; 
      }
      #endregion Non-public methods
      #endregion Methods
      #region Fields
      private static string editorTypeName;
      #endregion Fields
   }
}
