/*
 * Holds one selectable answer option of a screening question, exposing its text and selection
 * state with change notifications so a bound view follows both; Id and QuestionId are plain
 * settable values.
 */
namespace CalreTix.Core.Models.Bindable
{
    public class AnswerBindableModel : BindableBaseModel
    {
        private string _answer;
        private bool _isSelected;

        public string Answer
        {
            get => _answer;
            set
            {
                SetProperty(ref _answer, value);
                RaisePropertyChanged(nameof(Answer));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public string Id { get; set; }

        /// <summary>
        /// Ties the option back to its question; ScreenQuestionBindableModel copies it from the
        /// question's QuestionId when building options.
        /// </summary>
        public int QuestionId { get; set; }
    }
}
