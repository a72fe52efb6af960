/*
 * Lifecycle hooks a view model exposes: preparation, async initialization, appear and disappear
 * callbacks, and return handling.
 */
namespace CalreTix.Core.ViewModels.Base;

public interface IViewModel
{
    void Prepare();

    void ViewAppearing();

    void ViewAppeared();

    Task Initialize();

    void ViewDisappearing();

    void ViewDisappeared();

    void OnReturn(object sender, ReturnEventArgs e);

    object ReturData { get; set; }
}
