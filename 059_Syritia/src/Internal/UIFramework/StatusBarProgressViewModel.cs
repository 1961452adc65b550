/*
 * Holds the bindable state of a progress panel: whether it is shown, its current and maximum
 * value, and marquee mode. It starts collapsed, at 0 of 100 and out of marquee mode.
 * StatusBarManager registers it on the framework, and a companion cancel panel stops it.
 */
namespace Syritia.Internal.UIFramework
{
   using System.Diagnostics;
   using System.Reflection;
   using System.Windows;
   using Syritia.UIFramework;

   [Obfuscation(Exclude=true)]
   public class StatusBarProgressViewModel : StatusBarPanelViewModel
   {
      #region constructors

      internal StatusBarProgressViewModel(StatusBarPanelDescription model)
         : base(model)
      {
      }

      #endregion

      #region public properties

      private Visibility visibility = Visibility.Collapsed;

      private double currentProgress;
      private bool marqueeMode;

      /// <summary>
      /// CurrentProgress is not clamped against this; both values are stored as given.
      /// </summary>
      private double maxProgress = 100.0;

      public Visibility Visibility
      {
         get
         {
            return visibility;
         }
         set
         {
            if (visibility == value)
            {
               return;
            }
            visibility = value;
            OnPropertyChanged("Visibility");
         }
      }

      public double CurrentProgress
      {
         [DebuggerStepThrough]
         get { return currentProgress; }
         // Compared exactly, so setting the same double again raises no change notification, while
         // any differing value does.
         set
         {
            if (currentProgress == value)
            {
               return;
            }
            currentProgress = value;
            OnPropertyChanged("CurrentProgress");
         }
      }

      public double MaxProgress
      {
         [DebuggerStepThrough]
         get { return maxProgress; }
         set
         {
            if (maxProgress == value)
            {
               return;
            }
            maxProgress = value;
            OnPropertyChanged("MaxProgress");
         }
      }

      /// <summary>
      /// Marquee mode and the numeric values are independent; changing one leaves the others
      /// untouched.
      /// </summary>
      public bool MarqueeMode
      {
         [DebuggerStepThrough]
         get { return marqueeMode; }
         set
         {
            if (marqueeMode == value)
            {
               return;
            }
            marqueeMode = value;
            OnPropertyChanged("MarqueeMode");
         }
      }

      #endregion
   }
}
