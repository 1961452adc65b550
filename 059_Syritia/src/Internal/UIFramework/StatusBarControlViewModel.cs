/*
 * Presents a panel whose content is a UI control, turning whatever object the description holds
 * into a WPF element and re-wrapping it when the description's Control changes. A Windows Forms
 * control is placed inside an ExtendedWindowsFormsHost, and on disposal the host lets go of that
 * child before the displayed element is disposed.
 */
namespace Syritia.Internal.UIFramework
{
   using System;
   using System.ComponentModel;
   using System.Reflection;
   using System.Windows;
   using System.Windows.Forms;
   using Syritia.UIFramework;
   using Syritia.WpfCommon;

   [Obfuscation(Exclude=true)]
   public class StatusBarControlViewModel : StatusBarPanelViewModel
   {
      #region private fields

      private FrameworkElement control;

      #endregion

      #region constructors

      internal StatusBarControlViewModel(StatusBarPanelDescription model)
         : base(model)
      {
         if (model == null)
         {
            throw new ArgumentNullException("model");
         }

         Control = WrapControl(model.Control);

         Model.PropertyChanged += OnModelChanged;
      }

      #endregion

      #region private methods

      /// <summary>
      /// A FrameworkElement passes through unchanged, and a Windows Forms Control gets a new host
      /// on each call. Null or any other type yields null, so the panel shows nothing.
      /// </summary>
      static FrameworkElement WrapControl(object control)
      {
         var wpfControl = control as FrameworkElement;
         if (wpfControl == null)
         {
            var winformsControl = control as Control;
            if (winformsControl != null)
            {
               wpfControl = new ExtendedWindowsFormsHost
               {
                  Child = winformsControl
               };
            }
         }
         return wpfControl;
      }

      /// <summary>
      /// Only a Control change matters here; Dock and AutomationId are followed by the base class's
      /// own handler.
      /// </summary>
      private void OnModelChanged(object sender, PropertyChangedEventArgs e)
      {
         if(e.PropertyName == "Control")
         {
            Control = WrapControl(Model.Control);
         }
      }

      #endregion

      #region public properties

      public FrameworkElement Control
      {
         get
         {
            return control;
         }
         // WPF elements compare by reference, so re-wrapping the same Windows Forms control still
         // raises Control because the host is new.
         private set
         {
            if (Equals(control, value))
            {
               return;
            }
            control = value;
            OnPropertyChanged("Control");
         }
      }

      #endregion

      protected override void Dispose(bool disposing)
      {
         base.Dispose(disposing);

         if (!disposing)
         {
            return;
         }

         Model.PropertyChanged -= OnModelChanged;

         // The hosted Windows Forms control is detached first so that it stays with its owner; a
         // plain WPF element that is not IDisposable is left alone.
         var host = Control as ExtendedWindowsFormsHost;
         if (host != null)
         {
            host.Child = null;
         }

         // This also covers a host: with its child already cleared, the host is disposed when it
         // implements IDisposable.
         var disposable = Control as IDisposable;

         if(disposable == null)
         {
            return;
         }

         disposable.Dispose();
      }
   }
}
