using System;
using System.Text;
using Syritia.UIFramework;
using System.Globalization;
using Syritia.Properties;
using Syritia.Components;
using Syritia.Views;
using System.Windows.Forms;
using System.Windows.Automation.Provider;
using System.Drawing;
using System.Windows.Automation;
using System.Windows;

namespace Syritia.Internal.Views
{
	/// <summary>
	/// A ListViewItem for Message Views.
	/// </summary>
	public class MessageItem : ListViewItem, IRawElementProviderFragment
	{
		private Uri jumpUri;
		private Uri helpUri;
		private MessageSeverity severity;
		private object[] parameters;
		/// <summary>
		/// Shared by all items. Each constructor takes the next value, so every item gets its own
		/// id for its runtime id.
		/// </summary>
		private static int idCount;
		private int id;
		private string resourceId = String.Empty;

		#region Internal
		/// <summary>
		/// Gets the resource id of this message.
		/// </summary>
		internal string ResourceId
		{
			get { return resourceId; }
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of <see cref="MessageItem"/> using the given timestamp.
		/// </summary>
		/// <param name="messageText">The message.</param>
		/// <param name="resourceId">The resource id of this message.</param>
		/// <param name="severity">The severity of the message.</param>
		/// <param name="jumpUri">The jump URI.</param>
		/// <param name="helpUri">The help URI.</param>
		/// <param name="timestamp">The timestamp.</param>
		/// <param name="tag">The tag object.</param>
		public MessageItem(string messageText, string resourceId, string timestamp, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, object[] parameters)
		{
			this.helpUri = helpUri;
			this.resourceId = resourceId;
			this.Tag = tag;
			this.jumpUri = jumpUri;
			this.severity = severity;

			// The image index is the enum's numeric value, so the image list order must follow
			// MessageSeverity.
			this.ImageIndex = (int)severity;
            this.parameters = parameters;

			//Add the message subitem
			this.SubItems.Add(new ListViewSubItem(this, GetMessagePrefix() + messageText));

			//Assign timstemp to Text property for Line number
			this.Text = timestamp;

			//Add the severity sub item which is 'hidden'
			this.SubItems.Add(new ListViewSubItem(this, this.MappedSeverity.ToString()));

			// Layout here: Text is the timestamp column, followed by the prefixed message, then
			// the mapped severity.
			this.id = idCount++;
		}//end CTor

		/// <summary>
		/// Initializes a new instance of <see cref="MessageItem"/>.
		/// </summary>
		/// <param name="messageText">The message.</param>
		/// <param name="resourceId">The resource id of this message.</param>
		/// <param name="severity">The severity of the message.</param>
		/// <param name="jumpUri">The jump URI.</param>
		/// <param name="helpUri">The help URI.</param>
		/// <param name="tag">The tag object.</param>
		public MessageItem(string messageText, string resourceId, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, object[] parameters)
		{
			this.helpUri = helpUri;
			this.resourceId = resourceId;
			this.Tag = tag;
			this.jumpUri = jumpUri;
			this.severity = severity;

			this.ImageIndex = (int)severity;

            this.parameters = parameters;
			
			//Store message text as Text property
			this.Text = GetMessagePrefix();
			// The prefixed message in Text is also what UI Automation reports as Name.
			this.Text += messageText;

			//Add the severity sub item which is 'hidden'
			this.SubItems.Add(new ListViewSubItem(this, (this.MappedSeverity).ToString()));

			this.id = idCount++;
		}

		#region Public Methods

		/// <summary>
		/// Determines whether this instance can jump to its location.
		/// </summary>
		/// <returns>True if this instance can jump to a location, otherwise false.</returns>
		public bool CanJumpToLocation()
		{
			return this.jumpUri != null;
		}
		/// <summary>
		/// Jumps to the location of this message.
		/// </summary>
		public void JumpToLocation()
		{
			// Does nothing without a jump URI. The item must belong to an OutputWindowPage for the
			// cast below.
			if (CanJumpToLocation())
			{
				((OutputWindowPage)ListView).UIFramework.Jump(jumpUri, Tag);
			}
		}

		/// <summary>
		/// Determines whether this instance can provide help.
		/// </summary>
		/// <returns>True if this instance is able to provide help, otherwise false.</returns>
		public bool HasHelp()
		{
			bool result = false;

			if (helpUri != null)
			{
				OutputWindowPage parentList = (OutputWindowPage)this.ListView;

				JumpResolverConfiguration[] jrConfigurations
				= (JumpResolverConfiguration[])parentList.ConfigurationService.ReadConfiguration("Syritia.UIFramework.JumpResolver");

				// Help is available when any valid resolver configured for the help URI's scheme
				// reports it can jump. Uri.Scheme is lower case and == is ordinal, so ProtocolType
				// must be configured in lower case.
				if (jrConfigurations != null && jrConfigurations.Length > 0)
				{
					foreach (JumpResolverConfiguration jrConfiguration in jrConfigurations)
					{
						jrConfiguration.Validate();
						if (jrConfiguration.IsValid)
						{
							if (jrConfiguration.ProtocolType == helpUri.Scheme)
							{
								if ((parentList.ComponentFramework.GetComponent(jrConfiguration.ComponentName) as IJumpResolver).CanJump(helpUri))
								{
									result = true;
								}
							}
						}
					}
				}
			}

			return result;
		}
		/// <summary>
		/// Gets the mapped severity.
		/// </summary>
		/// <returns>Mapped severity of this message item.</returns>
		public MessageSeverity MappedSeverity
		{
			get
			{
				// Collapses to three values: Fatal, Error and Assertion become Error; Warning1 and
				// Warning2 become Warning; everything else becomes Information, the values that
				// the filter and the counters compare with. The hidden column, the
				// UIA help text and the CSV export all use this.
				MessageSeverity mappedSev = MessageSeverity.None;
				switch (this.severity)
				{
					case MessageSeverity.Fatal:
						mappedSev = MessageSeverity.Error;
						break;
					case MessageSeverity.Error:
						mappedSev = MessageSeverity.Error;
						break;
					case MessageSeverity.Assertion:
						mappedSev = MessageSeverity.Error;
						break;
					case MessageSeverity.Warning1:
						mappedSev = MessageSeverity.Warning;
						break;
					case MessageSeverity.Warning2:
						mappedSev = MessageSeverity.Warning;
						break;
					case MessageSeverity.Info:
						mappedSev = MessageSeverity.Information;
						break;
					case MessageSeverity.Debug:
						mappedSev = MessageSeverity.Information;
						break;
					default:
						mappedSev = MessageSeverity.Information;
						break;
				}
				return mappedSev;
			}
		}

		/// <summary>
		/// Shows the help that can be provided by this instance.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.HelpEventArgs"/> instance containing event data.</param>
		public void ShowHelp(HelpEventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException("e");

			if (HasHelp())
			{
				((OutputWindowPage)this.ListView).UIFramework.Jump(helpUri, this.Tag);
				// Marked handled only when help was shown, so other handlers still get the event
				// otherwise.
				e.Handled = true;
			}
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the parameters.
		/// </summary>
		public object[] Parameters
		{
			get { return this.parameters; }
		}
        public string GetMessagePrefix()
        {
            // None and Info messages never get a prefix.
            if (this.severity == MessageSeverity.None ||
                this.severity == MessageSeverity.Info)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();

            if (helpUri != null && helpUri.Scheme.Equals("ademsghelp"))
            {
                string[] list = helpUri.OriginalString.Split(new string[] { helpUri.OriginalString.Substring(0, "SyritiaMsgHelp://".Length),
                    "#" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in list)
                {
                    sb.Append(str);
                }
            }

            // The separator is added only when something was extracted, so a help URI with nothing
            // after the scheme gives an empty prefix.
            if (sb.Length > 0)
            {
                sb.Append(": ");
            }

            return sb.ToString();
        }
		#endregion
		#region UIA
		public Rect BoundingRectangle
		{
			get 
			{
				Rectangle rect = Rectangle.Empty;
				// Index and geometry are read on the UI thread; the result is in screen
				// coordinates.
				this.ListView.Invoke(new MethodInvoker(() => { rect = this.ListView.RectangleToScreen(this.ListView.GetItemRect(this.Index)); }));
				return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
			}
		}

		public IRawElementProviderFragmentRoot FragmentRoot
		{
			get 
			{
				return this.ListView as IRawElementProviderFragmentRoot;
			}
		}

		public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
		{
			return null;
		}

        
		public int[] GetRuntimeId()
		{
			// The id is fixed at construction, so the runtime id stays the same when items shift,
			// unlike Index.
			return new int[] { 3, this.id };
		}

        
		public IRawElementProviderFragment Navigate(NavigateDirection direction)
		{
			if (direction == NavigateDirection.Parent)
				return ((OutputWindowPage)this.ListView).ListProvider;

			if (direction == NavigateDirection.NextSibling)
			{
				IRawElementProviderFragment child = null;
				this.ListView.Invoke(new MethodInvoker(() =>
												{
													//copy over if there's something in there
													if (this.ListView.Items.Count > this.Index + 1)
													{
														// Returns null at either end of the list.
														child = this.ListView.Items[this.Index + 1] as IRawElementProviderFragment;
													}
												}));
				return child;
			}

			if (direction == NavigateDirection.PreviousSibling)
			{
				IRawElementProviderFragment child = null;
				this.ListView.Invoke(new MethodInvoker(() =>
												{
													if (this.Index > 0)
													{
														child = this.ListView.Items[this.Index - 1] as IRawElementProviderFragment;
													}
												}));
				return child;
			}

			return null;
		}

		public void SetFocus()
		{
            // Selecting the item is what makes the list's GetFocus report it.
            this.Selected = true;
		}

		#endregion

		
		#region IRawElementProviderSimple Members

		
		public object GetPatternProvider(int patternId)
		{
			return null;
		}

		
		public object GetPropertyValue(int propertyId)
		{
			if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
			{
				return ControlType.ListItem.Id;
			}
            else if (propertyId == AutomationElementIdentifiers.AutomationIdProperty.Id)
            {
                int index = 0;
                // The automation id is the current index as text, so it changes when earlier items
                // are removed.
                this.ListView.Invoke(new MethodInvoker(() => { index = this.Index; }));
                return index.ToString(CultureInfo.CurrentCulture);
            }
			else if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
			{
				return true;
			} 
			else if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
			{
                return this.Text;
			}
			else if (propertyId == AutomationElementIdentifiers.HelpTextProperty.Id)
			{
				return String.Format(CultureInfo.InvariantCulture, "MappedSeverity={0}", this.MappedSeverity);
			}

			return null;
		}

		
		public IRawElementProviderSimple HostRawElementProvider
		{
			get 
			{
				// Items have no window of their own; only the list root has a host provider.
				return null;
			}
		}

		
		public ProviderOptions ProviderOptions
		{
			get 
			{
				return ProviderOptions.ServerSideProvider;
			}
		}

		#endregion
	}//end class MessageItem
}
