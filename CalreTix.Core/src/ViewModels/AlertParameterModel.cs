/*
 * Holds the title, message and two button captions that AlertPopUpViewModel.Prepare copies into
 * the popup.
 */
namespace CalreTix.Core.ViewModels
{
    public class AlertParameterModel
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
    }
}
