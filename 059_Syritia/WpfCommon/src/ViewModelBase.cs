namespace Syritia.WpfCommon
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// The base of view models: it tells bound views about changed properties and is disposed with its view.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Gets whether the view model was disposed.</summary>
        public bool IsDisposed { get; private set; }

        /// <summary>Tells the views that a property changed.</summary>
        public void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            this.IsDisposed = true;
        }
    }
}
