/*
 * Describes a framework window that is also a service container; the obsolete interface types its
 * control as a Windows Forms Control, while IFrameworkWindow2 types it as object.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The true flag turns any reference to this interface into a compile error.
    /// </summary>
    [Obsolete("Use IFrameworkWindow2 instead", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IFrameworkWindow : IServiceContainer, IServiceProvider
    {
		Control Control { get; }
		string WindowContext { get; }
    }

    public interface IFrameworkWindow2 : IServiceContainer, IServiceProvider
    {
        object Control {get; }
        string WindowContext { get; }
    }
}
