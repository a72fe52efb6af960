/*
 * Wraps Shell.Current navigation so that view models move between pages by route. Each route is
 * the target view model's type name, and each parameter is keyed by its own type name.
 * Result-returning navigation relies on the shared CloseCompletionSource: Navigate with a TResult
 * installs a fresh source, pushes the page and waits, and a Close method later completes that
 * source with the page's result. The stack-clearing methods walk the navigation stack from the top
 * and set IsAvoidReload on the view models below, which steers whether a page reloads when it
 * reappears.
 */
using System.ComponentModel;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CommunityToolkit.Maui.Core;
using Microsoft.Extensions.DependencyInjection;

namespace CalreTix.Core.Services
{
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Holds the source awaited by the most recent result-returning Navigate, and the Close
        /// methods complete it. Only one pending result is reachable here at a time; Navigate saves
        /// the outer source and restores it afterwards.
        /// </summary>
        private TaskCompletionSource<object> CloseCompletionSource { get; set; }
        private IPopupService popupService;
        public NavigationService(IPopupService popupService)
        {
            this.popupService = popupService;
        }
        private Shell Navigation => Shell.Current;

        public PopupClear PopupCancelToken { get; set; }

        public Page CurrentPage()
        {
            return Navigation.CurrentPage;
        }

        public async Task Close<TViewModel, TResult>(TResult parameter) where TViewModel : class
        {
            var navigationParameters = new Dictionary<string, object> { { typeof(TResult).Name, parameter }, { "ReturnValue", true }, { "FromViewModel", typeof(TViewModel).Name } };

#pragma warning disable CS4014
            {
                // SetResult is queued on a separate task and not awaited, so whatever resumes the
                // waiting Navigate does not run inside this call. The back navigation starts
                // without waiting for it.
                Task.Factory.StartNew(() => { CloseCompletionSource.SetResult(parameter); });
            }
#pragma warning restore CS4014
            await Navigation.GoToAsync("..", navigationParameters);
        }

        /// <summary>
        /// The parameter reaches the target page under its type name; for example, a string
        /// parameter arrives under the key "String".
        /// </summary>
        public Task Navigate<TViewModel, TParameter>(TParameter parameter) where TViewModel : class
        {
            var navigationParameters = new Dictionary<string, object> { { typeof(TParameter).Name, parameter } };

            return Navigation.GoToAsync(typeof(TViewModel).Name, navigationParameters);
        }

        public Task Navigate<TViewModel>() where TViewModel : class
        {
            return Navigation.GoToAsync(typeof(TViewModel).Name);
        }

        /// <summary>
        /// ToArray makes a copy, so later pushes or removals do not change the returned array.
        /// </summary>
        public Page[] GetNavigationStack()
        {
            return Navigation.Navigation.NavigationStack.ToArray();
        }
        public async Task<bool> NavigateClear<TViewModel>() where TViewModel : class
        {
            bool pageFound = false;
            Page[] pagesListInStack = Navigation.Navigation.NavigationStack.ToArray();
            var pagesToRemove = new List<Page>();
            // Index 0, the root, is never examined or removed. Example: with the stack [Root, A,
            // B, C] and A bound to TViewModel, at C the view model of B is marked and C is queued.
            // At B, A is marked and B is queued in front, giving [B, C]. At A the root is not
            // marked, A matches and the loop stops, so B and C are removed and A shows without
            // reloading.
            for (int i = pagesListInStack.Length - 1; i > 0; i--)
            {
                if (i - 1 > 0)
                {
                    var previousViewModel = pagesListInStack[i - 1].BindingContext as BaseViewModel;
                    previousViewModel.IsAvoidReload = true;
                }

                if (pagesListInStack[i] != null && pagesListInStack[i].BindingContext is TViewModel)
                {
                    pageFound = true;
                    break;
                }
                else
                {
                    pagesToRemove.Insert(0, pagesListInStack[i]);
                }
            }
            // If no page in the stack is bound to TViewModel, the page is pushed first. The method
            // always reports false.
            if (!pageFound)
            {
                await Navigation.GoToAsync(typeof(TViewModel).Name);
            }
            // The pages go from the lowest up, under the pushed page or with the top one last, so
            // no page between (nor the root) is uncovered and appears on the way.
            pagesToRemove.ForEach(Navigation.Navigation.RemovePage);
            return false;
        }

        /// <summary>
        /// Walks the stack like NavigateClear, but marks the view models below for reload and
        /// removes each unmatched page at once, top first. If no page matches, every page above the
        /// root is removed and nothing is pushed.
        /// </summary>
        public Task<bool> NavigateClearWithReload<TViewModel>() where TViewModel : class
        {
            Page[] pagesListInStack = Navigation.Navigation.NavigationStack.ToArray();
            for (int i = pagesListInStack.Length - 1; i > 0; i--)
            {
                if (i - 1 > 0)
                {
                    var previousViewModel = pagesListInStack[i - 1].BindingContext as BaseViewModel;
                    previousViewModel.IsAvoidReload = false;
                }

                if (pagesListInStack[i] != null && pagesListInStack[i].BindingContext is TViewModel)
                {
                    break;
                }
                else
                {
                    Navigation.Navigation.RemovePage(pagesListInStack[i]);
                }
            }
            return Task.FromResult(false);
        }

        /// <summary>
        /// Saving the previous source lets result navigations nest: after the inner page closes,
        /// the outer waiting call gets its source back. WaitAsync with CancellationToken.None
        /// offers no way to stop waiting, so this returns only once a Close method completes the
        /// source.
        /// </summary>
        public async Task<TResult> Navigate<TViewModel, TResult>() where TViewModel : class
        {
            var previousSource = CloseCompletionSource;
            var closeSource = new TaskCompletionSource<object>();
            CloseCompletionSource = closeSource;
            await Navigation.GoToAsync(typeof(TViewModel).Name);
            var result = await closeSource.Task.WaitAsync(CancellationToken.None);
            CloseCompletionSource = previousSource;
            // A null result, or one of another type, yields default(TResult), which is null for a
            // reference type and 0 for int.
            if (result is TResult)
            {
                return (TResult)result;
            }
            return default(TResult);
        }

        /// <summary>
        /// Same as the parameterless overload, except that the parameter is passed to the target
        /// page keyed by its type name.
        /// </summary>
        public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter parameter) where TViewModel : class
        {
            var navigationParameters = new Dictionary<string, object> { { typeof(TParameter).Name, parameter } };


            var previousSource = CloseCompletionSource;
            var closeSource = new TaskCompletionSource<object>();
            CloseCompletionSource = closeSource;
            await Navigation.GoToAsync(typeof(TViewModel).Name, navigationParameters);
            var result = await closeSource.Task.WaitAsync(CancellationToken.None);
            CloseCompletionSource = previousSource;
            if (result is TResult)
            {
                return (TResult)result;
            }
            return default(TResult);
        }

        public async Task<bool> Close(IViewModel viewModel, CancellationToken cancellationToken = default)
        {
            try
            {
                var navigationParameters = new Dictionary<string, object> { { "ReturnValue", true }, { "ReturnFrom", viewModel.GetType().Name } };

                await Navigation.GoToAsync("..", navigationParameters);
                // After going back, the page now shown gets IsAvoidReload set when its binding
                // context is a BaseViewModel. Any exception during navigation turns into false.
                BaseViewModel? vm = Navigation.CurrentPage.BindingContext as BaseViewModel;
                if (vm != null)
                {
                    vm.IsAvoidReload = true;
                }

                return await Task.FromResult(true);
            }
            catch
            {
                return await Task.FromResult(false);
            }
        }

        /// <summary>
        /// Navigates without animation to the route named after TViewModel, passing ReturnValue. A
        /// navigation error gives false.
        /// </summary>
        public async Task<bool> CloseToRoot<TViewModel>() where TViewModel : class
        {
            try
            {
                var navigationParameters = new Dictionary<string, object> { { "ReturnValue", true } };

                await Navigation.GoToAsync(typeof(TViewModel).Name, false, navigationParameters);

                return await Task.FromResult(true);
            }
            catch
            {
                return await Task.FromResult(false);
            }
        }
        /// <summary>
        /// The awaiting caller gets the result once the page is gone, so that it can navigate on
        /// from the page it returned to.
        /// </summary>
        public async Task<bool> Close<TResult>(IViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            // The source is captured before navigating and completed in finally, so the waiting
            // caller is released with the result whether GoToAsync succeeds or throws.
            var completionSource = CloseCompletionSource;
            try
            {
                var navigationParameters = new Dictionary<string, object> { { typeof(TResult).Name, result }, { "ReturnValue", true }, { "ReturnFrom", viewModel.GetType().Name } };

                await Navigation.GoToAsync("../", navigationParameters);

                return await Task.FromResult(true);
            }
            catch
            {
                return await Task.FromResult(false);
            }
            finally
            {
#pragma warning disable CS4014
                Task.Factory.StartNew(() => { completionSource.SetResult(result); });
#pragma warning restore CS4014
            }
        }
        /// <summary>
        /// Unlike Close with IViewModelResult, this queues completion of the source before the back
        /// navigation starts. It returns the given result whether navigation succeeds or fails.
        /// </summary>
        public async Task<TResult> CloseModelPage<TResult>(IViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            try
            {
                var navigationParameters = new Dictionary<string, object> { { typeof(TResult).Name, result }, { "ReturnValue", true }, { "ReturnFrom", viewModel.GetType().Name } };

#pragma warning disable CS4014
                Task.Factory.StartNew(() => { CloseCompletionSource.SetResult(result); });
#pragma warning restore CS4014
                await Navigation.GoToAsync("..", navigationParameters);
                return result;
            }
            catch
            {
                return result;
            }
        }
        public async Task<bool> CloseCurrentPage(CancellationToken cancellationToken = default)
        {
            await Microsoft.Maui.Controls.Shell.Current.GoToAsync("..");
            return await Task.FromResult(true);
        }


        /// <summary>
        /// The PopupClear is stored in PopupCancelToken before the popup is shown, so it is
        /// readable through this service while the popup is open.
        /// </summary>
        public async Task<object> ShowPopupAsync<TViewModel>(Action<TViewModel>? onPresenting, PopupClear popupClear, CancellationToken token = default) where TViewModel : INotifyPropertyChanged
        {
            this.PopupCancelToken = popupClear;
            return await popupService.ShowPopupAsync<TViewModel>(onPresenting, token);
        }
    }
}
