using CommunityToolkit.Mvvm.ComponentModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalreTix.Core.Models.Bindable
{
    /// <summary>
    /// Base for the bindable models, built on the toolkit's ObservableObject so that SetProperty
    /// and PropertyChanged are inherited.
    /// </summary>
    public abstract class BindableBaseModel : ObservableObject
    {
        protected BindableBaseModel()
        {
        }

        public Task RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            // Raises the event synchronously; the returned task is already complete.
            return Task.CompletedTask;
        }

        protected virtual bool RaiseAllPropertiesChanged()
        {
            // Does nothing here but return true; it only has an effect in derived classes that
            // override it.
            return true;
        }
    }
}
