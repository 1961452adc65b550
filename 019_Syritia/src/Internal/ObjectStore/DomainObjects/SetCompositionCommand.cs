/*
 * Command that places or clears the child held under a named composition property of a parent
 * object. The caller sets Parent, PropertyName and Child first. DoExecute looks the property up on
 * the parent's interface type and enforces the composition's lower bound. It then removes the
 * current child or assigns the new one through the parent's indexer, and raises a property change.
 */
using System;
using System.Reflection;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Properties;
using System.Globalization;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
    public class SetCompositionCommand : InnerCommand
    {
        #region Fields

        private AutomationComposite parent;
        private AutomationObject child;
        private string propertyName;

        #endregion // Fields

        #region Properties

        public override string CommandName
        {
            get
            {
                // The display name inserts the property name into a resource template, formatted
                // with the current culture.
                return string.Format(CultureInfo.CurrentCulture, Resources.SetCompositionCommandName, propertyName);
            }
        }

        public override string CommandDescription
        {
            get
            {
                return Resources.SetCompositionCommandDescription;
            }
        }

        #endregion // Properties

        #region Constructor

        public SetCompositionCommand(Model.ObjectStore objectStore) : base(objectStore) { }

        #endregion // Constructor

        #region Public Properties

        public AutomationComposite Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public AutomationObject Child
        {
            get { return child; }
            set { child = value; }
        }

        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }

        #endregion // Public Properties

        #region Methods

        protected override void DoExecute()
        {
            // The property must be declared on the parent's InterfaceType; otherwise the command
            // refuses to run.
            PropertyInfo property = DomainObjectsHelper.GetProperty(parent.InterfaceType, propertyName);
            if (property == null)
            {
                throw new InvalidOperationException("The command has an invalid argument.");
            }
            CompositionAttribute[] attr = property.GetCustomAttributes(typeof(CompositionAttribute), false) as CompositionAttribute[];
            // Only the first CompositionAttribute counts. A Lower above zero forbids clearing, so
            // with Lower 1 a null child throws, which keeps the minimum that InitializeComposition
            // creates.
            if ((attr != null && attr.Length > 0) && (attr[0].Lower > 0 && child == null))
            {
                throw new InvalidOperationException("The command has an invalid argument.");
            }
            // A null child removes the existing child if there is one. If there is none, only the
            // notification below follows.
            if (child == null)
            {
                AutomationObject target = parent[propertyName];
                if (target != null)
                {
                    parent.Remove(target);
                }
            }
            else
            {
                parent[propertyName] = child;
            }
            // Raised in both branches, even when there was nothing to remove.
            parent.OnPropertyChanged(propertyName);
        }

        #endregion // Methods
    }
}
