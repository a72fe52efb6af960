/*
 * Presents one FAQ category and its questions, opened by navigation with the chosen CategoryModel.
 * Prepare stores the category and raises change notices for the properties computed from it.
 * Tapping a question navigates to the detail view with that QuestionModel. On iOS, Prepare also
 * subscribes to every question's PropertyChanged and forwards IsSectionSelected changes as
 * SizeChangedEvent, until RemoveTheSizeChangedEvent detaches the same handler.
 */
using System.ComponentModel;
using System.Windows.Input;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Faqs;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels.Faq;

public class FaqCategoryViewModel(IColors colors, IServiceProvider serviceProvider) : BaseViewModel<CategoryModel>(colors, serviceProvider)
{
    private CategoryModel _selectedCategory;
    private Command<QuestionModel> _selectedQuestionCommand;
    private readonly IColors _colors = colors;
    public event EventHandler SizeChangedEvent;
    public CategoryModel SelectedCategory { get => _selectedCategory; set => SetProperty(ref _selectedCategory, value); }

    public string Icon => SelectedCategory?.Icon;
    public string Description => SelectedCategory?.Description;
    public string Header => SelectedCategory?.CategoryName;

    public List<QuestionModel> Questions => SelectedCategory?.Questions;

    public string HelpMessageText => LocalizationService.GetLocalizedString("FaqHelpMessage");

    /// <summary>
    /// A new Command is built on every read of this property; it opens the tooltip popup with the
    /// localized help text.
    /// </summary>
    public ICommand HelpIconClickCommand => new Command(async () =>
    {
        string helpMessageText = HelpMessageText;
        ToolTipViewParameterModel parameters = new (helpMessageText, false, true, false);
        await NavigationService.ShowPopupAsync<ToolTipPageViewModel>(toolTipVm =>
        {
            toolTipVm.Prepare(parameters);
        }, new PopupClear { ReturnData = ReturnButton.Close });

    });

    /// <summary>
    /// Created on first read and cached, so bindings keep receiving the same instance.
    /// </summary>
    public Command<QuestionModel> SelectedQuestionCommand =>
        _selectedQuestionCommand ?? (_selectedQuestionCommand =
            new Command<QuestionModel>(selectedCategory => ExecuteSelectedQuestionCommand(selectedCategory)));

    /// <summary>
    /// Header and Questions derive from SelectedCategory, so they are notified by name after it is
    /// set; any exception is logged and not rethrown, because an async void caller cannot observe
    /// it.
    /// </summary>
    public override async void Prepare(CategoryModel selectedCategory)
    {
        try
        {
            IsHelpVisible = true;
            SelectedCategory = selectedCategory;
            await RaisePropertyChanged("Questions");
            await RaisePropertyChanged("Header");
            // Subscribing only on iOS matches the platform check in RemoveTheSizeChangedEvent; a
            // null or empty question list subscribes nothing.
            if (DeviceInfo.Platform == DevicePlatform.iOS && SelectedCategory != null && SelectedCategory.Questions != null && SelectedCategory.Questions.Count > 0)
            {
                foreach (var question in SelectedCategory.Questions)
                {
                    question.PropertyChanged += Question_PropertyChanged;
                }
            }
        }
        catch (Exception exception)
        {
            Logger.Log(exception);
        }

    }

    /// <summary>
    /// Reads SelectedCategory without a null check, so it expects Prepare to have set a category;
    /// it must run to release the handlers added in Prepare.
    /// </summary>
    public void RemoveTheSizeChangedEvent()
    {
        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            var questions = SelectedCategory.Questions;
            if (questions != null && questions.Count > 0)
            {
                foreach (var question in questions)
                {
                    question.PropertyChanged -= Question_PropertyChanged;
                }
            }
        }
    }

    private void Question_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "IsSectionSelected")
        {
            SizeChangedEvent.Invoke(this, null);
        }
    }

    protected override async Task ReloadAsync()
    {
        await base.Initialize();
    }

    private void ExecuteSelectedQuestionCommand(QuestionModel selectedQuestion)
    {
        NavigationService.Navigate<FaqCategoryDetailViewModel, QuestionModel>(selectedQuestion);
    }
}
