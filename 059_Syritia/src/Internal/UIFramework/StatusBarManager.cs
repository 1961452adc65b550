/*
 * Turns status bar panel descriptions into view models and keeps the ordered collection the status
 * bar binds to. Panels handed in through CreateView stay in a static list until DestroyView or
 * Reset. Panels of the current editor frame are rebuilt into a contextual list on each
 * UpdateLayout, which merges both lists, right panels before left, and republishes them. A
 * progress panel also brings a cancel panel, and progress and command message panels are
 * registered on the framework.
 */
namespace Syritia.Internal.UIFramework
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.Diagnostics;
   using System.Linq;
   using System.Windows.Controls;
   using Syritia.Core;
   using Syritia.UIFramework;

   internal class StatusBarManager : IViewFactory, IDisposable
   {
      #region constructors

      internal StatusBarManager(WpfUIFramework framework)
      {
         this.framework = framework;
         StatusBarPanelViewModels = new ObservableCollection<StatusBarPanelViewModel>();
         staticStatusBarPanelViewModels = new List<StatusBarPanelViewModel>();
         contextualStatusBarPanelViewModels = new List<StatusBarPanelViewModel>();
      }

      #endregion

      #region public properties

      /// <summary>
      /// Assigned once in the constructor and afterwards only refilled in place, so bindings keep
      /// the same collection instance.
      /// </summary>
      public ObservableCollection<StatusBarPanelViewModel> StatusBarPanelViewModels
      {
         get;
         private set;
      }

      #endregion

      #region public methods

      public void UpdateLayout()
      {
         // Contextual view models from the previous frame are disposed before being dropped, so
         // they stop listening to their descriptions.
         foreach (StatusBarPanelViewModel viewModel in contextualStatusBarPanelViewModels)
         {
            viewModel.Dispose();
         }

         contextualStatusBarPanelViewModels.Clear();

         var frame = framework.CurrentEditorFrame;
         if (frame != null)
         {
            foreach (StatusBarPanelDescription sbp in frame.StatusBarPanels)
            {
               // Unlike CreateView, these panels do not pass through HandleInternalPanelTypes, so
               // they get no cancel panel and are not registered on the framework.
               contextualStatusBarPanelViewModels.Add(CreateViewModel(sbp));
               if (sbp.InsertSeparator == false)
               {
                  continue;
               }
               // The separator copies Dock and MergeOrder, so it sorts next to its panel, and
               // stable ordering keeps it after the panel because it is added second.
               var separatorItem = new StatusBarPanelDescription
                                   {
                                      MergeOrder = sbp.MergeOrder, 
                                      Dock = sbp.Dock, 
                                      AutomationId = sbp.AutomationId + "_Separator"
                                   };
               contextualStatusBarPanelViewModels.Add(new StatusBarSeparatorViewModel(separatorItem));
            }
         }

         IEnumerable<StatusBarPanelViewModel> allViewModels = staticStatusBarPanelViewModels.Concat(contextualStatusBarPanelViewModels);

         // Right panels come first in descending MergeOrder, then left panels in ascending order.
         // Equal MergeOrders keep their list order because LINQ ordering is stable. Example: right
         // 10 and 30 with left 20 and 5 give 30, 10, 5, 20.
         var rightPanels = (from panel in allViewModels
                            where panel.Dock == Dock.Right
                            orderby panel.Model.MergeOrder descending
                            select panel).ToList();

         var leftPanels = (from panel in allViewModels
                           where panel.Dock == Dock.Left
                           orderby panel.Model.MergeOrder
                           select panel).ToList();

         var viewModelsToShow = rightPanels.Concat(leftPanels).ToList();
         // Cleared and refilled one item at a time, so bound views see a reset followed by one add
         // per panel.
         StatusBarPanelViewModels.Clear();

         foreach (var viewModel in viewModelsToShow)
         {
            StatusBarPanelViewModels.Add(viewModel);
         }
      }

      /// <summary>
      /// Creates a <see cref="StatusBarPanelViewModel"/> based on a <see cref="StatusBarPanelDescription"/>.
      /// </summary>
      /// <param name="statusBarPanel">The status bar panel description to use for creating.</param>
      /// <returns>The <see cref="StatusBarPanelViewModel"/> created.</returns>
      private static StatusBarPanelViewModel CreateViewModel(StatusBarPanelDescription statusBarPanel)
      {
         StatusBarPanelViewModel viewModel;
         // CommandMessage, Text and any unknown type all become StatusBarTextViewModel.
         // CommandMessage is told apart later by HandleInternalPanelTypes reading the
         // description's type.
         switch (statusBarPanel.StatusBarPanelType)
         {
            case StatusBarPanelType.Image:
               viewModel = new StatusBarImageViewModel(statusBarPanel);
               break;

            case StatusBarPanelType.TextImage:
               viewModel = new StatusBarTextImageViewModel(statusBarPanel);
               break;

            case StatusBarPanelType.UIControl:
               viewModel = new StatusBarControlViewModel(statusBarPanel);
               break;

            case StatusBarPanelType.Separator:
               viewModel = new StatusBarSeparatorViewModel(statusBarPanel);
               break;

            case StatusBarPanelType.Progress:
            {
               viewModel = new StatusBarProgressViewModel(statusBarPanel);
               break;
            }

            case StatusBarPanelType.CommandMessage:
            {
               viewModel = new StatusBarTextViewModel(statusBarPanel);
               break;
            }

            case StatusBarPanelType.Text:
            default:
               viewModel = new StatusBarTextViewModel(statusBarPanel);
               break;
         }
         return viewModel;
      }


      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Only the explicit Dispose path releases view models. From the finalizer, with disposing
      /// false, nothing is touched.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
         if (!disposing)
         {
            return;
         }

         Reset();
      }

      /// <summary>
      /// Disposes every panel view model and empties both lists, then clears the framework's
      /// progress and message references. StatusBarPanelViewModels keeps its items until the next
      /// UpdateLayout.
      /// </summary>
      public void Reset()
      {
         foreach (StatusBarPanelViewModel viewModel in staticStatusBarPanelViewModels)
         {
            viewModel.Dispose();
         }
         staticStatusBarPanelViewModels.Clear();

         foreach (StatusBarPanelViewModel viewModel in contextualStatusBarPanelViewModels)
         {
            viewModel.Dispose();
         }
         contextualStatusBarPanelViewModels.Clear();

         framework.StatusBarProgressViewModel = null;
         framework.StatusBarMessageViewModel = null;
      }

      ~StatusBarManager()
      {
         Dispose(false);
      }

      /// <summary>
      /// Null throws ArgumentNullException and a non-description model throws ArgumentException.
      /// Returns the panel's own view model, never the separator or cancel panel added beside it to
      /// the static list.
      /// </summary>
      [DebuggerStepThrough]
      public object CreateView(string key, object model)
      {
         if (model == null)
         {
            throw new ArgumentNullException("model");
         }

         var statusBarPanel = model as StatusBarPanelDescription;
         if (statusBarPanel == null)
         {
            throw new ArgumentException("The provided model is of wrong type. Expected type is StatusBarPanel.");
         }

         StatusBarPanelViewModel viewModel = CreateViewModel(statusBarPanel);
         staticStatusBarPanelViewModels.Add(viewModel);

         // Runs after the panel is added, so for a progress panel the static list reads progress,
         // cancel, then separator. UpdateLayout's stable sort keeps that order because all three
         // share one MergeOrder.
         HandleInternalPanelTypes(viewModel);

         if (statusBarPanel.InsertSeparator == false)
         {
            return viewModel;
         }

         var separatorItem = new StatusBarPanelDescription
                                   {
                                      MergeOrder = statusBarPanel.MergeOrder,
                                      Dock = statusBarPanel.Dock,
                                      AutomationId = statusBarPanel.AutomationId + "_Separator"
                                   };


         staticStatusBarPanelViewModels.Add(new StatusBarSeparatorViewModel(separatorItem));

         return viewModel;
      }

      /// <summary>
      /// A progress panel becomes the framework's progress target and gets a cancel panel built on
      /// the same description, so both share Dock and MergeOrder. The cancel panel is handed the
      /// framework so its command can stop the progress.
      /// </summary>
      private void HandleInternalPanelTypes(StatusBarPanelViewModel viewModel)
      {
         if(viewModel is StatusBarProgressViewModel)
         {
            framework.StatusBarProgressViewModel = viewModel as StatusBarProgressViewModel;
            var cancelPanel = new StatusBarCancelViewModel(viewModel.Model);
            cancelPanel.AutomationId = "AID_CancelStatusBarPanel";
            cancelPanel.Framework = framework;
            staticStatusBarPanelViewModels.Add(cancelPanel);
            framework.StatusBarCancelViewModel = cancelPanel;
            return;
         }

         if(viewModel.Model.StatusBarPanelType == StatusBarPanelType.CommandMessage)
         {
            framework.StatusBarMessageViewModel = viewModel as StatusBarTextViewModel;
         }
      }

      /// <summary>
      /// Removes and disposes one static view model; null throws ArgumentNullException and a
      /// non-panel object throws ArgumentException. A view not in the list is still disposed.
      /// </summary>
      [DebuggerStepThrough]
      public void DestroyView(object view)
      {
         if (view == null)
         {
            throw new ArgumentNullException("view");
         }

         var item = view as StatusBarPanelViewModel;
         if (item == null)
         {
            throw new ArgumentException("The view is of wrong type. Expect type is StatusBarDataItem.");
         }

         staticStatusBarPanelViewModels.Remove(item);
         item.Dispose();

         // Destroying a progress panel also removes and disposes the first cancel panel found in
         // the static list.
         if (item is StatusBarProgressViewModel)
         {
            StatusBarCancelViewModel cancelPanel =
               staticStatusBarPanelViewModels.OfType<StatusBarCancelViewModel>().FirstOrDefault();
            if (cancelPanel != null)
            {
               staticStatusBarPanelViewModels.Remove(cancelPanel);
               cancelPanel.Dispose();
            }
         }
      }

      #endregion

      #region private fields

      private WpfUIFramework framework;

      private List<StatusBarPanelViewModel> staticStatusBarPanelViewModels;
      private List<StatusBarPanelViewModel> contextualStatusBarPanelViewModels;

      #endregion
   }
}
