namespace Syritia.Components
{
    /// <summary>
    /// Shows a message to the user and tells which button he chose; the UI framework serves it.
    /// </summary>
    public interface IMessageBox
    {
        /// <summary>Shows a message with an OK button.</summary>
        SyritiaMessageBoxResult Show(string message);

        /// <summary>Shows a message with a caption and an OK button.</summary>
        SyritiaMessageBoxResult Show(string message, string caption);

        /// <summary>Shows a message with a caption and buttons.</summary>
        SyritiaMessageBoxResult Show(string message, string caption, SyritiaMessageBoxButton button);

        /// <summary>Shows a message with a caption, buttons and an icon.</summary>
        SyritiaMessageBoxResult Show(string message, string caption, SyritiaMessageBoxButton button, SyritiaMessageBoxIcon icon);

        /// <summary>Shows a message with a caption, buttons, an icon and the result that Enter chooses.</summary>
        SyritiaMessageBoxResult Show(string message, string caption, SyritiaMessageBoxButton button, SyritiaMessageBoxIcon icon, SyritiaMessageBoxResult defaultResult);
    }

    /// <summary>The buttons of a message box.</summary>
    public enum SyritiaMessageBoxButton
    {
        /// <summary>An OK button.</summary>
        OK = 0,

        /// <summary>An OK button.</summary>
        Ok = OK,

        /// <summary>OK and Cancel.</summary>
        OKCancel = 1,

        /// <summary>OK and Cancel.</summary>
        OkCancel = OKCancel,

        /// <summary>Yes, No and Cancel.</summary>
        YesNoCancel = 3,

        /// <summary>Yes and No.</summary>
        YesNo = 4,
    }

    /// <summary>The icon of a message box.</summary>
    public enum SyritiaMessageBoxIcon
    {
        /// <summary>No icon.</summary>
        None = 0,

        /// <summary>A stop sign.</summary>
        Hand,

        /// <summary>A stop sign.</summary>
        Stop,

        /// <summary>An error sign.</summary>
        Error,

        /// <summary>A question mark.</summary>
        Question,

        /// <summary>An exclamation mark.</summary>
        Exclamation,

        /// <summary>A warning sign.</summary>
        Warning,

        /// <summary>An information sign.</summary>
        Asterisk,

        /// <summary>An information sign.</summary>
        Information,

        /// <summary>An important information.</summary>
        CriticalInformation,

        /// <summary>An important highlighted message.</summary>
        CriticalLuminous,

        /// <summary>An important warning.</summary>
        CriticalWarning,

        /// <summary>A highlighted message.</summary>
        Luminous,
    }

    /// <summary>The button that the user chose in a message box.</summary>
    public enum SyritiaMessageBoxResult
    {
        /// <summary>No button.</summary>
        None = 0,

        /// <summary>OK.</summary>
        OK = 1,

        /// <summary>Cancel.</summary>
        Cancel = 2,

        /// <summary>Yes.</summary>
        Yes = 6,

        /// <summary>No.</summary>
        No = 7,
    }
}
