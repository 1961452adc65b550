/*
 * Picks the status bar data template for each panel view model by its runtime type, so a status
 * bar bound to the view model collection renders separators, text, images, text with image, hosted
 * controls, cancel buttons and progress panels each with their own template. Every template is
 * found as a component resource keyed on the WpfStatusBar type plus a template name, looked up
 * through the application's resources.
 */
namespace Syritia.UIFramework
{
    using System.Windows;
    using System.Windows.Controls;
    using Syritia.Internal.UIFramework;

    [System.Reflection.Obfuscation(Exclude = true)]
    public class StatusBarItemDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Null and any item that is not a StatusBarPanelViewModel skip the type tests and go
            // straight to the base call, which yields no template.
            var viewModel = item as StatusBarPanelViewModel;

            if (viewModel != null)
            {
                // The tests run top to bottom and the first match returns, so if one of these view
                // model types derives from another, the more derived test has to come first.
                if (viewModel is StatusBarSeparatorViewModel)
                {
                    ComponentResourceKey dataTemplateKey = new ComponentResourceKey(typeof(WpfStatusBar), "StatusBarItemSeparatorDataTemplate");
                    // FindResource throws when no resource has this key, and the as cast gives
                    // null when the resource it finds is not a DataTemplate.
                    return Application.Current.FindResource(dataTemplateKey) as DataTemplate;
                }
                else if (viewModel is StatusBarTextViewModel)
                {
                    ComponentResourceKey dataTemplateKey = new ComponentResourceKey(typeof(WpfStatusBar), "StatusBarItemTextDataTemplate");
                    return Application.Current.FindResource(dataTemplateKey) as DataTemplate;
                }
                else if (viewModel is StatusBarImageViewModel)
                {
                    ComponentResourceKey dataTemplateKey = new ComponentResourceKey(typeof(WpfStatusBar), "StatusBarItemImageDataTemplate");
                    return Application.Current.FindResource(dataTemplateKey) as DataTemplate;
                }
                else if (viewModel is StatusBarTextImageViewModel)
                {
                    ComponentResourceKey dataTemplateKey = new ComponentResourceKey(typeof(WpfStatusBar), "StatusBarItemTextImageDataTemplate");
                    return Application.Current.FindResource(dataTemplateKey) as DataTemplate;
                }
                else if (viewModel is StatusBarControlViewModel)
                {
                    ComponentResourceKey dataTemplateKey = new ComponentResourceKey(typeof(WpfStatusBar), "StatusBarItemControlDataTemplate");
                    return Application.Current.FindResource(dataTemplateKey) as DataTemplate;
                }
                else if (viewModel is StatusBarCancelViewModel)
                {
                    ComponentResourceKey dataTemplateKey = new ComponentResourceKey(typeof(WpfStatusBar), "StatusBarItemCancelDataTemplate");
                    return Application.Current.FindResource(dataTemplateKey) as DataTemplate;
                }
                else if (viewModel is StatusBarProgressViewModel)
                {
                    ComponentResourceKey dataTemplateKey = new ComponentResourceKey(typeof(WpfStatusBar), "StatusBarItemProgressDataTemplate");
                    return Application.Current.FindResource(dataTemplateKey) as DataTemplate;
                }
            }

            // Also reached by a StatusBarPanelViewModel of a type none of the tests above match.
            return base.SelectTemplate(item, container);
        }
    }
}
