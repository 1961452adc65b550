/*
 * Provides a WPF DocumentPaginator, the type that printing calls such as PrintDialog.PrintDocument
 * take.
 */
using System.Windows.Documents;

namespace BootstrapperApplication.UI
{
    public interface IPrintProvider
    {
        DocumentPaginator DocumentPaginator { get; }
    }
}
