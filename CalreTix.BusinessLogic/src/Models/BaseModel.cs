/*
 * Base for bindable models: OnPropertyChanged raises PropertyChanged with the calling member's
 * name, so setters can call it without arguments.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalreTix.BusinessLogic.Models
{
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
