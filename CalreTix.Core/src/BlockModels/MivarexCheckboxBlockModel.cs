/*
 * Turns a form checkbox into the driver for other fields on the onboarding form. Toggling it
 * through the command or the IsCheckboxSelected property mirrors the state into IsChecked. Based
 * on MappingField, it then shows or hides dependent controls in another step of the shared
 * OnboardingFormViewModel. Which controls those are is read from the "EnableField" or "IsChecked"
 * entries of ResInterfaceList. Every dependent control takes its visibility, and mostly its
 * editability, straight from IsChecked, so IsChecked must be updated before the dependent-field
 * methods run.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Enums;
using Window = CalreTix.Core.Enums.Window;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.Onboarding;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels;

public partial class MivarexCheckboxBlockModel : BaseBlockModel
{
    [ObservableProperty]
    private string checkBoxText;

    [ObservableProperty]
    private bool isInfoIconVisible;

    [ObservableProperty]
    private string infoPopupMessage;

    /// <summary>
    /// Backing value for IsCheckboxSelected; kept apart from the base IsChecked, which the setter
    /// keeps in step with it.
    /// </summary>
    private bool _isCheckboxSelected;
    private readonly OnboardingFormViewModel _onboardingFormViewModel;
    private readonly INavigationService _navigationService;

    public ICommand CheckboxClickCommand { get; set; }

    /// <summary>
    /// The setter does nothing when the value is unchanged, so re-assigning the same state neither
    /// re-toggles dependent fields nor fires CheckboxClickCommand twice.
    /// </summary>
    public bool IsCheckboxSelected
    {
        get => _isCheckboxSelected;

        set
        {
            if (_isCheckboxSelected != value)
            {
                SetProperty(ref _isCheckboxSelected, value);
                RaisePropertyChanged(nameof(IsChecked));

                // IsChecked is set before the dependent-field calls below because each of them
                // reads IsChecked to decide visibility.
                IsChecked = _isCheckboxSelected;

                if (MappingField == "hasDisability" || MappingField == "RequiredTransfer")
                {
                    EnableDisabilityDegreeDependField();
                }
                else if (MappingField == "haveAncestorsWithDisabilities")
                {
                    EnableDependentFieldsOfAncestor();
                }

                // Runs last, after dependent fields already reflect the new state; a null command
                // is skipped.
                CheckboxClickCommand?.Execute(null);
            }
        }
    }

    public MivarexCheckboxBlockModel(OnboardingFormViewModel onboardingFormViewModel, INavigationService navigationService
        , ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
    {
        _onboardingFormViewModel = onboardingFormViewModel;
        _navigationService = navigationService;
    }
    public ICommand CheckBoxSelected { get; set; }
    /// <summary>
    /// A new Command is built on every get; it flips the state. Starting from false, IsChecked
    /// becomes true and then IsCheckboxSelected becomes true, which passes the change check and
    /// runs the dependent-field logic.
    /// </summary>
    public ICommand CheckBoxSelectedCommand
    {
        get { return new Command(() =>
        {

            IsChecked = !IsCheckboxSelected;
            IsCheckboxSelected = !IsCheckboxSelected;
        }); }
    }

    /// <summary>
    /// Opens a tooltip popup showing InfoPopupMessage; the message is captured when the command
    /// runs, not when the getter is read.
    /// </summary>
    public ICommand InfoIconClickCommand
    {
        get
        {
            return new Command(async () =>
            {
                var param = new ToolTipViewParameterModel(InfoPopupMessage);
                await _navigationService.ShowPopupAsync<ToolTipPageViewModel>(
                    (viewModel) =>
                    {
                        // Prepare hands the tooltip its message before the popup is shown.
                        viewModel.Prepare(param);
                    },
                    new PopupClear { ReturnData = ReturnButton.Ok }
                    , CancellationToken.None);
            });
        }
    }

    public override void UpdateProperies()
    {
        base.UpdateProperies();
    }

    /// <summary>
    /// Dependent fields for "hasDisability" and "RequiredTransfer" live in the DisabilitiesDetails
    /// step, found by WindowNo; with no view model, no such step or an empty field list, nothing
    /// changes.
    /// </summary>
    public void EnableDisabilityDegreeDependField()
    {
        if (_onboardingFormViewModel != null)
        {
            var fieldsInfo = _onboardingFormViewModel.Steps.Where(x => x.WindowNo == (int)Window.DisabilitiesDetails).FirstOrDefault();
            if (fieldsInfo != null && fieldsInfo.Fields != null && fieldsInfo.Fields.Count > 0)
            {
                if (MappingField == "hasDisability")
                {
                    HasDisabilityDependField(fieldsInfo);
                }
                else if (MappingField == "RequiredTransfer")
                {
                    RequiredTranferDependeField(fieldsInfo);
                }
            }
        }
    }

    /// <summary>
    /// Expects the "EnableField" action to be a comma-separated pair: entry 0 is the radio group's
    /// MappingField, entry 1 the citations control's. For an action "a,b", the field mapped "a"
    /// must be a radio button group to be touched, while "b" may be any control.
    /// </summary>
    public void HasDisabilityDependField(OnboardingStepBindableModel currentWindowData)
    {
        if (ResInterfaceList != null && ResInterfaceList.Count > 0)
        {
            if (ResInterfaceList.Exists(x => x.Type == "EnableField"))
            {
                var controlResInterface = ResInterfaceList.Find(x => x.Type == "EnableField").Action;
                if (!string.IsNullOrEmpty(controlResInterface))
                {
                    var dependentFields = controlResInterface.Split(',');

                    var disabilityGroup = currentWindowData.Fields.Where(x => x.MappingField == dependentFields[0]).FirstOrDefault();
                    if (disabilityGroup != null && disabilityGroup is MivarexRadioButtonGroupBlockModel)
                    {
                        var radioButtonGroup = (MivarexRadioButtonGroupBlockModel)disabilityGroup;
                        radioButtonGroup.IsVisible = IsChecked;
                        radioButtonGroup.IsEditable = IsChecked;
                        // The radio options are rebuilt from the group's StaticData each time the
                        // checkbox changes. GroupName is set to the group's own MappingField,
                        // which keeps its buttons in one selection group.
                        radioButtonGroup.DataSource = new System.Collections.ObjectModel.ObservableCollection<StaticData>(radioButtonGroup.StaticData);
                        radioButtonGroup.GroupName = radioButtonGroup.MappingField;
                    }

                    var citationsControl = currentWindowData.Fields.Where(x => x.MappingField == dependentFields[1]).FirstOrDefault();
                    if (citationsControl != null)
                    {
                        citationsControl.IsVisible = IsChecked;
                        citationsControl.IsEditable = IsChecked;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Here the "EnableField" action is a single MappingField naming a date picker in the same
    /// step.
    /// </summary>
    public void RequiredTranferDependeField(OnboardingStepBindableModel currentWindowData)
    {
        if (ResInterfaceList != null && ResInterfaceList.Count > 0)
        {
            if (ResInterfaceList.Exists(x => x.Type == "EnableField"))
            {
                var dependentFieldMappingId = ResInterfaceList.Find(x => x.Type == "EnableField").Action;
                if (!string.IsNullOrEmpty(dependentFieldMappingId))
                {
                    var dependentControl = currentWindowData.Fields.Where(x => x.MappingField == dependentFieldMappingId).FirstOrDefault();
                    if (dependentControl != null)
                    {
                        var transferDateControl = (MivarexDatePickerBlockModel)dependentControl;
                        transferDateControl.IsVisible = IsChecked;
                        transferDateControl.IsEditable = IsChecked;
                        // Refreshing the picker matters because its UpdateProperies returns early
                        // while hidden; once visible, it rebuilds the placeholder and re-parses
                        // Text into a date.
                        transferDateControl.UpdateProperies();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles "haveAncestorsWithDisabilities" by toggling two ancestor-info buttons in the
    /// Foreigners step. The MappingField check is repeated in the condition, so calling this from
    /// another checkbox changes nothing.
    /// </summary>
    public void EnableDependentFieldsOfAncestor()
    {
        if (_onboardingFormViewModel != null)
        {
            var fieldsInfo = _onboardingFormViewModel.Steps.Where(x => x.WindowNo == (int)Window.Foreigners).FirstOrDefault();
            if (fieldsInfo != null && fieldsInfo.Fields != null && fieldsInfo.Fields.Count > 0 && MappingField == "haveAncestorsWithDisabilities" && ResInterfaceList != null && ResInterfaceList.Count > 0)
            {
                if (ResInterfaceList.Exists(x => x.Type == "IsChecked"))
                {
                    var chkInInterfaceList = ResInterfaceList.Find(x => x.Type == "IsChecked").Action;
                    if (!string.IsNullOrEmpty(chkInInterfaceList))
                    {
                        // The IsChecked action is split on "$MIVAREX$"; entries 1 and 2 hold the field
                        // numbers (No, not MappingField) of the two ancestor buttons, so the
                        // action needs at least three parts.
                        var chkAnscetorMappingFieldId1 = chkInInterfaceList.Split("$MIVAREX$", StringSplitOptions.None)[1];
                        var chkAnscetorMappingFieldId2 = chkInInterfaceList.Split("$MIVAREX$", StringSplitOptions.None)[2];

                        // Buttons are matched by their No field turned to string, not by
                        // MappingField.
                        var chkAnscetorsInfoCheck1 = fieldsInfo.Fields.Where(x => x.No.ToString() == chkAnscetorMappingFieldId1).FirstOrDefault();

                        if (chkAnscetorsInfoCheck1 != null && chkAnscetorsInfoCheck1 is MivarexButtonControlBlockModel)
                        {
                            var chkAnscetorsInfoButton = (MivarexButtonControlBlockModel)chkAnscetorsInfoCheck1;
                            // Unchecking discards entered ancestor data: the button's ArrayData is
                            // emptied and it returns to the dashed style. The shared
                            // "ancestorsDetails" field's data is also cleared.
                            if (!IsChecked)
                            {
                                if (chkAnscetorsInfoButton.ArrayData != null && chkAnscetorsInfoButton.ArrayData.Count > 0)
                                {
                                    chkAnscetorsInfoButton.ArrayData = [];
                                    chkAnscetorsInfoButton.ButtonType = ButtonType.DashedBorderButton;
                                }
                                var ancestordetailFields = fieldsInfo.Fields.Find(x => x.MappingField == "ancestorsDetails");
                                if (ancestordetailFields != null && ancestordetailFields.ArrayData != null && ancestordetailFields.ArrayData.Count > 0)
                                {
                                    ancestordetailFields.ArrayData = [];
                                }
                            }
                            // The button follows the checkbox's visibility but, unlike the
                            // disability controls, its IsEditable is left alone.
                            chkAnscetorsInfoButton.IsVisible = IsChecked;

                            if (chkAnscetorsInfoButton.ResInterfaceList != null && chkAnscetorsInfoButton.ResInterfaceList.Count > 0)
                            {
                                if (chkAnscetorsInfoButton.ResInterfaceList.Exists(x => x.Type == "CardViewHeader"))
                                {
                                    // The "CardViewHeader" action is a resource key, localized
                                    // into the button's hint.
                                    chkAnscetorsInfoButton.Hint = LocalizationService.GetLocalizedString(chkAnscetorsInfoButton.ResInterfaceList.Find(x => x.Type == "CardViewHeader").Action);
                                }
                            }

                            // Required buttons get " *" after the localized name, and any earlier
                            // validation error is cleared so a re-shown button starts without one.
                            if (chkAnscetorsInfoButton.IsRequired)
                            {
                                chkAnscetorsInfoButton.Error = string.Empty;
                                chkAnscetorsInfoButton.ButtonName = LocalizationService.GetLocalizedString(chkAnscetorsInfoButton.ResId) + " *";
                            }
                            else
                            {
                                chkAnscetorsInfoButton.ButtonName = LocalizationService.GetLocalizedString(chkAnscetorsInfoButton.ResId);
                            }
                        }

                        // Second ancestor button: the same steps as the first, with the same
                        // clearing of "ancestorsDetails" when unchecked.
                        var chkAnscetorsInfoCheck2 = fieldsInfo.Fields.Where(x => x.No.ToString() == chkAnscetorMappingFieldId2).FirstOrDefault();

                        if (chkAnscetorsInfoCheck2 != null)
                        {
                            var chkAnscetorsInfoButton = (MivarexButtonControlBlockModel)chkAnscetorsInfoCheck2;
                            if (!IsChecked)
                            {
                                if (chkAnscetorsInfoButton.ArrayData != null && chkAnscetorsInfoButton.ArrayData.Count > 0)
                                {
                                    chkAnscetorsInfoButton.ArrayData = [];
                                    chkAnscetorsInfoButton.ButtonType = ButtonType.DashedBorderButton;
                                }
                                var ancestordetailFields = fieldsInfo.Fields.Find(x => x.MappingField == "ancestorsDetails");
                                if (ancestordetailFields != null && ancestordetailFields.ArrayData != null && ancestordetailFields.ArrayData.Count > 0)
                                {
                                    ancestordetailFields.ArrayData = [];
                                }

                            }
                            chkAnscetorsInfoButton.IsVisible = IsChecked;

                            if (chkAnscetorsInfoButton.ResInterfaceList != null && chkAnscetorsInfoButton.ResInterfaceList.Count > 0)
                            {
                                if (chkAnscetorsInfoButton.ResInterfaceList.Exists(x => x.Type == "CardViewHeader"))
                                {
                                    chkAnscetorsInfoButton.Hint = LocalizationService.GetLocalizedString(chkAnscetorsInfoButton.ResInterfaceList.Find(x => x.Type == "CardViewHeader").Action);
                                }
                            }

                            if (chkAnscetorsInfoButton.IsRequired)
                            {
                                chkAnscetorsInfoButton.Error = string.Empty;
                                chkAnscetorsInfoButton.ButtonName = LocalizationService.GetLocalizedString(chkAnscetorsInfoButton.ResId) + " *";
                            }
                            else
                            {
                                chkAnscetorsInfoButton.ButtonName = LocalizationService.GetLocalizedString(chkAnscetorsInfoButton.ResId);
                            }
                        }
                    }
                }
            }
        }
    }
}
