/*
 * Backs the cancel button that sits beside a progress panel. It shares the progress panel's
 * description and starts collapsed. Its command stops both the progress and the marquee on the
 * framework it is given.
 */
namespace Syritia.Internal.UIFramework
{
   using System.Reflection;
   using System.Windows;
   using Syritia.UIFramework;

   [Obfuscation(Exclude = true)]
   public class StatusBarCancelViewModel : StatusBarPanelViewModel
   {
      #region private fields

      private Visibility visibility = Visibility.Collapsed;

      #endregion

      #region constructors

      internal StatusBarCancelViewModel(StatusBarPanelDescription model)
         : base(model)
      {
      }

      #endregion

      #region public properties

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

      /// <summary>
      /// Set by StatusBarManager right after construction; until then the command does nothing.
      /// </summary>
      internal WpfUIFramework Framework { get; set; }

      #endregion

      #region public methods

      protected override bool CanExecuteCommand(object parameter)
      {
         return true;
      }

      /// <summary>
      /// Replaces the base click forwarding, so the shared description's RaiseClick is not called
      /// from here.
      /// </summary>
      protected override void ExecuteCommand(object parameter)
      {
         if (Framework == null)
         {
            return;
         }

         Framework.CancelProgress();
         Framework.CancelMarquee();
      }

      #endregion
   }
}
