/*
 * Loads the screening questions for one job and tracks the user's answers to them. Prepare stores
 * the job and country code, builds the Save and Next button model wired to SaveAndNextCommand, and
 * then awaits InitData. InitData fetches the questions, wraps each one in a bindable model, counts
 * the mandatory ones and sets the button type. The view calls the Update… methods as answers
 * change; each one edits the bindable answers and then runs IsMandatoryQuestionsAnswered. That
 * check rebuilds _selectedAnswers and switches the button between orange and disabled. SaveAndNext
 * passes that cached _selectedAnswers list to the quick-apply page, so the list is only as fresh
 * as the last check.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
namespace CalreTix.Core.ViewModels.SearchJobManagement;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Graphics;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Services.Interfaces;
using System.Collections.ObjectModel;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.SearchJobManagement;

public partial class ScreenQuestionsViewModel(IColors colors,
   ISearchJobService searchJobService,
   IServiceProvider serviceProvider) : BaseViewModel<Tuple<JobDetailsModel, string>, bool>(colors, serviceProvider)
{
    private readonly IColors _colors = colors;
    private readonly ISearchJobService _searchJobService = searchJobService;
    /// <summary>
    /// The job set in Prepare; SaveAndNext writes NavigatingPage back onto it before it is passed
    /// on.
    /// </summary>
    private JobDetailsModel _jobItem;
    private string _countryCode;
    private static string greyColor = "#ABABAB";
    private static string primaryOrangeColor = "#C25700";
    [ObservableProperty]
    private MivarexButtonControlBlockModel mivarexButtonControlBlockModelVm;
   
    private string _applyingJobDescription;
    public string ApplyingJobDescription
    {
        get => _applyingJobDescription;
        set => SetProperty(ref _applyingJobDescription, value);
    }

    /// <summary>
    /// Starts grey; no code here changes it, and InitData only raises a change notification for it.
    /// </summary>
    private Color _applyButtonColor = Color.FromArgb(greyColor);
    public Color ApplyButtonColor
    {
        get => _applyButtonColor;
        set => SetProperty(ref _applyButtonColor, value);
    }

    public string SaveAndNextButtonName =>
        LocalizationService.GetLocalizedString("SaveAndNext");

    private ObservableCollection<ScreenQuestionBindableModel> _screenQuestions = new ObservableCollection<ScreenQuestionBindableModel>();
    public ObservableCollection<ScreenQuestionBindableModel> ScreenQuestions
    {
        get => _screenQuestions;
        set
        {
            SetProperty(ref _screenQuestions, value);
            RaiseAllPropertiesChanged();
        }
    }
    
    /// <summary>
    /// The number of questions that count as mandatory, set by InitData from
    /// GetMandatoryQuestionsCount; IsMandatoryQuestionsAnswered compares against it.
    /// </summary>
    private int _mandatoryQuesCount;
    public int MandatoryQuesCount
    {
        get { return _mandatoryQuesCount; }
        set { SetProperty(ref _mandatoryQuesCount, value); }
    }

    /// <summary>
    /// Rebuilds _selectedAnswers as a side effect, so every call also refreshes the list that
    /// SaveAndNext sends on.
    /// </summary>
    public bool IsMandatoryQuestionsAnswered()
    {
        int _mandatoryCount = 0;
        _selectedAnswers = GetSelectedQuestionAnswers();

        if (_selectedAnswers is { })
        {
            if (_selectedAnswers.Exists(x => x.IsMandatory == true))
            {
                // Only answers with a non-empty value get into _selectedAnswers, so this counts
                // the mandatory questions that actually have an answer.
                var _mandatoryList = _selectedAnswers.Where(x => x.IsMandatory == true)?.ToList();
                if (_mandatoryList is { })
                {
                    if (_mandatoryList.Count > -1)
                    {
                        _mandatoryCount = _mandatoryList.Count;
                    }
                }
            }
        }

        // Example: two mandatory questions with one answered gives 1 against 2, so the result is
        // false. With no mandatory questions at all, 0 equals 0 and the result is true.
        return _selectedAnswers is {} && _mandatoryCount == MandatoryQuesCount;
    }

    public string Header =>  LocalizationService.GetLocalizedString("ScreenQuestionTitle");

    public NavigationPages NavigatingPage { get; set; }

    /// <summary>
    /// The button model is built before InitData runs, because InitData only sets ButtonType when
    /// the model exists. Its command is the lazily created SaveAndNextCommand.
    /// </summary>
    public override async void Prepare(Tuple<JobDetailsModel, string> tuple)
    {
        MivarexButtonControlBlockModelVm = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger)
        {
            ButtonName = LocalizationService.GetLocalizedString("SaveAndNext"),
            PrimaryButtonTapCommand = SaveAndNextCommand,
            ButtonType = ButtonType.PrimaryOrangeButton
        };
        Logger.Log("Enter", nameof(Prepare));
        // Item1 is the job, Item2 is the country code used for the question lookup.
        NavigatingPage = tuple.Item1.NavigatingPage;
        _jobItem = tuple.Item1;
        _countryCode = tuple.Item2;
        ApplyingJobDescription = _jobItem.JobTitle;
        await InitData(_jobItem, _countryCode);
        Logger.Log("Exit", nameof(Prepare));
    }

    protected override async Task ReloadAsync()
    {
        Logger.Log("Enter", nameof(ReloadAsync));
        await Initialize();
        Logger.Log("Exit", nameof(ReloadAsync));
    }

    /// <summary>
    /// Loads questions into ScreenQuestions, recounts MandatoryQuesCount and enables or disables
    /// the button to match. IsBusy is always cleared in finally.
    /// </summary>
    private async Task InitData(JobDetailsModel jobItem, string countryCode)
    {
        Logger.Log("Enter", nameof(InitData));
        IsBusy = true;
        try
        {
            // Clearing first keeps a repeated load from adding the questions twice.
            ScreenQuestions.Clear();
            JobQuestionsResponse response;
            // A null job is sent as an empty job id rather than skipped.
            response = await _searchJobService.GetSearchJobQuestionsAsync(jobItem != null ? jobItem.JobItemId : string.Empty, countryCode);
            // Holds only when the response and its question list are non-null and the list is
            // non-empty. Otherwise ScreenQuestions stays empty and the button keeps the type set
            // in Prepare.
            if (response is { ScreenQuestionModels.Count: > 0 })
            {
                List<ScreenQuestionBindableModel> screenQuestionBindableModels = new List<ScreenQuestionBindableModel>();
                foreach (ScreenQuestionModel questionData in response.ScreenQuestionModels)
                {
                    screenQuestionBindableModels.Add(new ScreenQuestionBindableModel { Item = questionData });
                }

                foreach (var bindableModel in screenQuestionBindableModels)
                {
                    ScreenQuestions.Add(bindableModel);
                }

                // The count must come after the questions are added, because it reads
                // _screenQuestions.
                MandatoryQuesCount = GetMandatoryQuestionsCount();

                if (MivarexButtonControlBlockModelVm is { })
                {
                    if (IsMandatoryQuestionsAnswered())
                    {
                        MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                    }
                    else
                    {
                        MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                    }
                }
            }

            await RaisePropertyChanged(nameof(ScreenQuestions));
            await RaisePropertyChanged(nameof(MandatoryQuesCount));
            await RaisePropertyChanged(nameof(ApplyButtonColor));
            IsBusy = false;
        }
        catch (CustomHttpRequestException customHttpRequestException)
        {
            // When the token handler takes the exception, the method returns early without logging
            // it or showing the error view. The finally block still runs.
            if (await HandleTokenRequiredException(customHttpRequestException))
            {
                return;
            }
            Logger.LogException(customHttpRequestException, string.Empty);
            // Any other HTTP failure is logged and shown in the error view; general exceptions
            // further down are only logged.
            ShowErrorView(customHttpRequestException);
        }
        catch (Exception ex)
        {
            IsBusy = false;
            if (await HandleTokenRequiredException(ex))
            {
                return;
            }
            Logger.Log(ex);
        }
        finally
        {
            Logger.Log("Exit", nameof(InitData));
            IsBusy = false;
        }
    }
    public ICommand SaveAndNextCommand => _saveAndNextCommand ??= new Command(async () => { await SaveAndNext(); });
    private ICommand _saveAndNextCommand;
    /// <summary>
    /// Sends the job, the cached answers and the country code to QuickApplyViewModel and waits for
    /// its boolean result.
    /// </summary>
    private async Task SaveAndNext()
    {
        try
        {
            // IsButtonTapped blocks a second navigation while the first is still awaited; finally
            // clears it again.
            if (!IsButtonTapped)
            {
                IsButtonTapped = true;
                _jobItem.NavigatingPage = NavigatingPage;
                // _selectedAnswers is not rebuilt here. It holds whatever the most recent
                // IsMandatoryQuestionsAnswered call produced.
                var result = await NavigationService.Navigate<QuickApplyViewModel, Tuple<JobDetailsModel, List<QuestionAnswer>, string>, bool>(new Tuple<JobDetailsModel, List<QuestionAnswer>, string>(_jobItem, _selectedAnswers, _countryCode));
                // A true result closes this page and then sets IsJobAppliedSuccess; a false result
                // leaves the user on the page.
                if (result)
                {
                    await NavigationService.Close(this);
                    IsJobAppliedSuccess = true;
                }
            }
        }
        catch (Exception ex)
        {
            IsButtonTapped = false;
            Logger.LogException(ex, string.Empty);
        }
        finally
        {
            IsButtonTapped = false;
        }
    }

    /// <summary>
    /// Counts questions that are mandatory and have one of the four input kinds.
    /// </summary>
    public int GetMandatoryQuestionsCount()
    {
        int mandatoryCount = 0;

        List<ScreenQuestionBindableModel> list = _screenQuestions.ToList().FindAll(q =>
        {
            // A null Mandatory value counts as mandatory, and "Yes" matches in any letter case. A
            // question with none of the four input flags is never counted.
            return (q.Item.Mandatory is null || q.Item.Mandatory.ToLower() == "yes") && (q.HasRadioButton || q.HasCheckbox || q.HasPlainText || q.HasDateSelector);
        });

        if (list.Count > 0)
        {
            mandatoryCount = list.Count;
        }
        return mandatoryCount;
    }


    /// <summary>
    /// Shared between IsMandatoryQuestionsAnswered, which fills it, and SaveAndNext, which sends it
    /// on.
    /// </summary>
    List<QuestionAnswer> _selectedAnswers = new();

    /// <summary>
    /// Builds one QuestionAnswer per question that has an answer, keyed by the question's EditType
    /// in any letter case. Unanswered questions are left out. So are questions with a null or
    /// unmatched EditType, because no case matches them.
    /// </summary>
    public List<QuestionAnswer> GetSelectedQuestionAnswers()
    {
        Logger.Log("Enter", nameof(GetSelectedQuestionAnswers));

        List<QuestionAnswer> answers = new();
        foreach (ScreenQuestionBindableModel question in _screenQuestions)
        {
            QuestionAnswer answerModel = new QuestionAnswer();
            answerModel.Question = question.Item.Question;

            switch (question.Item.EditType?.ToLower())
            {
                // Example: selected answers "A" and "C" become the single answer "A, C"; with
                // nothing selected the question is skipped.
                case "multi-select":
                    string multiSelectAnswers = GetMultiTypeSelectedAnswers(question);
                    if (string.IsNullOrEmpty(multiSelectAnswers)) break;
                    if (question.Item.Mandatory == null || question.Item.Mandatory.ToLower() == "yes")
                    {
                        answerModel.IsMandatory = true;
                    }
                    else
                    {
                        answerModel.IsMandatory = false;
                    }
                    answerModel.Answer = multiSelectAnswers;
                    answers.Add(answerModel);
                    break;
                case "radio button":
                case "multiple choice":
                case "single-select":
                    // Only the first selected answer is used; the radio-button update keeps at
                    // most one selected per question.
                    AnswerBindableModel ? selectedAnswer = question.ListOfAnswers.FirstOrDefault(ans => ans.IsSelected);
                    if (selectedAnswer is null) break;
                    if (question.Item.Mandatory == null || question.Item.Mandatory.ToLower() == "yes")
                    {
                        answerModel.IsMandatory = true;
                    } else
                    {
                        answerModel.IsMandatory = false;
                    }
                    answerModel.Answer = selectedAnswer.Answer;
                    answers.Add(answerModel);
                    break;
                case "freetext":
                case "open text":
                    // The text and date updates replace ListOfAnswers with one entry, so this
                    // reads that entry. Empty text counts as unanswered whatever its IsSelected
                    // value is.
                    AnswerBindableModel ? freeTextSelectedAnswer = question.ListOfAnswers.FirstOrDefault(ans => !string.IsNullOrEmpty(ans.Answer));
                    if (freeTextSelectedAnswer is null) break;
                    if (question.Item.Mandatory is null || question.Item.Mandatory.ToLower() == "yes")
                    {
                        answerModel.IsMandatory = true;
                    }
                    else
                    {
                        answerModel.IsMandatory = false;
                    }
                    answerModel.Answer = freeTextSelectedAnswer.Answer;
                    answers.Add(answerModel);
                    break;
                case "date":
                    // Date answers follow the same rule as free text: the first non-empty value,
                    // and an empty one counts as unanswered.
                    AnswerBindableModel? dateSelectedAnswer = question.ListOfAnswers.FirstOrDefault(ans => !string.IsNullOrEmpty(ans.Answer));
                    if (dateSelectedAnswer is not null)
                    {
                        if (question.Item.Mandatory is null || question.Item.Mandatory.ToLower() == "yes")
                        {
                            answerModel.IsMandatory = true;
                        }
                        else
                        {
                            answerModel.IsMandatory = false;
                        }
                        answerModel.Answer = dateSelectedAnswer.Answer;
                        answers.Add(answerModel);
                    }
                    break;
            }
        }

        Logger.Log("Exit", nameof(GetSelectedQuestionAnswers));
        return answers;
    }

    /// <summary>
    /// Joins the Answer of each selected option in list order, separated by ", ", and returns an
    /// empty string when none is selected.
    /// </summary>
    private string GetMultiTypeSelectedAnswers(ScreenQuestionBindableModel question)
    {
        Logger.Log("Enter", nameof(GetMultiTypeSelectedAnswers));
        string multiTypeSelectedAnswers = "";
        foreach (AnswerBindableModel answer in question.ListOfAnswers)
        {
            if (answer.IsSelected)
            {
                if (!string.IsNullOrEmpty(multiTypeSelectedAnswers))
                {
                    multiTypeSelectedAnswers += ", ";
                }
                multiTypeSelectedAnswers += answer.Answer;
            }
        }
        Logger.Log("Exit", nameof(GetMultiTypeSelectedAnswers));
        return multiTypeSelectedAnswers;
    }

    public bool IsJobAppliedSuccess { get; set; }
    
    public async Task CloseWithJobAppliedResult()
    {
        Logger.Log("Enter", nameof(CloseWithJobAppliedResult));
        await NavigationService.Close(this);
        Logger.Log("Exit", nameof(CloseWithJobAppliedResult));
    }

    /// <summary>
    /// Gives single-choice behaviour within the question whose id matches. The matching answer id
    /// is selected, every other answer of that question is cleared, and the button state is
    /// rechecked.
    /// </summary>
    public void UpdateSelectedAnswersFromRadioButtonToBindableModel(AnswerBindableModel? answerBindableModel)
    {
        if (answerBindableModel is {})
        {
            foreach (ScreenQuestionBindableModel question in _screenQuestions)
            {
                if (question.Item.QuestionId == answerBindableModel.QuestionId)
                {
                    foreach (var answer in question.ListOfAnswers)
                    {
                        if (answer.Id == answerBindableModel.Id)
                        {
                            // The button state is recomputed only on the matched answer, after it
                            // is selected. Answers later in the same list are cleared afterwards,
                            // so the check can see them still selected.
                            answer.IsSelected = true;
                            if (MivarexButtonControlBlockModelVm is { })
                            {
                                if (IsMandatoryQuestionsAnswered())
                                {
                                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                                }
                                else
                                {
                                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                                }
                            }
                            else
                            {
                                MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                            }
                        }
                        else
                        {
                            answer.IsSelected = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the first answer with a matching Id across all questions and sets or clears it. It
    /// then rechecks the button and returns, so it never looks at the QuestionId.
    /// </summary>
    public void UpdateSelectedAnswersFromCheckboxToBindableModel(AnswerBindableModel? answerBindableModel, bool isSelected)
    {
        if (answerBindableModel is {})
        {
            foreach (ScreenQuestionBindableModel question in _screenQuestions)
            {
                foreach (var answer in question.ListOfAnswers)
                {
                    if (answer.Id == answerBindableModel.Id)
                    {
                        answer.IsSelected = isSelected;
                        if (MivarexButtonControlBlockModelVm is { })
                        {
                            if (IsMandatoryQuestionsAnswered())
                            {
                                MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                            }
                            else
                            {
                                MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                            }
                        }
                        
                        return;
                    }
                }
            }
        }
    }

    public void UpdateSelectedAnswersFromTextFieldToBindableModel(ScreenQuestionBindableModel? bindableData, string text, bool isSelected)
    {
        if (bindableData is {})
        {
            // Replaces the whole answer list with one entry holding the typed text, so earlier
            // text is dropped. The new entry has no Id or QuestionId set here.
            bindableData.ListOfAnswers = new List<AnswerBindableModel>
            {
                new AnswerBindableModel { Answer = text, IsSelected = isSelected }
            };

            if (MivarexButtonControlBlockModelVm is { })
            {
                if (IsMandatoryQuestionsAnswered())
                {
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                }
                else
                {
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                }
            }
        } 
    }
    
    public void UpdateSelectedAnswersFromDateSelectorToBindableModel(ScreenQuestionBindableModel? bindableData, string date, bool isSelected)
    {
        if (bindableData is {})
        {
            // Same replace-then-recheck pattern as the text field. The date string is stored as
            // given, and an empty string counts as unanswered when answers are gathered.
            bindableData.ListOfAnswers = new List<AnswerBindableModel>
            {
                new AnswerBindableModel { Answer = date, IsSelected = isSelected }
            };

            if (MivarexButtonControlBlockModelVm is { })
            {
                if (IsMandatoryQuestionsAnswered())
                {
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                }
                else
                {
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                }
            }
        } 
    }
}
