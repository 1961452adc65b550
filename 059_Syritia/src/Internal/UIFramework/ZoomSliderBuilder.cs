/*
 * Wires a zoom slider together: a model bound to the UI framework, a view model over that model,
 * and optionally a control placed into a status bar panel.
 */
using System;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
	internal static class ZoomSliderBuilder
	{
		internal static IDisposable BuildZoomSlider(IUIFramework uiFramework, StatusBarPanelDescription statusBarPanel)
		{
			ZoomSliderModel model = new ZoomSliderModel(uiFramework);
			ZoomSliderViewModel viewModel = new ZoomSliderViewModel(model);
			var view = new ZoomSliderControl(viewModel);
			statusBarPanel.Control = view;
			// The view model is returned as the disposer. Disposing it also disposes the model it
			// wraps.
			return viewModel;
		}

		internal static IZoomSliderViewModel BuildZoomSliderWithoutView(IUIFramework uiFramework)
		{ 
			ZoomSliderModel model = new ZoomSliderModel(uiFramework);
			return new ZoomSliderViewModel(model);
		}
	}
}
