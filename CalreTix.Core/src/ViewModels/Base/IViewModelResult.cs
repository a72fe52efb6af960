/*
 * A view model that also carries a settable TaskCompletionSource<object> for its result.
 */
namespace CalreTix.Core.ViewModels.Base
{
    public interface IViewModelResult<TResult> : IViewModel
    {
        TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }
}
