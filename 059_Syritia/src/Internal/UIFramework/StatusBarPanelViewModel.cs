/*
 * Base for every status bar panel view model: it holds the panel description, mirrors its Dock and
 * AutomationId into bindable properties and exposes a command that by default raises the
 * description's click. Derived panels read further description values in their own constructors
 * and subscribe their own change handlers, while this class keeps Dock and AutomationId in step.
 * Shared helpers turn color names into brushes and image names into bitmaps, returning null when
 * they cannot.
 */
namespace Syritia.Internal.UIFramework
{
   using System;
   using System.ComponentModel;
   using System.Diagnostics;
   using System.Globalization;
   using System.IO;
   using System.Reflection;
   using System.Windows.Controls;
   using System.Windows.Media;
   using System.Windows.Media.Imaging;
   using Syritia.UIFramework;
   using Syritia.WpfCommon;

   [Obfuscation(Exclude=true)]
   public abstract class StatusBarPanelViewModel : ViewModelBase
   {

      #region constructors

      internal StatusBarPanelViewModel(StatusBarPanelDescription model)
      {
         Model = model;

         Command = new RelayCommand(ExecuteCommand, CanExecuteCommand);

         // Only StatusBarPanelDock.Left maps to Dock.Left; every other value docks right.
         Dock = model.Dock == StatusBarPanelDock.Left ? Dock.Left : Dock.Right;

         AutomationId = model.AutomationId;

         Model.PropertyChanged += OnModelChanged;
      }

      private void OnModelChanged(object sender, PropertyChangedEventArgs e)
      {
         UpdateViewModelProperties(e);
      }

      /// <summary>
      /// Other property names are ignored here; derived classes handle the ones they display.
      /// </summary>
      private void UpdateViewModelProperties(PropertyChangedEventArgs e)
      {
         switch (e.PropertyName)
         {
            case "Dock":
               Dock = Model.Dock == StatusBarPanelDock.Left ? Dock.Left : Dock.Right;
               break;

            case "AutomationId":
               AutomationId = Model.AutomationId;
               break;
         }
      }

      #endregion

      #region public properties

      public StatusBarPanelDescription Model { get; private set; }

      public Dock Dock
      {
         [DebuggerStepThrough]
         get { return dock; }
         set
         {
            if (dock == value)
            {
               return;
            }
            dock = value;
            OnPropertyChanged("Dock");
         }
      }

      public RelayCommand Command { get; private set; }

      public string AutomationId
      {
         [DebuggerStepThrough]
         get { return automationId; }
         set
         {
            if (automationId == value)
            {
               return;
            }
            automationId = value;
            OnPropertyChanged("AutomationId");
         }
      }

      #endregion

      #region private fields

      private Dock dock;
      private string automationId;

      #endregion

      #region public methods

      /// <summary>
      /// Forwards a click on the panel to the description's RaiseClick unless a derived panel
      /// overrides it.
      /// </summary>
      protected virtual void ExecuteCommand(object parameter)
      {
         if(Model == null)
         {
            return;
         }
         Model.RaiseClick();
      }

      protected virtual bool CanExecuteCommand(object parameter)
      {
         return true;
      }

      /// <summary>
      /// Returns null for a null or empty name and for a name ColorConverter cannot parse, whose
      /// exception is traced as an error. Example: "Red" or "#FF00FF00" yields a solid brush,
      /// "nope" yields null.
      /// </summary>
      protected static SolidColorBrush GetBrush(string colorName)
      {
         SolidColorBrush brush = null;

         if (string.IsNullOrEmpty(colorName) == false)
         {
            try
            {
               object possibleColor = ColorConverter.ConvertFromString(colorName);

               if (possibleColor != null)
               {
                  var color = (Color) possibleColor;
                  brush = new SolidColorBrush(color);
               }
            }
            catch (Exception ex)
            {
               Tracing.SyritiaUIFramework.TraceData(TraceEventType.Error, 0, ex.Message);
            }
         }

         return brush;
      }

      /// <summary>
      /// Relative and absolute URIs are both accepted. Only IOException, as raised for a missing
      /// resource, is caught, traced as a warning and turned into null. Other exceptions, such as
      /// those from a null or malformed name, reach the caller.
      /// </summary>
      protected static BitmapImage GetImage(string imageName)
      {
         try
         {
            Uri imageUri = new Uri(imageName, UriKind.RelativeOrAbsolute);
            return new BitmapImage(imageUri);
         }
         catch (IOException)
         {
            Tracing.SyritiaUIFramework.TraceEvent(TraceEventType.Warning,
               0,
               string.Format(CultureInfo.InvariantCulture, "The resource '{0}' was not found.", imageName));
            return null;
         }
      }


      #endregion

      /// <summary>
      /// Without detaching, the description would keep referencing and updating a disposed view
      /// model.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         base.Dispose(disposing);

         if (!disposing)
         {
            return;
         }

         Model.PropertyChanged -= OnModelChanged;
         Command.Dispose();
      }
   }
}
