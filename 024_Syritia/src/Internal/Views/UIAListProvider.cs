/*
 * Exposes an output window page to UI Automation as a list root whose children are the page's
 * items, which in turn report this provider as their parent. Basic properties come from the page's
 * name and the window handle captured at construction. Every read of the item collection,
 * selection or coordinates runs through Invoke, so UI Automation calls arriving on other threads
 * are handled on the control's thread and block until the lambda has set its result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using System.Windows.Forms;
using System.Windows;
using System.Drawing;
using Syritia.Views;

namespace Syritia.Internal.Views
{
	/// <summary>
	/// UIA provider implementation for list control.
	/// </summary>
	internal class UIAListProvider : IRawElementProviderFragmentRoot
	{
		private OutputWindowPage listControl;

		/// <summary>
		/// Read once in the constructor; accessing Handle creates the window if it does not exist
		/// yet, so the host provider always refers to that window.
		/// </summary>
		private IntPtr windowHandle;

		/// <summary>
		/// Constructor of UIAListProvider.
		/// </summary>
		/// <param name="control">The certain list control.</param>
		public UIAListProvider(OutputWindowPage control)
		{
			this.listControl = control;

			//Store the host's Win32 Window Handle for later use
			this.windowHandle = control.Handle;
		}

		#region IRawElementProviderSimple Members
		object IRawElementProviderSimple.GetPatternProvider(int patternId)
		{
			//Returns because the host provider always needs to be queried for the pattern
			return null;
		}

		object IRawElementProviderSimple.GetPropertyValue(int propertyId)
		{
			//Used to tell UI Automation who the provider of basic information is (name, control type, etc.)
			if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
			{
				// Pairs with MessageItem reporting ListItem, giving a list and list-item tree.
				return ControlType.List.Id;
			}
			else if (propertyId == AutomationElementIdentifiers.AutomationIdProperty.Id)
			{
				// The control's Name is the automation id, so a page with an empty name gives an
				// empty id.
				return this.listControl.Name;
			}
			else if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
			{
				return true;
			}

			return null;
		}

		IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
		{
			get 
			{
				return AutomationInteropProvider.HostProviderFromHandle(windowHandle);
			}
		}

		ProviderOptions IRawElementProviderSimple.ProviderOptions
		{
			get 
			{
				return ProviderOptions.ServerSideProvider;
			}
		}

		#endregion

		#region IRawElementProviderFragment Members

		Rect IRawElementProviderFragment.BoundingRectangle
		{
			get 
			{
				// Empty bounds are reported here; only the items compute screen rectangles.
				return Rect.Empty;
			}
		}

		IRawElementProviderFragmentRoot IRawElementProviderFragment.FragmentRoot
		{
			get 
			{
				return this;
			}
		}

		IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
		{
			return null;
		}

		int[] IRawElementProviderFragment.GetRuntimeId()
		{
			return null;
		}

		IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
		{
			// Null because this is the root; MessageItem navigates its Parent back to this
			// provider.
			if (direction == NavigateDirection.Parent)
				return null;

			if (direction == NavigateDirection.FirstChild)
			{
				IRawElementProviderFragment child = null;
				this.listControl.Invoke(new MethodInvoker(() =>
				{
					//copy over if there's something in there
					if (this.listControl.Items.Count > 0)
					{
						// An item that does not implement the fragment interface yields null
						// through the as cast, ending navigation.
						child = this.listControl.Items[0] as IRawElementProviderFragment;
					}
				}));
				return child;
			}

			if (direction == NavigateDirection.LastChild)
			{
				IRawElementProviderFragment child = null;
				this.listControl.Invoke(new MethodInvoker(() =>
				{
					if (this.listControl.Items.Count > 0)
					{
						child = this.listControl.Items[this.listControl.Items.Count - 1] as IRawElementProviderFragment;
					}
				}));
				return child;
			}

			return null;
		}

		void IRawElementProviderFragment.SetFocus()
		{
		}

		#endregion
		#region IRawElementProviderFragmentRoot Members

		IRawElementProviderFragment IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y)
		{

			IRawElementProviderFragment child = null;
			// Coordinates are truncated to int before conversion, so 120.7 becomes 120;
			// PointToClient then turns the screen point into client space for GetItemAt.
			System.Drawing.Point clientPoint = new System.Drawing.Point((int)x, (int)y);
			this.listControl.Invoke(new MethodInvoker(() => { 
                clientPoint = this.listControl.PointToClient(clientPoint); 
                child = this.listControl.GetItemAt(clientPoint.X, clientPoint.Y) as IRawElementProviderFragment; 
            }));
			return child;
		}

		IRawElementProviderFragment IRawElementProviderFragmentRoot.GetFocus()
		{
			IRawElementProviderFragment child = null;
			this.listControl.Invoke(new MethodInvoker(() => {
                if (this.listControl.SelectedItems.Count > 0) 
                {
                    // Focus is the first selected item, and MessageItem.SetFocus selects its item,
                    // so the two stay in step; with no selection null is returned.
                    child = this.listControl.SelectedItems[0] as IRawElementProviderFragment; 
                } 
            }));
			return child;
		}

		#endregion
	}//end class UIAListProvider
}
