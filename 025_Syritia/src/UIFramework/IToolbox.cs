/*
 * Tracks the toolbox's current provider and selected category index, raising events when the
 * provider changes and when a category opens or closes.
 */
using System;
using System.ComponentModel.Design;

namespace Syritia.UIFramework
{
	public interface IToolbox
	{
		object CurrentToolboxProvider { get;}
		event EventHandler<ToolboxProviderChangedEventArgs> CurrentToolboxProviderChanged;

		int CurrentCategoryIndex { get; set; }

		event EventHandler<CategoryEventArgs> CategoryOpened;
		event EventHandler<CategoryEventArgs> CategoryClosed;
	}
}
