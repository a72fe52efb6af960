using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.Views
{
    /// <summary>
    /// What every page does for its view model: binds it, forwards the page's lifecycle to the
    /// view model's hooks and routes the back button to its CloseCommand.
    /// </summary>
    public class BasePage : ContentPage
    {
        private bool _isPrepared;

        public BasePage(BaseViewModel viewModel)
        {
            ViewModel = viewModel;
            BindingContext = viewModel;
        }

        public BaseViewModel ViewModel { get; }

        /// <summary>
        /// A page that is returned to (IsAvoidReload) keeps its data; any other appearing loads it.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!_isPrepared)
            {
                _isPrepared = true;
                ViewModel.Prepare();
            }
            ViewModel.ViewAppearing();
            if (ViewModel.IsAvoidReload)
            {
                ViewModel.IsAvoidReload = false;
            }
            else
            {
                await ViewModel.Initialize();
            }
            ViewModel.ViewAppeared();
            await ViewModel.Checkdeeplink();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.ViewDisappearing();
            ViewModel.ViewDisappeared();
        }

        /// <summary>
        /// The view model's own CloseCommand, as the page's bindings find it: some view models
        /// declare one that hides the base's.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((System.Windows.Input.ICommand)((dynamic)ViewModel).CloseCommand)?.Execute(null);
            return true;
        }
    }
}
