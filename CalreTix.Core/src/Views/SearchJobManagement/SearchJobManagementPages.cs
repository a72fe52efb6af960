using System.ComponentModel;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.ViewModels.SearchJobManagement;

namespace CalreTix.Core.Views.SearchJobManagement;

// The page of each routed view model; BasePage does the work.

public class JobAlertsPage(JobAlertsViewModel viewModel) : BasePage(viewModel);

public class QuickApplyPage(QuickApplyViewModel viewModel) : BasePage(viewModel);

public class SavedJobPage(SavedJobViewModel viewModel) : BasePage(viewModel);

/// <summary>
/// The question controls' part: a radio answer chosen, a box ticked or cleared, and what is typed
/// into a question's text or date field go to the view model's answer handlers, which keep the
/// answers and enable Save & next once the mandatory ones are answered. A text or date question's
/// field is the answer that the view model keeps for it, empty until something is typed.
/// </summary>
public class ScreenQuestionsPage : BasePage
{
    private readonly ScreenQuestionsViewModel _questions;
    private bool _answering;

    public ScreenQuestionsPage(ScreenQuestionsViewModel viewModel) : base(viewModel)
    {
        _questions = viewModel;
        viewModel.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(ScreenQuestionsViewModel.ScreenQuestions))
            {
                Bind();
            }
        };
    }

    private void Bind()
    {
        foreach (var question in _questions.ScreenQuestions)
        {
            if (question.HasPlainText && question.ListOfAnswers.Count == 0)
            {
                _questions.UpdateSelectedAnswersFromTextFieldToBindableModel(question, string.Empty, false);
            }
            else if (question.HasDateSelector && question.ListOfAnswers.Count == 0)
            {
                _questions.UpdateSelectedAnswersFromDateSelectorToBindableModel(question, string.Empty, false);
            }
            foreach (var answer in question.ListOfAnswers)
            {
                answer.PropertyChanged -= OnAnswerChanged;
                answer.PropertyChanged += OnAnswerChanged;
            }
        }
    }

    private void OnAnswerChanged(object sender, PropertyChangedEventArgs e)
    {
        var answer = (AnswerBindableModel)sender;
        var question = _questions.ScreenQuestions.FirstOrDefault(q => q.ListOfAnswers.Contains(answer));
        if (_answering || question == null)
        {
            return;
        }
        // The handlers set the answers' values themselves, which must not answer again.
        _answering = true;
        if (e.PropertyName == nameof(AnswerBindableModel.IsSelected) && question.HasRadioButton && answer.IsSelected)
        {
            _questions.UpdateSelectedAnswersFromRadioButtonToBindableModel(answer);
        }
        else if (e.PropertyName == nameof(AnswerBindableModel.IsSelected) && question.HasCheckbox)
        {
            _questions.UpdateSelectedAnswersFromCheckboxToBindableModel(answer, answer.IsSelected);
        }
        else if (e.PropertyName == nameof(AnswerBindableModel.Answer) && question.HasPlainText)
        {
            _questions.UpdateSelectedAnswersFromTextFieldToBindableModel(question, answer.Answer, !string.IsNullOrEmpty(answer.Answer));
        }
        else if (e.PropertyName == nameof(AnswerBindableModel.Answer) && question.HasDateSelector)
        {
            _questions.UpdateSelectedAnswersFromDateSelectorToBindableModel(question, answer.Answer, !string.IsNullOrEmpty(answer.Answer));
        }
        _answering = false;
        Bind();
    }
}

public class SearchJobDetailFilterPage(SearchJobDetailFilterViewModel viewModel) : BasePage(viewModel);

public class SearchJobDetailPage(SearchJobDetailViewModel viewModel) : BasePage(viewModel);

public class SearchJobSetPage(SearchJobSetViewModel viewModel) : BasePage(viewModel);

