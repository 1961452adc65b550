namespace Syritia.ObjectStore.DomainObjects {
	using System.ComponentModel;
	using System.Globalization;
	using System.Reflection;

	/// <summary>
	/// Links one supplier and one consumer domain object for a property tagged with
	/// AssociationAttribute. AssociationInfo is that property and Association is its attribute.
	/// Changes are reported through PropertyChanged. Remove ends the association between the two
	/// elements.
	/// </summary>
	public interface IAssociationRoleObject : INotifyPropertyChanged {
		/// <summary>
		/// Gets the domain object which represents the supplier of this semantic
		/// </summary>
		IDomainObject Supplier { get; }

		/// <summary>
		/// Gets the domain object which represents the consumer of this semantic
		/// </summary>
		IDomainObject Consumer { get; }

		/// <summary>
		/// Gets the metadata of the related association.
		/// </summary>
		PropertyInfo AssociationInfo { get; }

		/// <summary>
		/// Gets a reference to the corresponding association attribute.
		/// </summary>
		AssociationAttribute Association { get; }

		/// <summary>
		/// Gets the name of the object.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets the display name of the object.
		/// </summary>
		string DisplayName { get; }

		/// <summary>
		/// Gets the image of the object.
		/// </summary>
		object Image { get; }

		/// <summary>
		/// Gets the display name of the element in the specified language.
		/// </summary>
		/// <param name="culture">The specified language.</param>
		/// <returns>The display name of the element in the specified language.</returns>
		string GetDisplayName(CultureInfo culture);

		/// <summary>
		/// Removes the association between the driving and the driven element.
		/// </summary>
		void Remove();
	}
}
