/*
 * Loads the FAQ categories for the current user's type, lists them, and navigates to the category
 * view when one is selected. Initialize marks the view busy and runs base initialization. It then
 * calls LoadFaqAsync, which resolves the user type from the profile service and asks the FAQ
 * service for the matching categories. A failed load either defers to token handling or clears the
 * list and shows an error alert.
 */
using System.Windows.Input;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Faqs;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels.Faq;

public class FaqViewModel(IColors colors, IFaqService faqService, IUserProfileService userProfileService, IServiceProvider serviceProvider) : BaseViewModel(colors, serviceProvider)
{
    private readonly IFaqService _faqService = faqService;
    private readonly IUserProfileService _userProfileService = userProfileService;
    private List<CategoryModel> _faqCategoryItem;
    private Command<CategoryModel> _selectedCategoryCommand;
    private readonly IColors _colors = colors;

    public string Header => LocalizationService.GetLocalizedString("FaqMenuTitle");

    public string HelpMessageText => LocalizationService.GetLocalizedString("FaqHelpMessage");
    public List<CategoryModel> FaqCategoryItems
    {
        get => _faqCategoryItem;
        set => SetProperty(ref _faqCategoryItem, value);
    }
    public Command<CategoryModel> SelectedCategoryCommand =>
        _selectedCategoryCommand ?? (_selectedCategoryCommand =
            new Command<CategoryModel>(selectedCategory => ExecuteSelectedCategory(selectedCategory)));
    public event EventHandler FaqItemsLoaded;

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
    /// IsHelpVisible is turned on only after loading, so the help icon appears once the attempt has
    /// finished, whether or not it succeeded, since LoadFaqAsync catches its own exceptions.
    /// </summary>
    public override async Task Initialize()
    {
        IsBusy = true;
        await base.Initialize();
        await LoadFaqAsync();
        IsHelpVisible = true;
        IsBusy = false;
    }

    /// <summary>
    /// Falls back to the literal UNKNOWN_USER_TYPE when the profile call fails, but returns null
    /// when HandleTokenRequiredException reports that it dealt with the error.
    /// </summary>
    private async Task<string> LoadProfileUserType()
    {
        var profileUserType = "UNKNOWN_USER_TYPE";
        try
        {
            var profile = await _userProfileService.GetUserProfileAsync("Retain", false, false);
            profileUserType = profile.UserType;
        }
        catch (Exception exception)
        {
            if (await HandleTokenRequiredException(exception))
                return null;
            Logger.LogException(exception);
        }
        return profileUserType;

    }

    private async Task LoadFaqAsync()
    {
        try
        {
            var profileUserType = await LoadProfileUserType();
            var faq = await _faqService.GetFaqAsync(profileUserType);
            FaqCategoryItems = faq?.Categories;
            // Workaround for an icon configuration issue
            foreach(var item in FaqCategoryItems ?? new List<CategoryModel>())
            {
                // The rename is applied in place on the returned models; a null category list is
                // replaced by an empty list here, so the loop runs zero times instead of throwing.
                if (item.Icon == "faq_contact")
                {
                    item.Icon = "faq_contacts";
                }
            }
        }
        catch (Exception exception)
        {
            if (await HandleTokenRequiredException(exception))
                return;
            // Outside token handling, the list is cleared and IsBusy reset before awaiting the
            // alert, so the busy indicator does not stay on behind the dialog.
            FaqCategoryItems = null;
            IsBusy = false;
            await ShowAlert(
                LocalizationService.GetLocalizedString("AlertError"),
                LocalizationService.GetLocalizedString("AlertErrorDescription"),
                exception);
        }
    }

    public override void ViewAppearing()
    {
        base.ViewAppearing();
        // Header is re-raised each time the view appears so its localized text is read again.
        RaisePropertyChanged("Header");
    }

    /// <summary>
    /// Unlike the category views, a reload here repeats the whole Initialize, fetching the profile
    /// and FAQ again.
    /// </summary>
    protected override async Task ReloadAsync()
    {
        await Initialize();
    }
    /// <summary>
    /// Raises FaqItemsLoaded with fresh empty event arguments for any subscriber.
    /// </summary>
    public void OnFaqCategoryItemChanged()
    {
        FaqItemsLoaded?.Invoke(this, new EventArgs());
    }
    private void ExecuteSelectedCategory(CategoryModel selectedCategory)
    {
        NavigationService.Navigate<FaqCategoryViewModel, CategoryModel>(selectedCategory);
    }


}
