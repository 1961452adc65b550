/*
 * Supplies toolbox content as a category list with header and footer controls. GetCategoryControl
 * maps a category index to its control, and CategoriesChanged signals that the list changed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace Syritia.UIFramework
{
	public interface IToolboxCategoryProvider
	{
		Control HeaderControl { get; }
		Control FooterControl { get; }

		IList<CategoryItem> Categories { get; }

		Control GetCategoryControl(int index);

		int InitialCategoryIndex { get; }

		event EventHandler CategoriesChanged;
	}
}
