/*
 * Shows an IFdtUserMessage as a modal Windows Forms message box and writes the pressed button back
 * into the message. Its text lines become the box text, and its button set, default and type
 * become MessageBoxButtons, a default button position and an icon. The enums are converted by
 * name: the button set through string edits and Enum.Parse, and the DialogResult back into a
 * ResultMessage the same way. The method returns boxed false without showing anything when there
 * is no text, and boxed true after the box closes.
 */
using System;
using System.Windows.Forms;
using System.Text;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Mediator
{
    /// <summary>
    /// Allows the creation of a user dialog in Windows Forms.
    /// </summary>
    public abstract class UserDialogCreator
    {
        #region Public Methods
        /// <summary>
        /// Opens the user dialog.
        /// </summary>
        /// <param name="mainWinHandle">The main win handle.</param>
        /// <param name="fdtUserMessage">The FDT user message.</param>
        /// <returns>True, if the dialog was opened, otherwise false.</returns>
        public static object OpenUserDialog(IWin32Window mainWinHandle, IFdtUserMessage fdtUserMessage)
        {
            DialogResult dialogResult;
            MessageBoxButtons buttons = new MessageBoxButtons();
            String headerSubString;
            String messageButtonString;
            String title = null;
            String resultButtonString;
            MessageBoxDefaultButton messageDefaultButton;
            MessageBoxIcon icon;
            StringBuilder dialogMessageString = null;

            if (mainWinHandle == null)
            {
                throw new ArgumentNullException("mainWinHandle");
            }
            if (fdtUserMessage == null)
            {
                throw new ArgumentNullException("fdtUserMessage");
            }

            // Title
            title = fdtUserMessage.Title;


            if(fdtUserMessage.TextLines != null && fdtUserMessage.TextLines.Count > 0)
            {
                dialogMessageString = new StringBuilder(fdtUserMessage.TextLines.Count);
                // Each line ends with CR LF, so even one line with empty text gives a length of 2
                // and the box is shown.
                foreach (ITextLine textLine in fdtUserMessage.TextLines)
                {
                    // Message
                    dialogMessageString.Append(textLine.FdtString + "\r\n");
                }
            }

            if(dialogMessageString == null || dialogMessageString.Length < 1)
            {
                // Returns before ResultMessage and ResultStatus are set, so they keep their
                // earlier values.
                return false;
            }


            // Buttons
            messageButtonString = fdtUserMessage.MessageButtons.ToString().Substring(7);
            messageButtonString = messageButtonString.Replace("Ok", "OK");
            buttons = (MessageBoxButtons)Enum.Parse(typeof(MessageBoxButtons), messageButtonString);

            // Default Button
            messageDefaultButton = MessageBoxDefaultButton.Button1;
            // Values not handled here, and button sets a case does not test, leave Button1.
            switch (fdtUserMessage.MessageDefault)
            {
                case MessageDefault.None:
                    messageDefaultButton = MessageBoxDefaultButton.Button1;
                    break;
                case MessageDefault.DefaultNo:
                    // Default buttons are positional: "No" is the second button of YesNo and
                    // YesNoCancel. Combinations not listed keep Button1.
                    if (buttons == MessageBoxButtons.OKCancel || buttons == MessageBoxButtons.RetryCancel)
                    {
                        messageDefaultButton = MessageBoxDefaultButton.Button2;
                    }
                    else if (buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel)
                    {
                        messageDefaultButton = MessageBoxDefaultButton.Button2;
                    }
                    break;
                case MessageDefault.DefaultCancel:
                    // "Cancel" is the second button of OKCancel and RetryCancel, the third of YesNoCancel.
                    if (buttons == MessageBoxButtons.OKCancel || buttons == MessageBoxButtons.RetryCancel)
                    {
                        messageDefaultButton = MessageBoxDefaultButton.Button2;
                    }
                    else
                    {
                        // Every set other than OKCancel and RetryCancel gets Button3 here.
                        messageDefaultButton = MessageBoxDefaultButton.Button3;
                    }
                    break;
                case MessageDefault.DefaultOptional2:
                    messageDefaultButton = MessageBoxDefaultButton.Button2;
                    break;
                case MessageDefault.DefaultOptional1:
                    messageDefaultButton = MessageBoxDefaultButton.Button1;
                    break;
                case MessageDefault.DefaultRetry:
                    // Retry is the second button of AbortRetryIgnore and the first of RetryCancel;
                    // other sets keep Button1.
                    if (buttons == MessageBoxButtons.AbortRetryIgnore)
                    {
                        messageDefaultButton = MessageBoxDefaultButton.Button2;
                    }
                    else if (buttons == MessageBoxButtons.RetryCancel)
                    {
                        messageDefaultButton = MessageBoxDefaultButton.Button1;
                    }
                    break;
                case MessageDefault.DefaultOk:
                    messageDefaultButton = MessageBoxDefaultButton.Button1;
                    break;
            }

            //IconType
            switch (fdtUserMessage.MessageType)
            {
                case MessageType.Error:
                    icon = MessageBoxIcon.Hand;
                    break;
                case MessageType.Information:
                    icon = MessageBoxIcon.Asterisk;
                    break;
                case MessageType.Question:
                    icon = MessageBoxIcon.Question;
                    break;
                case MessageType.Warning:
                    icon = MessageBoxIcon.Exclamation;
                    break;
                // Any other MessageType shows no icon.
                default:
                    icon = MessageBoxIcon.None;
                    break;
            }

            // Blocks until the user closes the box, which is owned by mainWinHandle.
            dialogResult = MessageBox.Show(mainWinHandle, dialogMessageString.ToString(), title, buttons, icon, messageDefaultButton);

            // The DialogResult name gets the prefix "button" and "OK" becomes "Ok", so OK gives
            // "buttonOk" and Cancel gives "buttonCancel"; ResultMessage must have a member of that
            // exact name or Enum.Parse throws.
            headerSubString = "button" + dialogResult.ToString().Replace("OK", "Ok");
            resultButtonString = headerSubString;

            fdtUserMessage.ResultMessage = (ResultMessage)Enum.Parse(typeof(ResultMessage), resultButtonString);
            // Only reached after the box is shown, so UserActionComplete always comes with a
            // parsed result.
            fdtUserMessage.ResultStatus = ResultStatus.UserActionComplete;

            return true;
        }
        #endregion
    }
}
