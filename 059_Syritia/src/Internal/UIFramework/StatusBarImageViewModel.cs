/*
 * Shows a single image loaded from the description's ImageUri, reloading it whenever that URI
 * changes and dropping the subscription on disposal.
 */
namespace Syritia.Internal.UIFramework
{
   using System;
   using System.ComponentModel;
   using System.Diagnostics;
   using System.Reflection;
   using System.Windows.Media;
   using Syritia.UIFramework;

   [Obfuscation(Exclude = true)]
   public class StatusBarImageViewModel : StatusBarPanelViewModel
   {
      #region constructors

      public StatusBarImageViewModel(StatusBarPanelDescription model)
         : base(model)
      {
         if(model == null)
         {
            throw new ArgumentNullException("model");   
         }

         // GetImage returns null when the resource cannot be read, which leaves the panel empty
         // rather than failing construction.
         Image = GetImage(model.ImageUri);

         Model.PropertyChanged += OnModelChanged;
      }

      private void OnModelChanged(object sender, PropertyChangedEventArgs e)
      {
         if(e.PropertyName == "ImageUri")
         {
            Image = GetImage(Model.ImageUri);
         }
      }

      #endregion

      #region public properties

      private ImageSource imageSource;

      public ImageSource Image
      {
         [DebuggerStepThrough]
         get { return imageSource; }
         // ImageSource has no equality operator, so this compares references. Every reload builds
         // a new BitmapImage and so raises Image; only null to null is skipped.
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

      #endregion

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
