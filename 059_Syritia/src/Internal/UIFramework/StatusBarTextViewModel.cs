/*
 * Shows text with optional background and foreground colors taken from the description, following
 * its Text, BackColorName and ForeColorName changes. It also serves command message panels, for
 * which StatusBarManager registers it on the framework as the message target.
 */
namespace Syritia.Internal.UIFramework
{
   using System;
   using System.ComponentModel;
   using System.Diagnostics;
   using System.Reflection;
   using System.Windows.Media;
   using Syritia.UIFramework;

   [Obfuscation(Exclude=true)]
   public class StatusBarTextViewModel : StatusBarPanelViewModel
   {
      #region private fields

      /// <summary>
      /// Same description as the base Model, kept here so Dispose can detach from it.
      /// </summary>
      private StatusBarPanelDescription model;

      #endregion

      #region constructors

      internal StatusBarTextViewModel(StatusBarPanelDescription model)
         : base(model)
      {
         if (model == null)
         {
            throw new ArgumentNullException("model");
         }

         // A null, empty or unparsable color name leaves that brush null.
         Text = model.Text;
         Background = GetBrush(model.BackColorName);
         Foreground = GetBrush(model.ForeColorName);

         this.model = model;
         this.model.PropertyChanged += OnModelChanged;
      }

      /// <summary>
      /// Updates the given properties.
      /// </summary>
      private void OnModelChanged(object sender, PropertyChangedEventArgs e)
      {
         // Reads from the base Model, which is the same object as the model field.
         switch (e.PropertyName)
         {
            case "Text":
               Text = Model.Text;
               break;

            case "BackColorName":
               Background = GetBrush(Model.BackColorName);
               break;

            case "ForeColorName":
               Foreground = GetBrush(Model.ForeColorName);
               break;
         }
      }

      #endregion

      #region public properties

      private string text;
      private SolidColorBrush background;
      private SolidColorBrush foreground;

      public string Text
      {
         [DebuggerStepThrough]
         get { return text; }
         set
         {
            if (text == value)
            {
               return;
            }
            text = value;
            OnPropertyChanged("Text");
         }
      }

      public SolidColorBrush Background
      {
         [DebuggerStepThrough]
         get { return background; }
         set
         {
            // Brushes compare by reference and GetBrush returns a new one each time, so any color
            // name update raises Background unless both brushes are null.
            if (Equals(background, value))
            {
               return;
            }
            background = value;
            OnPropertyChanged("Background");
         }
      }

      public SolidColorBrush Foreground
      {
         [DebuggerStepThrough]
         get { return foreground; }
         set
         {
            if (Equals(foreground, value))
            {
               return;
            }
            foreground = value;
            OnPropertyChanged("Foreground");
         }
      }

      #endregion

      protected override void Dispose(bool disposing)
      {
         base.Dispose(disposing);

         // The handler is removed whenever the model was set, whether disposing is true or not;
         // the base class detaches its own handler separately.
         if(model == null)
         {
            return;
         }

         model.PropertyChanged -= OnModelChanged;
      }
   }
}
