using System;
using System.Globalization;
using System.Reflection;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Properties;
using Syritia.ObjectStore;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// Defines a command to set a supplier to a consumer.
	/// </summary>
	public class SetSupplierCommand : InnerCommand
	{
		private AutomationObject consumer;
		private AutomationObject supplier;
		private string propertyName;

		public override string CommandName
		{
			// The display name includes the property being set.
			get { return string.Format(CultureInfo.CurrentCulture, Resources.SetSupplierCommandName, propertyName); }
		}
		public override string CommandDescription
		{
			get { return Resources.SetSupplierCommandDescription; }
		}

		/// <summary>
		/// Initializes a new instance of the SetSupplierCommand class.
		/// </summary>
		/// <param name="objectStore">The object store.</param>
		public SetSupplierCommand(Model.ObjectStore objectStore) : base(objectStore)
		{
		}

		/// <summary>
		/// Gets or sets the consumer.
		/// </summary>
		public AutomationObject Consumer
		{
			get { return consumer; }
			set { consumer = value; }
		}

		/// <summary>
		/// Gets or sets the supplier.
		/// </summary>
		public AutomationObject Supplier
		{
			get { return supplier; }
			set { supplier = value; }
		}

		/// <summary>
		/// Gets or sets the property name.
		/// </summary>
		public string PropertyName
		{
			get { return propertyName; }
			set { propertyName = value; }
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		protected override void DoExecute()
		{
			if (consumer == null)
				throw new InvalidOperationException("The command has an invalid argument.");

			// The property is found by reflection on the consumer's runtime type; a null supplier
			// clears the reference.
			PropertyInfo info = consumer.GetType().GetProperty(propertyName);
			if (info == null)
				throw new InvalidOperationException("The command has an invalid argument.");

			info.SetValue(consumer, supplier, null);
		}
	}
}
