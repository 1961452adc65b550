/*
 * A text box that captures a key combination as a WinForms Shortcut instead of accepting typed
 * text. Both the Shortcut setter and key-down handling show the combination through a
 * KeysConverter and raise ShortcutChanged, which the options page uses to enable its buttons.
 * Every key event is marked handled, so typed characters never reach the text. A read-only control
 * ignores key presses but keeps accepting values through the setter.
 */
using System;
using System.Windows.Forms;

namespace Syritia.StandardUI
{
    class ShortcutControl : TextBox
    {
        private KeysConverter kc;
        private Shortcut shortcut;

        public Shortcut Shortcut 
        {
            get
            {
                return this.shortcut;
            }
            set
            {
                // ShortcutChanged is raised on every set, even with an unchanged value, so
                // listeners refresh each time the page assigns it.
                this.shortcut = value;
                if (this.shortcut != Shortcut.None)
                {
                    // Shortcut values are Keys combinations, so the cast lets KeysConverter render
                    // text such as 'Ctrl+S'.
                    this.Text = this.kc.ConvertToString((Keys)this.shortcut);
                }
                else
                {
                    this.Text = string.Empty;
                }
                if (ShortcutChanged != null)
                {
                    ShortcutChanged(this, EventArgs.Empty);
                }
            }
        }

        public ShortcutControl()
            :base()
        {
            this.kc = new KeysConverter();
            this.shortcut = Shortcut.None;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // A read-only control ignores the key here but still swallows it below.
            if(!this.ReadOnly)
            {
                // assign no shortcut
                if (e.KeyCode == Keys.Escape)
                {
                    // Escape clears both the text and the shortcut.
                    this.Text = string.Empty;
                    this.shortcut = Shortcut.None;
                    if (ShortcutChanged != null)
                    {
                        ShortcutChanged(this, EventArgs.Empty);
                    }
                }

                // check if shortcut available
                if (Enum.IsDefined(typeof(Shortcut), (Shortcut)e.KeyData))
                {
                    // Only key data matching a defined Shortcut member is accepted; a lone
                    // modifier or an unlisted combination leaves the previous value.
                    this.Text = kc.ConvertToString(e.KeyData);
                    this.shortcut = (Shortcut)e.KeyData;
                    if (ShortcutChanged != null)
                    {
                        ShortcutChanged(this, EventArgs.Empty);
                    }
                }
            }

            // No more processing: assigning mnemonics of menu item.
            e.Handled = true;
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Swallowing KeyPress stops the pressed character from being inserted into the text.
            e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            e.Handled = true;
            base.OnKeyUp(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Treating Escape as an input key routes it to OnKeyDown, where it clears the
            // shortcut, instead of letting the form process it first.
            if (keyData == Keys.Escape)
            {
                return true;
            }

            return base.IsInputKey(keyData);
        }

        #region Events

        public event EventHandler ShortcutChanged;

        #endregion
    }

}
