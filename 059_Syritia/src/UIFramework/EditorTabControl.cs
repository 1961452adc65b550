/*
 * Tab control that routes each tab header's mouse-up to its EditorHost. Each time the containers
 * finish generating, every TabItem's PreviewMouseUp is hooked again, and removing before adding
 * keeps one subscription per tab. EditorHost must be assigned before containers are generated.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Syritia.UIFramework
{
	public class EditorTabControl : TabControl
	{
		static EditorTabControl ()
		{
			DefaultStyleKeyProperty.OverrideMetadata (typeof (EditorTabControl), new FrameworkPropertyMetadata (typeof (EditorTabControl)));
		}

		public EditorTabControl ()
		{
			ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
		}

		private void ItemContainerGenerator_StatusChanged (object sender, EventArgs e)
		{
			if (ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
			{
				return;
			}

			for (int i = 0; i < Items.Count; i++)
			{
				var tabItem = ItemContainerGenerator.ContainerFromIndex (i) as TabItem;

				if (tabItem != null)
				{
					tabItem.PreviewMouseUp -= this.EditorHost.OnItemHeaderMouseUp;
					tabItem.PreviewMouseUp += this.EditorHost.OnItemHeaderMouseUp;
				}
			}
		}

		internal EditorHost EditorHost { get; set; }
	}
}
