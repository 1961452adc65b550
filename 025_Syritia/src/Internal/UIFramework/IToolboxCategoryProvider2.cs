using System;
using System.Collections.Generic;

namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// represents a class which provides information to create the toolbox control and it's categories.
	/// </summary>
	public interface IToolboxCategoryProvider2
	{
		/// <summary>
		/// Occurs when the category collection changed.
		/// </summary>
		event EventHandler CategoriesChanged;
		
		/// <summary>
		/// Get the control which is located beside the toolbox category selector.
		/// </summary>
		object HeaderControl { get; } 
		
		/// <summary>
		/// Gets the control which is located beneath the toolbox category selector.
		/// </summary>
		object FooterControl { get; }

		/// <summary>
		/// Gets a readonly collection of categroy items.
		/// </summary>
		IList<CategoryItem2> Categories { get; }

		/// <summary>
		/// Gets the index of the category which will be initially selected.
		/// </summary>
		int InitialCategoryIndex { get; }
		
		/// <summary>
		/// Returns the category content control which belongs to index.
		/// </summary>
		/// <param name="index">Index of category.</param>
		/// <returns>Creates the category content control.</returns>
		object GetCategoryControl(int index);
	}
}
