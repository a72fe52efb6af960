namespace CalreTix.Core.ViewModels.Base;

/// <summary>
/// A view model that takes a parameter and hands a result back to the screen that opened it.
/// </summary>
public interface IViewModel<in TParameter, TResult> : IViewModel<TParameter>, IViewModelResult<TResult>
{
}
