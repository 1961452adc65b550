/*
 * Follows the focused framework window and exposes the zoom of the IZoomable service it provides,
 * if any. When the window focus changes, the model unsubscribes from the previous component,
 * fetches the new one and raises WindowChanged. Zoom step changes made by the component or by the
 * model itself are forwarded as ZoomStepChanged. When no zoomable component is found, the model is
 * disabled and its getters return fixed fallback values. Dispose detaches every event handler.
 */
using System;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// Provides members for the logic of the zoom slider.
	/// The model will be bound to the active <see cref="IFrameworkWindow"/> which provides
	/// a <see cref="IZoomable"/> (through which the model obtains the current zoom factor).
	/// </summary>
	internal class ZoomSliderModel : IZoomSliderModel
	{
		/// <summary>
		/// These fallback values stand in whenever disabled is true: a range of -1 to 1, a step of
		/// 0 and a level of 100.
		/// </summary>
		private const double DisabledMinValue = -1.0;
		private const double DisabledMaxValue = 1.0;
		private const double DisabledActualValue = 0.0;
		private const int DisabledLevel = 100;
		private IUIFramework uiFramework;
		private IZoomable actualZoomableComponent;
		/// <summary>
		/// This flag is false exactly when actualZoomableComponent is non-null, since
		/// UpdateZoomableComponent sets both together.
		/// </summary>
		private bool disabled;

		internal ZoomSliderModel(IUIFramework uiFramework)
		{
			this.uiFramework = uiFramework;
			uiFramework.FocusedFrameworkWindowChanged += this.OnFocusedFrameworkWindowChanged;
			UpdateZoomableComponent();
		}

		private void UpdateZoomableComponent()
		{
			// The handler is removed from the old component first, so a window that lost focus no
			// longer raises ZoomStepChanged here.
			if (actualZoomableComponent != null)
			{
				actualZoomableComponent.ZoomStepChanged -= OnExternalZoomStepChanged;
				actualZoomableComponent = null;
			}

			if (this.uiFramework.FocusedFrameworkWindow != null)
			{
				// The focused window must implement ISyritiaServiceProvider, or this cast throws
				// InvalidCastException.
				actualZoomableComponent = this.uiFramework.FocusedFrameworkWindow.GetService<IZoomable>();
			}

			if (actualZoomableComponent != null)
			{
				actualZoomableComponent.ZoomStepChanged += OnExternalZoomStepChanged;
				disabled = false;
			}
			else
			{
				disabled = true;
			}
		}

		private void OnFocusedFrameworkWindowChanged(object sender, EventArgs eventArgs)
		{
			UpdateZoomableComponent();
			OnWindowChanged();
		}

		private void OnExternalZoomStepChanged(object sender, EventArgs eventArgs)
		{
			OnZoomStepChanged();
		}

		private void OnZoomStepChanged()
		{
			if (this.ZoomStepChanged != null)
			{
				this.ZoomStepChanged(this, EventArgs.Empty);
			}
		}

		private void OnWindowChanged()
		{
			if (this.WindowChanged != null)
			{
				this.WindowChanged(this, EventArgs.Empty);
			}
		}

		#region IDisposable implementation
		public bool IsDisposed
		{
			get;
			private set;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// IsDisposed is set first, so a second call does nothing. The finalizer path only sets
			// the flag and touches no other objects.
			if (!IsDisposed)
			{
				this.IsDisposed = true;
				if (disposing)
				{
					if (actualZoomableComponent != null)
					{
						actualZoomableComponent.ZoomStepChanged -= OnExternalZoomStepChanged;
					}

					uiFramework.FocusedFrameworkWindowChanged -= this.OnFocusedFrameworkWindowChanged;
				}
			}
		}

		~ZoomSliderModel()
		{
			Dispose(false);
		}
		#endregion

		#region IZoomSliderModel Members

		public double MinZoomStep
		{
			get
			{
				if (!disabled)
				{
					return actualZoomableComponent.MinZoomStep;
				}
				return DisabledMinValue;
			}
		}

		public double MaxZoomStep
		{
			get
			{
				if (!disabled)
				{
					return actualZoomableComponent.MaxZoomStep;
				}
				return DisabledMaxValue;
			}
		}

		// we need to have a double value here instead of ZoomLevel,
		// because as slider does not support exponential interpolation
		public double ActualZoomStep
		{
			get
			{
				if (!disabled)
				{
					return actualZoomableComponent.ZoomStep;
				}
				return DisabledActualValue;
			}
			set
			{
				// Differences of 1e-6 or less are ignored. The view model writes its value back
				// here whenever it refreshes, and this check keeps that write-back from resetting
				// the component to a value it already holds.
				if (!disabled && Math.Abs(actualZoomableComponent.ZoomStep - value) > 0.000001)
				{
					actualZoomableComponent.ZoomStep = value;
				}
			}
		}

		public int ZoomLevel
		{
			get
			{
				if (!disabled)
				{
					// The level is a rounded percentage, 100 * ZoomFactor^step. With a factor of
					// 2, a step of 0 gives 100 and a step of 1 gives 200.
					return (int)Math.Round(100 * Math.Pow(actualZoomableComponent.ZoomFactor, this.ActualZoomStep));
				}
				return DisabledLevel;
			}
		}

		public event EventHandler<EventArgs> ZoomStepChanged;

		/// <summary>
		/// Returns true if the view of the current active framework window can zoom ouput e.g. more details are shown.
		/// </summary>
		public bool CanZoomIn()
		{
			bool canZoomIn = false;
			if (this.actualZoomableComponent != null)
			{
				// The null check matches !disabled, so a disabled model reports false here.
				canZoomIn = this.actualZoomableComponent.ZoomStep < this.MaxZoomStep;
			}
			return canZoomIn;
		}

		public void ZoomIn()
		{
			if (!disabled)
			{
				// This adds 10 percentage points to the rounded level and converts the result back
				// into a step, capped at MaxZoomStep. With a factor of 2 at level 100, the new
				// step is log2(1.1), about 0.1375.
				this.actualZoomableComponent.ZoomStep = Math.Min(Math.Log((ZoomLevel + 10) / (double)100, actualZoomableComponent.ZoomFactor), MaxZoomStep);
				OnZoomStepChanged();
			}
		}

		public bool CanZoomOut()
		{
			bool canZoomOut = false;
			if (this.actualZoomableComponent != null)
			{
				canZoomOut = this.actualZoomableComponent.ZoomStep > this.MinZoomStep;
			}
			return canZoomOut;
		}

		public void ZoomOut()
		{
			if (!disabled)
			{
				// At a level of 10 or less the argument becomes 0, and Math.Log gives negative
				// infinity, so Math.Max clamps the step to MinZoomStep. At level 100 with a factor
				// of 2, the step becomes log2(0.9), about -0.152.
				this.actualZoomableComponent.ZoomStep = Math.Max(Math.Log(Math.Max(ZoomLevel - 10, 0) / (double)100, actualZoomableComponent.ZoomFactor), MinZoomStep);
				OnZoomStepChanged();
			}
		}

		public bool CanZoomDefault()
		{
			// This returns true even while disabled. In that state ZoomDefault does nothing.
			return true;
		}

		public void ZoomDefault()
		{
			if (!disabled)
			{
				this.actualZoomableComponent.DefaultZoom();
				OnZoomStepChanged();
			}
		}

		public bool CanZoomToFit()
		{
			bool canZoomToFit = false;
			if (this.actualZoomableComponent != null)
			{
				canZoomToFit = this.actualZoomableComponent.CanZoomToFit();
			}
			return canZoomToFit;
		}

		public void ZoomToFit()
		{
			if (!disabled)
			{
				this.actualZoomableComponent.ZoomToFit();
				OnZoomStepChanged();
			}
		}

		public bool Disabled
		{
			get
			{
				return this.disabled;
			}
		}
		#endregion

		#region WindowChanged
		public event EventHandler<EventArgs> WindowChanged;
		#endregion
	}
}
