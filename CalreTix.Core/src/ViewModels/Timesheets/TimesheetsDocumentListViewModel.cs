/*
 * Lists the timesheet document attachments passed in a parameter, and downloads one by id when it
 * is selected. Prepare fills the list, the count, the header and the secondary button's text and
 * colors, but only when the list is non-empty. A download first checks and requests read and write
 * storage permission when the essentials service allows permission prompts, and stops with a
 * close-only dialog if either is still refused. A successful response is decoded from base64. On
 * Android the bytes go to the file service to save and open; on other platforms they are wrapped
 * in an AttachmentModel and opened in the document preview. Errors clear the busy state, go to
 * token handling, and otherwise show a "FileNotSupported" alert and are logged.
 */
using CalreTix.BusinessLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.Core.Models.Parameters;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Collections.ObjectModel;
using Microsoft.Maui;
using CalreTix.Core.ViewModels.DocumentManagement;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Devices;

namespace CalreTix.Core.ViewModels.Timesheets
{
    public class TimesheetsDocumentListViewModel : BaseViewModel<TimesheetsDocumentViewParameterModel, ReturnButton>
    {
        private string _title;
        private IEssentialsService _essentialsService;
        private IFileService _fileService;
        private ITimesheetService _timesheetService;
        /// <summary>
        /// Set from the collection's count in Prepare, so later changes to DocumentAttachments do
        /// not update it.
        /// </summary>
        private int _numberOfAttachment;
        private ObservableCollection<TimesheetDetailDocumentModel> _documentAttachments;
        private string _secondaryButtonName;
        private Color _secondaryButtonTextColor;
        private readonly IColors _colors;
        private Color _secondaryButtonBorderColor;

        public string Title
        {
            get => _title;
            set
            {
                SetProperty(ref _title, value);
            }
        }

        public int NumberOfAttachment
        {
            get => _numberOfAttachment;
            set
            {
                // The explicit RaisePropertyChanged runs whether or not SetProperty found a
                // change, so listeners are notified even for an equal value.
                this.SetProperty(ref this._numberOfAttachment, value);
                this.RaisePropertyChanged(nameof(NumberOfAttachment));
            }
        }

        public ObservableCollection<TimesheetDetailDocumentModel> DocumentAttachments
        {
            get => _documentAttachments;
            set
            {
                this.SetProperty(ref this._documentAttachments, value);
                this.RaisePropertyChanged(nameof(DocumentAttachments));
            }
        }

        public string SecondaryButtonName
        {
            get => _secondaryButtonName;
            private set { SetProperty(ref _secondaryButtonName, value); }
        }

        public Color SecondaryButtonTextColor
        {
            get => _secondaryButtonTextColor;
            private set { SetProperty(ref _secondaryButtonTextColor, value); }
        }

        public Color SecondaryButtonBorderColor
        {
            get => _secondaryButtonBorderColor;
            private set { SetProperty(ref _secondaryButtonBorderColor, value); }
        }

        public TimesheetsDocumentListViewModel(IColors colors, IEssentialsService essentialsService, IFileService fileService, ITimesheetService timesheetService, IServiceProvider serviceProvider)
            :base(colors, serviceProvider) 
        {
            this._essentialsService = essentialsService;
            this._fileService = fileService;
            this._timesheetService = timesheetService;
            this._colors = colors;
        }

        public override void Prepare(TimesheetsDocumentViewParameterModel parameter)
        {
            // A null parameter, a null list or an empty list leaves every field as it was, but
            // DocumentAttachments is still raised below.
            if (parameter != null && parameter.TimesheetDocumentDetails != null && parameter.TimesheetDocumentDetails.Count > 0)
            {
                DocumentAttachments = parameter.TimesheetDocumentDetails;
                NumberOfAttachment = DocumentAttachments.Count;
                Title = parameter.HeaderText;
                SecondaryButtonName = parameter.SecondaryButtonName;
                // The text and the border both use PrimaryBlue.
                SecondaryButtonTextColor = _colors.PrimaryBlue;
                SecondaryButtonBorderColor = _colors.PrimaryBlue;
            }
            this.RaisePropertyChanged(nameof(DocumentAttachments));

        }

        private ICommand _closebtnCommand;
        public ICommand CloseBtnCommand
        {
            get => _closebtnCommand ?? (_closebtnCommand = new Command(async () =>
            {
                this.IsClosePopup = true;
            }));
        }

        private Command<TimesheetDetailDocumentModel> _selectedTimesheetCommand;

        public Command<TimesheetDetailDocumentModel> SelectedTimesheetCommand => _selectedTimesheetCommand ?? (_selectedTimesheetCommand = new Command<TimesheetDetailDocumentModel>(async (timesheet) =>
        {
            // The selected item's Id is passed as its string form, which becomes the DocumentId in
            // the request.
            await this.DownloadDocumentDetails(timesheet.Id.ToString());
        }));

        public async Task DownloadDocumentDetails(string documentId)
        {
            // When prompts are not allowed, the permission checks are skipped entirely and the
            // download goes ahead.
            if (_essentialsService.IsPermissionPopupAllowed())
            {
                // Each permission is checked first, and a request prompt appears only when the
                // check is not Granted.
                var READ_STORAGE_STATUS = await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (READ_STORAGE_STATUS != PermissionStatus.Granted)
                {
                    READ_STORAGE_STATUS = await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<Permissions.StorageRead>();
                }
                var WRITE_EXTERNAL_STORAGE_STATUS = await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                if (WRITE_EXTERNAL_STORAGE_STATUS != PermissionStatus.Granted)
                {
                    WRITE_EXTERNAL_STORAGE_STATUS = await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<Permissions.StorageWrite>();
                }
                // These statuses hold the result of each request, so a permission granted just
                // now in the prompt counts as granted here.
                if (READ_STORAGE_STATUS != PermissionStatus.Granted || WRITE_EXTERNAL_STORAGE_STATUS != PermissionStatus.Granted)
                {
                    var storagePermissionNeed = LocalizationService.GetLocalizedString("StoragePermissionNeed");
                    // The dialog shows only a close button and the localized
                    // "StoragePermissionNeed" text.
                    var dialogParameter = new DialogViewParameterModel(null,
                        TypeButton.OnlyCloseButton,
                        storagePermissionNeed, null, "");
                    await NavigationService.ShowPopupAsync<DialogViewModel>(
                        viewModel => viewModel.Prepare(dialogParameter),
                        new PopupClear
                        {
                            ReturnData = ReturnButton.Close,
                        }
                    );
                    // Stops before any download when either storage permission is still missing
                    // after the request.
                    return;
                }
            }
            // The request names exactly one document, flagged as a timesheet document, with no
            // type id, under the constant source application.
            var request = new BusinessLogic.Models.Document.DocumentRequest
            {
                DocumentSourceApplication = Constants.SpainDocumentSourceApplication,
                TimesheetDocument = true,
                Documents = new List<BusinessLogic.Models.Document.DocumentBase>
                {
                    new BusinessLogic.Models.Document.DocumentBase
                    {
                        DocumentId = documentId,
                        DocumentTypeId = null
                    }
                }
            };
            try
            {
                IsBusy = true;
                var response = await _timesheetService.DownloadTimesheetDocument(request);
                // Busy is cleared here on the success path; an exception skips this line and
                // the catch clears it.
                IsBusy = false;
                // A null response returns silently, after busy has already been cleared.
                if (response == null) return;
                var fileName = response.FileName;
                // A name with no dot gets ".pdf" appended, so "report" becomes "report.pdf", while
                // "report.xlsx" is left unchanged.
                if (fileName.LastIndexOf('.') < 0) fileName += ".pdf";
                if (_essentialsService.GetPlatform() == DevicePlatform.Android)
                {

                    // Convert.FromBase64String throws FormatException on invalid content, which
                    // lands in the catch below.
                    await _fileService.SaveAndOpenFileAsync(Convert.FromBase64String(response.DocumentContent), fileName);
                }
                else
                {
                    var attachmentModel = new AttachmentModel();
                    attachmentModel.File = Convert.FromBase64String(response.DocumentContent);
                    attachmentModel.FileName = fileName;
                    // Takes the text after the last dot, so "a.b.pdf" gives "pdf".
                    attachmentModel.FileExtension = fileName.Split('.').LastOrDefault();
                    // Replacing the extension with itself plus a leading dot turns "pdf" into
                    // ".pdf".
                    attachmentModel.FileExtension = attachmentModel.FileExtension.Replace(attachmentModel.FileExtension, "." + attachmentModel.FileExtension);
                    await this.NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(attachmentModel);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                if (await HandleTokenRequiredException(ex)) return;
                // Every exception that token handling does not consume, including a base64 decode
                // failure, shows the same "Error" / "FileNotSupported" alert and is then logged.
                await this.ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FileNotSupported"));
                Logger.LogException(ex);
            }
        }
    }
}
