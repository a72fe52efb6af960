namespace CalreTix.Core.Views.Popup;

// The popup view of each popup view model; BasePopup does the work, PopupService sets the view model.

public class AddLanguagePopup : BasePopup;

public class AlertPopup : BasePopup;

public class AppUpdatePopup : BasePopup;

public class AutoCompletePopup : BasePopup;

public class CopyTimesheetPopup : BasePopup;

public class CountrySelectionPopup : BasePopup;

public class CreateTimesheetPopup : BasePopup;

public class DefaultPopup : BasePopup;

public class DialogPopup : BasePopup;

public class GenericErrorPopup : BasePopup;

public class JobAlertPopup : BasePopup;

public class ListPickerPopup : BasePopup;

public class LoginErrorPopup : BasePopup;

public class MultipleSelectionPopup : BasePopup;

public class PhotoCompressionPopup : BasePopup;

public class PhotoPopup : BasePopup;

public class TimesheetAddHoursPopup : BasePopup;

public class TimesheetSubmissionPopup : BasePopup;

public class TimesheetsDocumentListPopup : BasePopup;

public class ToastPopup : BasePopup;

public class ToolTipPagePopup : BasePopup;

