using System.ComponentModel;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// Base of the view models: change notification and the Visible flag, which starts false.
    /// </summary>
    public abstract class ViewModelBase : IViewModel
    {
        private bool visible;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    OnPropertyChanged("Visible");
                }
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
