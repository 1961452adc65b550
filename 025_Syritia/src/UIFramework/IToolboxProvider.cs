/*
 * Exposes the toolbox control: the obsolete interface types it as a Windows Forms Control,
 * IToolboxProvider2 as object.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The true flag makes every reference a compile error.
    /// </summary>
    [Obsolete("Use IToolboxProvider2 instead", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
	public interface IToolboxProvider
	{
		Control ToolboxControl { get; }
	}

	public interface IToolboxProvider2
	{
		object ToolboxControl { get; }
	}
}
