/*
 * Backs a page that uploads one file as an attachment to a timesheet. Prepare receives the
 * timesheet id and an already picked attachment and fills the display name, content type, bytes
 * and preview model; AttachDocumentCommand can replace them by picking another file.
 * UploadAttachmentCommand packs the description, checkbox state and bytes into an AttachmentModel,
 * sends it through the timesheet service and closes the page with Uploaded = true on success.
 * PreviewDocumentCommand shows DocumentData in a preview page on iOS or opens it through the file
 * service on Android. After a failed pick, iOS closes at once, while Android records the failure
 * and closes from ViewAppeared.
 */
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.DocumentManagement;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using System;
using System.Threading.Tasks;

namespace CalreTix.Core.ViewModels.Timesheets
{
    public class TimesheetUploadAttachmentViewModel : BaseViewModel<UploadNavigationParameterModel, UploadResultParameters>
    {
        private readonly ITimesheetService _timesheetService;
        private string _timesheetId;
        private readonly IEssentialsService _essentialsService;
        private readonly IFileService _fileService;
        private string _fileName;
        private string _fileType;
        private string _description;
        private bool _isSelected;
        private readonly IColors _colors;
        private Command _uploadAttachmentCommand;
        private Command _previewDocumentCommand;
        /// <summary>
        /// Bytes that the upload sends; they are kept apart from DocumentData, which the preview
        /// uses.
        /// </summary>
        byte[] _attachment;
        private AttachmentModel _documentData;
        /// <summary>
        /// Set only on Android by PickAndShowAsync; ViewAppeared clears it and, when it was true,
        /// closes the page with FileError = true.
        /// </summary>
        private bool _filePickError;

        public string FileName
        {
            get => _fileName;
            set => SetProperty(ref _fileName, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            private set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Computed from _fileType with no change notification of its own, so code that changes
        /// _fileType raises PropertyChanged for it by hand afterwards.
        /// </summary>
        public bool IsPreviewAvailable => _fileType == FileFormats.Instance.Pdf;

        /// <summary>
        /// Passed unchanged as the first argument of PickFileAsync.
        /// </summary>
        public string PickerSource { get; set; }

        public TimesheetUploadAttachmentViewModel(IColors colors, ITimesheetService timesheetService, IEssentialsService essentialsService, IFileService fileService, IServiceProvider serviceProvider)
            : base(colors, serviceProvider)
        {
            _timesheetService = timesheetService;
            _essentialsService = essentialsService;
            _fileService = fileService;
        }

        public Command UploadAttachmentCommand
        {
            get
            {
                // Built lazily on first access and cached, so bindings share one command instance.
                return _uploadAttachmentCommand ?? (_uploadAttachmentCommand = new Command(async (value) =>
                {
                    IsBusy = true;

                    // IsBusy is cleared at the end unless a token-required exception was handled,
                    // which returns before that point.
                    try
                    {
                        var timesheetDocument = new AttachmentModel
                        {
                            Description = Description,
                            IsIt = IsSelected,
                            File = Attachment,
                            FileName = _fileName,
                            ContentType = _fileType,
                        };

                        // A false result leaves the page open and shows nothing.
                        var result = await _timesheetService.UploadAttachmentAsync(_timesheetId, timesheetDocument);

                        if (result)
                        {
                            await NavigationService.Close(this, new UploadResultParameters() { Uploaded = true });
                        }
                    }
                    catch (CustomHttpRequestException exc)
                    {
                        if (await HandleTokenRequiredException(exc))
                        {
                            return;
                        }

                        ShowErrorView(exc);
                    }
                    catch (Exception exc)
                    {
                        if (await HandleTokenRequiredException(exc))
                        {
                            return;
                        }
                    }

                    IsBusy = false;
                }));
            }
        }

        public Command AttachDocumentCommand
        {
            get
            {
                // Unlike the upload and preview commands, a new Command is built on every get.
                return new Command(async () =>
                {
                    await PickAndShowAsync();
                });
            }
        }

        public Command CheckBoxCommand
        {
            get
            {
                return new Command(() =>
                {
                    IsSelected = !IsSelected;
                });
            }
        }

        public Command PreviewDocumentCommand
        {
            get
            {
                return _previewDocumentCommand ?? (_previewDocumentCommand = new Command(async () =>
                {
                    if (DocumentData != null)
                    {
                        // A name with no dot gets ".pdf" appended, e.g. "report" becomes
                        // "report.pdf". This changes the DocumentData object itself, so the new
                        // name stays on that model.
                        if (DocumentData.FileName.LastIndexOf('.') < 0)
                        {
                            DocumentData.FileName = DocumentData.FileName + ".pdf";
                        }

                        // Only iOS and Android are handled; on any other platform the command does
                        // nothing.
                        if (_essentialsService.GetPlatform() == Microsoft.Maui.Devices.DevicePlatform.iOS)
                        {
                            await NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(DocumentData);
                        }

                        if (_essentialsService.GetPlatform() == Microsoft.Maui.Devices.DevicePlatform.Android)
                        {
                            try
                            {
                                await _fileService.SaveAndOpenFileAsync(DocumentData.File, DocumentData.FileName);
                            }
                            catch
                            {
                                // Any failure while saving or opening the file ends in a localized
                                // FileNotSupported alert.
                                await ShowAlert(
                                    LocalizationService.GetLocalizedString("Error"),
                                    LocalizationService.GetLocalizedString("FileNotSupported"),
                                    null);
                            }
                        }
                    }
                }));
            }
        }

        public byte[] Attachment
        {
            get { return _attachment; }
            private set { SetProperty(ref _attachment, value); }
        }

        public AttachmentModel DocumentData
        {
            get => _documentData;
            set { SetProperty(ref _documentData, value); }
        }

        private async Task PickAndShowAsync()
        {
            try
            {
                // Storage permission is checked only where the service reports that a permission
                // popup is allowed; otherwise the picker opens directly.
                if (_essentialsService.IsPermissionPopupAllowed())
                {
                    var storageReadStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

                    if (storageReadStatus != PermissionStatus.Granted)
                    {
                        storageReadStatus = await Permissions.RequestAsync<Permissions.StorageRead>();
                    }

                    // Still not granted after the request: a one-button dialog explains why, and
                    // no picker is opened.
                    if (storageReadStatus != PermissionStatus.Granted)
                    {
                        var text = LocalizationService.GetLocalizedString("StoragePermissionNeed");

                        var viewParametersData
                            = new DialogViewParameterModel(null, BusinessLogic.Constants.TypeButton.One, text, null, "");

                        await NavigationService.ShowPopupAsync<DialogViewModel>(
                            (viewModel) =>
                            {
                                viewModel.Prepare(viewParametersData);
                            },
                            new PopupClear() { ReturnData = BusinessLogic.Constants.ReturnButton.One });

                        return;
                    }
                }

                var fileResult = await _essentialsService.PickFileAsync(PickerSource, true, null, null);

                // A null result leaves the current attachment as it was; iOS closes the page with
                // FileError = false, and Android clears the error flag and stays open.
                if (fileResult == null)
                {
                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        await NavigationService.Close(this, new UploadResultParameters() { FileError = false });

                        return;
                    }

                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        _filePickError = false;
                        return;
                    }
                }

                // An empty file is not accepted: iOS closes with FileError = true, and Android
                // sets the flag so that ViewAppeared closes the page.
                var length = fileResult.File.Length;

                if (length == 0)
                {
                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        await NavigationService.Close(this, new UploadResultParameters() { FileError = true });

                        return;
                    }

                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        _filePickError = true;
                        return;
                    }
                }

                // Attachment and DocumentData.File hold the same array, while only FileName is
                // truncated for display and DocumentData keeps the full picked name.
                Attachment = fileResult.File;
                FileName = GetFileNameWithTrailTruncation(fileResult.FileNameWithoutExtension, fileResult.FileExtension);
                _fileType = fileResult.ContentType;
                DocumentData = new AttachmentModel
                {
                    File = fileResult.File,
                    FileExtension = fileResult.FileExtension,
                    FileName = fileResult.FileName,
                };

                // Needed because _fileType changed above and IsPreviewAvailable depends on it.
                await RaisePropertyChanged(nameof(IsPreviewAvailable));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Expects parameter.Attachment to be non-null, since its members are read without checks.
        /// </summary>
        public override void Prepare(UploadNavigationParameterModel parameter)
        {
            DocumentData = new AttachmentModel();

            FileName = GetFileNameWithTrailTruncation(parameter.Attachment.FileNameWithoutExtension, parameter.Attachment.FileExtension);
            _fileType = parameter.Attachment.ContentType;
            _timesheetId = parameter.TimesheetId;
            Attachment = parameter.Attachment.File;
            // DocumentData becomes the caller's attachment object itself, so later changes to it,
            // such as the preview's ".pdf" suffix, apply to that object.
            DocumentData = parameter.Attachment;

            // Raised without awaiting, since Prepare is synchronous.
            RaisePropertyChanged(nameof(IsPreviewAvailable));
        }

        protected override async Task ReloadAsync()
        {
            await this.Initialize();
        }

        /// <summary>
        /// async void, so exceptions from the close call are not returned to the caller; the base
        /// handler runs first.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();

            // Only Android sets _filePickError, so this path closes the page only after an empty
            // file was picked there.
            if (DeviceInfo.Platform == DevicePlatform.Android && _filePickError)
            {
                _filePickError = false;
                await NavigationService.Close(this, new UploadResultParameters() { FileError = true });
            }
        }

        /// <summary>
        /// Builds a display name: names longer than 20 characters are cut to 20 and given "..."
        /// before the extension, e.g. "quarterly_timesheet_summary" with ".pdf" gives
        /// "quarterly_timesheet_....pdf". A name of exactly 20 characters is kept whole.
        /// </summary>
        private string GetFileNameWithTrailTruncation(string fileNameWithout, string fileExtension)
        {
            var result = "";

            if (fileNameWithout.Length > 20)
            {
                result = fileNameWithout.Substring(0, 20) + "...";
                // The extension is appended directly, so any dot must already be part of
                // fileExtension.
                result += fileExtension;
            }
            else
            {
                result = fileNameWithout + fileExtension;
            }

            return result;
        }
    }
}
