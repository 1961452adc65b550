using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using BootstrapperApplication.Core;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// Offers the cultures of the culture model; the one selected when the window is confirmed is
    /// the dialog result.
    /// </summary>
    [Export(typeof(IViewModel))]
    [ExportMetadata("ViewModel", "LanguageSelectorWindow")]
    public sealed class LanguageSelectorViewModel : ViewModelBase, ILanguageSelectorViewModel
    {
        private CultureInfo selectedCulture;

        [Import]
        public IBootstrapperCultureModel CultureModel { get; set; }

        public IReadOnlyList<CultureInfo> Cultures { get; private set; }

        public CultureInfo SelectedCulture
        {
            get
            {
                return selectedCulture;
            }
            set
            {
                if (selectedCulture != value)
                {
                    selectedCulture = value;
                    OnPropertyChanged("SelectedCulture");
                }
            }
        }

        public CultureInfo DialogResult => SelectedCulture;

        /// <summary>
        /// Selects the user's own UI culture when it is offered, else the neutral culture.
        /// </summary>
        public void Init()
        {
            Cultures = CultureModel.Cultures.Select(temp => new CultureInfo(temp.Id)).ToList();
            OnPropertyChanged("Cultures");

            SelectedCulture = Cultures.FirstOrDefault(temp => temp.Name == CultureInfo.CurrentUICulture.Name)
                ?? Cultures.First(temp => temp.Name == CultureModel.NeutralCulture.Id);
        }
    }
}
