/*
 * Builds the zoom slider status bar panel when asked for its model key, and keeps the resulting
 * disposer. Disposing the component releases the view model and its model.
 */
using System;
using Syritia.Components;
using Syritia.Core;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework
{
	/// <summary>
	/// For more information see the XmlDoc of class <see cref="ZoomSliderStatusBarPanel"/>.
	/// </summary>
	public partial class ZoomSliderComponent : SyritiaComponent, IModelFactory
	{
		private IDisposable zoomComponentDisposer;

		#region IModelFactory Members
		public object CreateModel(string key)
		{
			// Any other key, or a missing IUIFramework service, gives null.
			if (key == "SyritiaZoomSliderStatusBarPanelModel")
			{
				IUIFramework uiFramework = this.ComponentFramework.GetService<IUIFramework>();
				if (uiFramework != null)
				{
					StatusBarPanelDescription statusBarPanelDescription = new StatusBarPanelDescription();
					statusBarPanelDescription.StatusBarPanelType = StatusBarPanelType.ZoomSlider;
					// The control is attached to the description, while the view model is kept as
					// the disposer. A later call replaces the stored disposer with the new one.
					zoomComponentDisposer = ZoomSliderBuilder.BuildZoomSlider(uiFramework, statusBarPanelDescription); // Control
					return statusBarPanelDescription; // Model
				}
			}

			return null;
		}

		/// <summary>
		/// Nothing is released here. The view model is released only when the component itself is
		/// disposed.
		/// </summary>
		public void DestroyModel(object model)
		{
			// nothing to do
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (zoomComponentDisposer != null)
				{
					zoomComponentDisposer.Dispose();
				}
			}

			base.Dispose(disposing);
		}
	}
}
