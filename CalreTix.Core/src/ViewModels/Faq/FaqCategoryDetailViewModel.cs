/*
 * Shows one FAQ question and its answer: Prepare stores the chosen question, and Answer and
 * QuestionText read from it, yielding null until a question is set. A reload only reruns the base
 * initialization and keeps the stored question.
 */
using CalreTix.BusinessLogic.Models.Faqs;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels.Faq;

public class FaqCategoryDetailViewModel(IColors colors, IServiceProvider serviceProvider) : BaseViewModel<QuestionModel>(colors, serviceProvider)
{
    public QuestionModel SelectedQuestion;
    private readonly IColors _colors = colors;
    public string Header => LocalizationService.GetLocalizedString("FaqMenuTitle");
    public string Answer => SelectedQuestion?.Answer;
    public string QuestionText => SelectedQuestion?.QuestionText;

    public override void Prepare(QuestionModel selectedQuestion)
    {
        SelectedQuestion = selectedQuestion;
    }

    protected override async Task ReloadAsync()
    {
        await base.Initialize();
    }
}
