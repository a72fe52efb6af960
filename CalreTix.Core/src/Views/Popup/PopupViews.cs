using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.DocumentManagement;
using CalreTix.Core.ViewModels.Onboarding;
using CalreTix.Core.ViewModels.SearchJobManagement;
using CalreTix.Core.ViewModels.Timesheets;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Core.Views.Popup;

// The popup view of each popup view model; BasePopup does the work, PopupService sets the view model.

/// <summary>
/// Save answers the chosen language and level.
/// </summary>
public class AddLanguagePopup : BasePopup
{
    protected override object GetResult()
    {
        var language = (AddLanguageViewModel)ViewModel;
        return language.IsSaveClicked ? language._currentSelectedLanguageLevel : base.GetResult();
    }
}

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

/// <summary>
/// Save answers the alert as its fields hold it, with the frequency as its callers read it: OkJob
/// for daily, SameDayAlert for weekly.
/// </summary>
public class JobAlertPopup : BasePopup
{
    protected override object GetResult()
    {
        var alert = (JobAlertPopupViewModel)ViewModel;
        return alert.IsSaveButtonTapped && !alert.IsValidationVisible && !alert.IsCloseCommandTapped
            ? new Tuple<CreateJobAlert, ReturnButton>(
                new CreateJobAlert { Frequency = alert.SelectedMailAlert?.Id.ToString(), AlertName = alert.EditorText, QueryString = alert.Querystring, Filter = alert.Filters },
                alert.SelectedMailAlert?.Id == 7 ? ReturnButton.SameDayAlert : ReturnButton.OkJob)
            : base.GetResult();
    }
}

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

/// <summary>
/// The camera: once open it takes a photo with the device's camera and hands it to the view model,
/// or closes as the camera's close button does when none was taken; it answers the captured photo.
/// </summary>
public class PhotoPopup : BasePopup
{
    public PhotoPopup()
    {
        Opened += async (_, _) =>
        {
            var camera = (PhotoPopupViewModel)ViewModel;
            var photo = await MediaPicker.Default.CapturePhotoAsync();
            if (photo is null)
            {
                camera.CloseCamera.Execute(null);
                return;
            }
            using var image = await photo.OpenReadAsync();
            camera.CaptureAndSubmitImage(image);
        };
    }

    protected override object GetResult() => ((PhotoPopupViewModel)ViewModel).AttachmentModel ?? base.GetResult();
}

public class TimesheetAddHoursPopup : BasePopup;

public class TimesheetSubmissionPopup : BasePopup;

public class TimesheetsDocumentListPopup : BasePopup;

/// <summary>
/// The toast has no buttons to choose from: closed by its timer or by a tap, it answers Ok, which
/// the callers that wait for it check before they reload.
/// </summary>
public class ToastPopup : BasePopup
{
    protected override object GetResult() => ReturnButton.Ok;
}

public class ToolTipPagePopup : BasePopup;

