/*
 * A panel with no content of its own, created on request or automatically beside a panel that asks
 * for one.
 */
namespace Syritia.Internal.UIFramework
{
   using System.Reflection;
   using Syritia.UIFramework;

   [Obfuscation(Exclude=true)]
   public class StatusBarSeparatorViewModel : StatusBarPanelViewModel
   {
      #region constructors

      internal StatusBarSeparatorViewModel(StatusBarPanelDescription model)
         : base(model)
      {
      }

      #endregion
   }
}
