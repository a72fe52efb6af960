using System.ComponentModel;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CommunityToolkit.Maui.Views;

namespace CalreTix.Core.Views.Popup
{
    /// <summary>
    /// What every popup does for its view model: forwards its lifecycle to the view model's hooks
    /// and closes once the view model sets IsClosePopup, handing back the view model's ReturData,
    /// else the PopupClear.ReturnData of the caller that opened it.
    /// </summary>
    public class BasePopup : CommunityToolkit.Maui.Views.Popup
    {
        private PopupClear _popupClear;

        public BasePopup()
        {
            Opened += OnOpened;
            Closed += (_, _) =>
            {
                ViewModel.ViewDisappearing();
                ViewModel.ViewDisappeared();
            };
        }

        public BaseViewModel ViewModel => (BaseViewModel)BindingContext;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            _popupClear = MauiServiceProvider.GetService<INavigationService>()?.PopupCancelToken;
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        private async void OnOpened(object sender, EventArgs e)
        {
            ViewModel.ViewAppearing();
            await ViewModel.Initialize();
            ViewModel.ViewAppeared();
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseViewModel.IsClosePopup) && ViewModel.IsClosePopup)
            {
                Close(GetResult());
            }
        }

        /// <summary>
        /// The result the popup closes with.
        /// </summary>
        protected virtual object GetResult() => ViewModel.ReturData ?? _popupClear?.ReturnData;
    }
}
