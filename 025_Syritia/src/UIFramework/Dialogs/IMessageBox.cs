/*
 * Declares a message box abstraction whose four Show overloads each add one argument, plus enums
 * for the buttons, icon and result.
 */
namespace Syritia.UIFramework.Dialogs
{
	public interface IMessageBox
	{
		MessageBoxResult Show(string messageBoxText);
		MessageBoxResult Show(string messageBoxText, string caption);
		MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button);
		MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon);
	}

	public enum MessageBoxResult
	{
		None = 0,
		OK = 1,
		Cancel = 2,
		/// <summary>
		/// Values skip 3 to 5, so compare against named members rather than iterate or index over
		/// them.
		/// </summary>
		Yes = 6,
		No = 7
	}
	public enum MessageBoxButton
	{
		OK = 0,
		OKCancel = 1,
		YesNoCancel = 3,
		YesNo = 4
	}
	public enum MessageBoxImage
	{
		None = 0,
		Hand = 16,
		/// <summary>
		/// Stop and Error share Hand's value, so the three cannot be told apart once passed.
		/// </summary>
		Stop = Hand,
		Error = Hand,
		Question = 32,
		Exclamation = 48,
		Warning = Exclamation,
		Asterisk = 64,
		Information = Asterisk
	}
}
