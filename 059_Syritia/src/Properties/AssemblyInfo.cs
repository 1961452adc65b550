using System.Runtime.CompilerServices;
using System.Windows;

// The default styles of the controls stand in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
// The workspace layout and the merge of menus and toolbars are internal; the test project reaches them.
[assembly: InternalsVisibleTo("Syritia.Tests")]
