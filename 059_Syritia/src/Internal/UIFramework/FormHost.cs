namespace Syritia.Internal.UIFramework
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using Forms = System.Windows.Forms;
    using System.Reflection;
    /// <summary>
    /// This class is a interop control to support hosting a winform inside WPF form.
    /// </summary>    
    [ContentProperty("Child")]
    [Obfuscation(Exclude = true)]
    internal class FormHost : HwndHost
    {
        /// <summary>
        /// Provides some constant.
        /// </summary>
        internal static readonly int GWL_STYLE = -16;

        /// <summary>
        /// The form hosted by this adapter.
        /// </summary>
        private Forms.Form child = null;

        /// <summary>
        /// Gets or sets the form hosted by this adapter.
        /// </summary>
        /// <value>The child.</value>     
        public Forms.Form Child
        {
            // The form must be assigned before the host builds its window, since BuildWindowCore
            // reads it.
            get
            {
                return this.child;
            }
            set
            {
                // Cannot set the Child property after the layout is done!
                HwndSource hsource = PresentationSource.FromVisual(this) as HwndSource;
                // Once this element has a live window source, the child can no longer be replaced.
                if (null != hsource && hsource.Handle != IntPtr.Zero)
                {
                    throw new InvalidOperationException("Cannot set the Child property after the layout is done.");
                }

                this.child = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the adaptered form window show the caption.
        /// </summary>
        /// <value>The show caption.</value>
        /// true if the caption should be shown; false otherwise.
        public bool ShowCaption
        {
            get
            {
                // Reading requires a child with a created handle; setting with no child is
                // silently ignored.
                CheckChildValidity();
                return (GetWindowStyle(this.Child.Handle) & WindowStyles.WS_CAPTION) == WindowStyles.WS_CAPTION;
            }

            set
            {
                if (null != this.child)
                {
                    if (value)
                    {
                        SetWindowStyle(this.Child.Handle, GetWindowStyle(this.Child.Handle) | WindowStyles.WS_CAPTION);
                    }
                    else
                    {
                        SetWindowStyle(this.Child.Handle, GetWindowStyle(this.Child.Handle) & ~WindowStyles.WS_CAPTION);
                    }
                }
            }
        }

        #region Overridden method of HwndHost

        /// <summary>
        /// When overridden in a derived class, creates the window to be hosted. 
        /// </summary>
        /// <param name="hwndParent">The window handle of the parent window.</param>
        /// <returns>
        /// The handle to the child Win32 window to create.
        /// </returns>
        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            // BuildWindowCore throws if no child form was assigned.
            CheckChildValidity();

            // Get the child form's handle.
            HandleRef href = new HandleRef(this.Child, this.child.Handle);
            // WS_CHILD is added before reparenting so the form behaves as a child window of the
            // WPF host.
            SetWindowStyle(href.Handle, WindowStyles.WS_CHILD | GetWindowStyle(href.Handle));

            // Set the child form's owner to be the parent handle.
            NativeMethods.SetParent(href.Handle, hwndParent.Handle);

            return href;
        }

        /// <summary>
        /// When overridden in a derived class, destroys the hosted window.
        /// </summary>
        /// <param name="hwnd">The <see cref="T:System.Runtime.InteropServices.HandleRef"/> to the window to destroy.</param>
        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            // The hosted form is owned by this host and is disposed with its window.
            child.Dispose();
        }

        /// <summary>
        /// Checks the validity of the child.
        /// </summary>
        private void CheckChildValidity()
        {
            // Reading Handle on a form forces creation of its window if it does not yet exist.
            if (null == this.child || this.child.Handle == IntPtr.Zero)
            {
                throw new InvalidOperationException("child form cannot be null");
            }
        }

        #endregion

        #region Native method

        /// <summary>
        /// Get the WindowStyle of specified window.
        /// </summary>
        /// <param name="hWnd">The window handle.</param>
        /// <returns>The WindowStyle of specified window</returns>
        internal static WindowStyles GetWindowStyle(IntPtr hWnd)
        {
            return NativeMethods.GetWindowLong(hWnd, FormHost.GWL_STYLE);
        }

        /// <summary>
        /// Sets the WindowStyle of specified window.
        /// </summary>
        /// <param name="hWnd">The window handle.</param>
        /// <param name="windowStyle">The window style.</param>
        internal static void SetWindowStyle(IntPtr hWnd, WindowStyles windowStyle)
        {
            NativeMethods.SetWindowLong(hWnd, FormHost.GWL_STYLE, (uint)windowStyle);
        }

        #endregion
    }
}
