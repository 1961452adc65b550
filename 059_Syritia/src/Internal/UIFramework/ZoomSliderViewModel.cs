/*
 * Exposes the zoom slider model to data binding: range, current step, percentage level, an enabled
 * flag, and four commands that call the model's zoom actions guarded by its Can* checks. The view
 * model listens to the model's ZoomStepChanged and WindowChanged events and turns them into
 * property change notifications. It owns the model and disposes it together with its commands.
 */
using System;
using System.Reflection;
using Syritia.UIFramework;
using Syritia.WpfCommon;

namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// Provides members for the logic of the zoom slider.
	/// </summary>
	[Obfuscation(Exclude = true)]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ZoomSliderViewModel : ViewModelBase, IZoomSliderViewModel
	{
		#region fields

		private readonly IZoomSliderModel model;
		private double actualValue;
		#endregion

		#region commands
		private readonly RelayCommand zoomInCommand;
		private readonly RelayCommand zoomOutCommand;
		private readonly RelayCommand zoomDefaultCommand;
		private readonly RelayCommand zoomToFitCommand;

		#endregion

		internal ZoomSliderViewModel(IZoomSliderModel model)
		{
			this.model = model;
			model.ZoomStepChanged += this.OnZoomStepChanged;
			model.WindowChanged += this.OnWindowChanged;
			// Each command's can-execute check reads the model live, so commands follow the
			// focused window without extra notifications.
			this.zoomInCommand = new RelayCommand(o => this.model.ZoomIn(), o => this.model.CanZoomIn());
			this.zoomOutCommand = new RelayCommand(o => this.model.ZoomOut(), o => this.model.CanZoomOut());
			this.zoomDefaultCommand = new RelayCommand(o => this.model.ZoomDefault(), o => this.model.CanZoomDefault());
			this.zoomToFitCommand = new RelayCommand(o => this.model.ZoomToFit(), o => this.model.CanZoomToFit() );
			// This initial sync copies the model's current step into ActualValue before any event
			// has arrived.
			OnZoomStepChanged(null, EventArgs.Empty);
		}

		private void OnWindowChanged(object sender, EventArgs eventArgs)
		{
			// The range comes from the newly focused window's zoomable component, so the bindings
			// to the bounds must be refreshed.
			OnPropertyChanged("MinValue");
			OnPropertyChanged("MaxValue");
			OnZoomStepChanged(null, EventArgs.Empty);
		}

		private void OnZoomStepChanged(object sender, EventArgs eventArgs)
		{
			// The model's step is written into ActualValue, whose setter pushes it back to the
			// model. The model ignores that near-equal value, so no change loop arises.
			ActualValue = this.model.ActualZoomStep;
			OnPropertyChanged("IsEnabled");
		}

		// Glue Code for data binding, the members should stay here (public)

		#region ZoomFactor<Something> (min, max, value, level)

		public double MinValue
		{
			get
			{
				return this.model.MinZoomStep;
			}
		}

		public double MaxValue
		{
			get
			{
				return this.model.MaxZoomStep;
			}
		}

		public double ActualValue
		{
			get
			{
				return this.actualValue;
			}
			set
			{
				// Changes of 1e-6 or less are dropped, so neither a model write nor a notification
				// happens for them. ZoomLevel is announced too because it derives from the step.
				if (Math.Abs(value - actualValue) > 0.000001)
				{
					actualValue = value;
					this.model.ActualZoomStep = value;
					OnPropertyChanged("ActualValue");
					OnPropertyChanged("ZoomLevel");
				}
			}
		}

		public int ZoomLevel
		{
			get
			{
				return model.ZoomLevel;
			}
		}
		#endregion

		#region Commands

		#region ZoomInCommand

		public System.Windows.Input.ICommand ZoomInCommand
		{
			get
			{
				return this.zoomInCommand;
			}
		}
		#endregion

		#region ZoomOutCommand

		public System.Windows.Input.ICommand ZoomOutCommand
		{
			get
			{
				return this.zoomOutCommand;
			}
		}
		#endregion

		#region ZoomDefaultCommand

		public System.Windows.Input.ICommand ZoomDefaultCommand
		{
			get
			{
				return this.zoomDefaultCommand;
			}
		}
		#endregion

		#region ZoomToFitCommand

		public System.Windows.Input.ICommand ZoomToFitCommand
		{
			get
			{
				return this.zoomToFitCommand;
			}
		}
		#endregion

		#endregion

		#region IsEnabled
		public bool IsEnabled
		{
			get
			{
				return !model.Disabled;
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The model is disposed here too, so it must not be shared with another owner.
				if (!IsDisposed)
				{
					zoomInCommand.Dispose();
					zoomOutCommand.Dispose();
					zoomDefaultCommand.Dispose();
					zoomToFitCommand.Dispose();
					model.ZoomStepChanged -= OnZoomStepChanged;
					model.WindowChanged -= OnWindowChanged;
					model.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
