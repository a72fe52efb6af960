using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.Onboarding;
using CalreTix.Core.ViewModels.Timesheets;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Core.Views.Popup;

// The popup view of each popup view model; BasePopup does the work, PopupService sets the view model.

public class AddLanguagePopup : BasePopup;

/// <summary>
/// The OK button answers true.
/// </summary>
public class AlertPopup : BasePopup
{
    protected override object GetResult() => ((AlertPopUpViewModel)ViewModel).OkButtonClicked ? true : base.GetResult();
}

public class AppUpdatePopup : BasePopup;

public class AutoCompletePopup : BasePopup;

public class CopyTimesheetPopup : BasePopup;

public class CountrySelectionPopup : BasePopup;

/// <summary>
/// A created or copied week answers which of the two it was and the date picked.
/// </summary>
public class CreateTimesheetPopup : BasePopup
{
    protected override object GetResult()
    {
        var create = (CreateTimesheetViewModel)ViewModel;
        return create.IsCloseCommand
            ? new CreateTimesheetResponseModel { IsTimesheetCreated = !create.IsCopyWeekSelected, IsCopyTimesheetCreated = create.IsCopyWeekSelected, SelectedDate = create.SelectedDate }
            : base.GetResult();
    }
}

public class GenericErrorPopup : BasePopup;

public class JobAlertPopup : BasePopup;

public class ListPickerPopup : BasePopup;

public class LoginErrorPopup : BasePopup;

public class MultipleSelectionPopup : BasePopup;

/// <summary>
/// Take photo answers the chosen compression with Yes.
/// </summary>
public class PhotoCompressionPopup : BasePopup
{
    protected override object GetResult()
    {
        var compression = (PhotoCompressionPopupViewModel)ViewModel;
        return compression.IsTakePhotoClicked ? new CompressPhotoReturnParameterModel(compression.SelectedCompressionItem, ReturnButton.Yes) : base.GetResult();
    }
}

public class PhotoPopup : BasePopup;

public class TimesheetAddHoursPopup : BasePopup;

public class TimesheetSubmissionPopup : BasePopup;

public class TimesheetsDocumentListPopup : BasePopup;

public class ToastPopup : BasePopup;

public class ToolTipPagePopup : BasePopup;

