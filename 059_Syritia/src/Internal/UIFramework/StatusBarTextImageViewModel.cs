/*
 * Shows text and an image with optional background and foreground colors. All of these are read
 * from the description at construction and refreshed when the matching description property
 * changes. Colors come from names through GetBrush and the image from its URI through GetImage, so
 * an unknown color or missing image shows as null.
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
   public class StatusBarTextImageViewModel : StatusBarPanelViewModel
   {
      #region constructors

      internal StatusBarTextImageViewModel(StatusBarPanelDescription model)
         : base(model)
      {
         if (model == null)
         {
            throw new ArgumentNullException("model");
         }

         Image = GetImage(model.ImageUri);
         Text = model.Text;
         Background = GetBrush(model.BackColorName);
         Foreground = GetBrush(model.ForeColorName);

         Model.PropertyChanged += OnModelChanged;
      }

      /// <summary>
      /// Updates the given properties.
      /// </summary>
      private void OnModelChanged(object sender, PropertyChangedEventArgs e)
      {
         // Dock and AutomationId are handled by the base class's own subscription; names not
         // listed here are ignored.
         switch (e.PropertyName)
         {
            case "ImageUri":
               Image = GetImage(Model.ImageUri);
               break;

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

      private ImageSource imageSource;
      private string text;
      private SolidColorBrush background;
      private SolidColorBrush foreground;

      public ImageSource Image
      {
         [DebuggerStepThrough]
         get { return imageSource; }
         // Reference comparison: each reload makes a new image, so Image is raised even for an
         // unchanged URI, and null to null is the only skip.
         set
         {
            if (imageSource == value)
            {
               return;
            }
            imageSource = value;
            OnPropertyChanged("Image");
         }
      }

      public string Text
      {
         [DebuggerStepThrough]
         get { return text; }
         set
         {
            // Strings compare by value, so setting the same text again does nothing.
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
            // Brushes compare by reference and GetBrush always builds a new one, so any color
            // update raises Background, even to the same color; only null to null is skipped.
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

      /// <summary>
      /// Only this class's handler is removed here; the base Dispose removes its own.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         base.Dispose(disposing);

         if (disposing)
         {
            Model.PropertyChanged -= OnModelChanged;
         }
      }
   }
}
