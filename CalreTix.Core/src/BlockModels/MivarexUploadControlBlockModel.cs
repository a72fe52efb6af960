/*
 * Runs a document upload block: the user picks a file or takes a photo, the result goes into
 * DocumentData, and it is checked against a size limit and an allowed-type list read from
 * ResInterfaceList. Accepted files are bound to the selected-file child view model and handed to
 * the host through AttachDocumentCommand. Both entry commands first ask the optional
 * UploadValidationEvent handler and show a "fill mandatory fields" alert if it returns false. An
 * oversized photo can go through up to two compression rounds, each retaking and resizing the
 * photo before the size is checked again. Rejections clear DocumentData on this block and on the
 * shared DefaultPopupViewModel and return the view to the pick/photo buttons.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Enums;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Onboarding;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.DocumentManagement;
using CalreTix.Core.ViewModels.Onboarding;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Platform;
using Microsoft.Maui.Storage;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using static CalreTix.BusinessLogic.Constants;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Permissions = Microsoft.Maui.ApplicationModel.Permissions;

namespace CalreTix.Core.BlockModels
{
    public partial class MivarexUploadControlBlockModel : BaseBlockModel
    {
        /// <summary>
        /// Gives the file picker, the size check (IsFileSizeExceed), the type check
        /// (ValidateDocTypes) and the switch that decides whether storage permission popups are
        /// shown.
        /// </summary>
        private readonly IEssentialsService _essentialsService;
        /// <summary>
        /// Holds the "cameraAccess" flag and the "file_picker"/"file_uploaded" flags that
        /// PickAndShowAsync sets and SelectFile_Tapped clears.
        /// </summary>
        private readonly ISecureStorage _secureStorageService;
        private readonly IAlertService _alertService;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Shared popup view model; it is kept in step on remove, reset, preview and selection, and
        /// every use checks it for null first.
        /// </summary>
        private readonly DefaultPopupViewModel _defaultPopupViewModel;
        /// <summary>
        /// Raised before picking or photographing. A handler that returns false stops the flow.
        /// With no subscriber the null result falls back to true, so the flow goes on.
        /// </summary>
        public event UploadValidationEventHandler? UploadValidationEvent;
        public delegate bool UploadValidationEventHandler(object sender);
        private readonly IColors _colors;
        /// <summary>
        /// Content type of the last attachment given to AttachmentDetails. A null or empty value
        /// turns preview off there.
        /// </summary>
        private string _fileType { get; set; }
        private bool _filePickError { get; set; }
        /// <summary>
        /// Set to false each time a file pick starts.
        /// </summary>
        private bool _isTakePhoto { get; set; }
        /// <summary>
        /// Secure storage key that GetCameraPermission uses to remember that the camera permission
        /// prompt has already been shown.
        /// </summary>
        private const string cameraAccess = "cameraAccess";
        /// <summary>
        /// Passed to PickFileAsync as its first argument.
        /// </summary>
        public string PickerSource { get; set; }
        
        private AttachmentModel _documentData;
        /// <summary>
        /// The current attachment; null means nothing is selected. Every rejection path sets it
        /// back to null.
        /// </summary>
        public AttachmentModel DocumentData
        {
            get => _documentData;
            set => SetProperty(ref _documentData, value);
        }
        private OnboardingStepBindableModel _popupStepData;
        /// <summary>
        /// Onboarding step whose Fields are searched in BindFileDataToBindableModel. When this is
        /// null, a picked file is not marked as selected.
        /// </summary>
        public OnboardingStepBindableModel PopupStepData
        {
            get => _popupStepData;
            set => SetProperty(ref _popupStepData, value);
        }
        private string _dependentFieldId;
        /// <summary>
        /// Matched against each field's No, converted to text, to find the field that supplies the
        /// document name.
        /// </summary>
        public string PopupDependentFieldId
        {
            get => _dependentFieldId;
            set => SetProperty(ref _dependentFieldId, value);
        }
        private byte[]? _attachment;
        /// <summary>
        /// Raw bytes copied from the attachment by AttachmentDetails. Its Length is part of the
        /// preview check there.
        /// </summary>
        public byte[]? Attachment
        {
            get => _attachment;
            set => SetProperty(ref _attachment, value);
        }
        [ObservableProperty]
        private SelectedFileViewControlBlockModel mivarexSelectedFileBlockVm;

        [ObservableProperty]
        private MivarexCheckboxBlockModel mivarexCheckboxBlockModelVm;

        private bool _isValidFileType;
        /// <summary>
        /// Result of the last ValidateDocTypes call. PickAndShowAsync also copies the picker's own
        /// result into it.
        /// </summary>
        public bool IsValidFileType
        {
            get => _isValidFileType;
            set => SetProperty(ref _isValidFileType, value);
        }

        private bool _isFromTimesheet;
        /// <summary>
        /// When true, a picked image (jpeg, jpg, png, heic, heif) is checked against
        /// UpLoadImageSizeInMb instead of UpLoadSizeInMb.
        /// </summary>
        public bool IsFromTimesheet
        {
            get => _isFromTimesheet;
            set => SetProperty(ref _isFromTimesheet, value);
        }

        private double _fileSize;
        /// <summary>
        /// Size copied from the pick result. It is not the limit; the limit is UpLoadSizeInMb.
        /// </summary>
        public double FileSize
        {
            get => _fileSize;
            set => SetProperty(ref _fileSize, value);
        }

        private string _fileExtension;
        public string FileExtension
        {
            get => _fileExtension;
            set => SetProperty(ref _fileExtension, value);
        }

        [ObservableProperty]
        private string fileName; 

        [ObservableProperty]
        private bool isPreviewAvailable;

        [ObservableProperty]
        private bool isFileSelected;

        [ObservableProperty]
        private bool isDocumentInfoMessageVisible;

        [ObservableProperty]
        private string description1;

        [ObservableProperty]
        private string description2;

        [ObservableProperty]
        private string description3;

        [ObservableProperty]
        private string saveButtonName;

        [ObservableProperty]
        private string cancelButtonName;

        /// <summary>
        /// Limit in megabytes, read by GetMaxFileSize. It is passed to the picker, to
        /// IsFileSizeExceed and to the compression popup.
        /// </summary>
        [ObservableProperty]
        private int? upLoadSizeInMb;

        /// <summary>
        /// Image limit for timesheet uploads. GetMaxFileSize does not set it, so it keeps whatever
        /// value the host gives it.
        /// </summary>
        [ObservableProperty]
        private int? upLoadImageSizeInMb;

        /// <summary>
        /// Allowed types, taken from the FileType entry of ResInterfaceList. A null or empty value
        /// skips the type check in both flows.
        /// </summary>
        [ObservableProperty]
        private string uploadFileType;

        /// <summary>
        /// Screen size in device-independent units, computed once in the constructor.
        /// </summary>
        [ObservableProperty]
        private double screenHeight;

        [ObservableProperty]
        private double screenWidth;

        [ObservableProperty]
        private float imageHeight;

        [ObservableProperty]
        private float imageWidth;

        /// <summary>
        /// Switches the view between the pick/photo buttons and the selected-file view.
        /// BindFileDataToBindableModel moves it to SelectedFileView; each reset moves it back.
        /// </summary>
        [ObservableProperty]
        private UploadType uploadType = UploadType.SelectFileAndTakePhoto;

        [ObservableProperty]
        private bool isCheckboxSelected;

        [ObservableProperty]
        private bool isFileSizeExceeded;

        [ObservableProperty]
        private string docDescription;

        [ObservableProperty]
        private string selectFileImage;  
        
        [ObservableProperty]
        private string selectFileText;

        private Color _layoutBackgroundColor;
        public Color LayoutBackgroundColor
        {
            get => _layoutBackgroundColor;
            set => SetProperty(ref _layoutBackgroundColor, value);
        }
        private DocumentCatgoryItemBindableModel _selectedDocTypeEntityItem;
        public DocumentCatgoryItemBindableModel SelectedDocTypeEntityItem
        {
            get => _selectedDocTypeEntityItem;
            set => SetProperty(ref _selectedDocTypeEntityItem, value);
        }
        /// <summary>
        /// Supplied by the host. It runs with DocumentData once a file is accepted, and with null
        /// after a size rejection in SelectFile_Tapped.
        /// </summary>
        public ICommand AttachDocumentCommand { get; set; }
        public ICommand TakePhotoCommand { get; set; }
        public ICommand SaveDocumentCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        /// <summary>
        /// Each read of this property builds a new Command. The constructor passes the command read
        /// at that moment to the child view model, so the child keeps that one instance.
        /// </summary>
        public ICommand RemoveAttachmentCommand
        {
            get => new Command(() =>
            {
                if (_defaultPopupViewModel != null)
                {
                    _defaultPopupViewModel.DocumentData = null;
                    _defaultPopupViewModel.ClearAttachmentCommand?.Execute(null);
                }
                DocumentData = null;
                IsPreviewAvailable = false;
                IsFileSelected = false;
                MivarexSelectedFileBlockVm.FileName = string.Empty;
                MivarexSelectedFileBlockVm.IsPreviewAvailable = false;
                UploadType = UploadType.SelectFileAndTakePhoto;
            });
        }

        /// <summary>
        /// Previewing is done by the shared popup view model; without one, this command does
        /// nothing.
        /// </summary>
        public ICommand PreviewCommand
        {
            get => new Command(() =>
            {
                if (_defaultPopupViewModel != null)
                {
                    _defaultPopupViewModel.PreviewDocumentCommand.Execute(null);
                }
            });
        }

        public MivarexUploadControlBlockModel(IEssentialsService essentialsService, IColors colors, IAlertService alertService, ISecureStorage secureStorageService
            , INavigationService navigationService, DefaultPopupViewModel defaultPopupViewModel, ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
            _essentialsService = essentialsService;
            _colors = colors;
            _secureStorageService = secureStorageService;
            _alertService = alertService;
            _navigationService = navigationService;
            _defaultPopupViewModel = defaultPopupViewModel;
            IsFileSelected = false;
            IsPreviewAvailable = false;
            // Pixels divided by density give device-independent units; for example, 1080 pixels at
            // density 2.75 gives about 392.7.
            ScreenHeight = DeviceDisplay.Current.MainDisplayInfo.Height / DeviceDisplay.Current.MainDisplayInfo.Density;
            ScreenWidth = DeviceDisplay.Current.MainDisplayInfo.Width / DeviceDisplay.Current.MainDisplayInfo.Density;
            // The child starts empty, with no preview. Taps on its remove and preview buttons run
            // this block's commands.
            MivarexSelectedFileBlockVm = new SelectedFileViewControlBlockModel(_colors, localizationService, logger)
            {
                IsPreviewAvailable = false,
                FileName = string.Empty,
                Placeholder = string.Empty,
                LayoutBackgroundColor = _colors.BgColor,
                RemoveAttachCommand = RemoveAttachmentCommand,
                PreviewDocumentCommand = PreviewCommand
            };
            MivarexCheckboxBlockModelVm = new MivarexCheckboxBlockModel(null, _navigationService, LocalizationService, Logger)
            {
                CheckBoxText = LocalizationService.GetLocalizedString("IsItDescription"),
            };
        }
        

        /// <summary>
        /// Pick-file flow: check the mandatory fields, read the limits, pick a file, reject it if
        /// too large or of a disallowed type, then bind it and notify the host.
        /// </summary>
        [RelayCommand]
        private async Task SelectFile_Tapped()
        {
            try
            {
                // Only a handler that returns false blocks the pick. If there is no subscriber,
                // the pick goes ahead.
                if (UploadValidationEvent?.Invoke(this) ?? true)
                {
                    var sizeLimt = string.Empty;
                    // The limits must be read before picking, because PickAndShowAsync passes them
                    // to the picker.
                    GetMaxFileSize();
                    GetUploadFileType();
                    await PickAndShowAsync(UpLoadSizeInMb, UploadFileType);
                    await Task.Delay(750);

                    // PickAndShowAsync first sets DocumentData to an empty model. A cancelled or
                    // failed pick therefore leaves File null, and the flow ends here without an
                    // alert.
                    if (DocumentData == null || DocumentData.File == null)
                    {
                        return;
                    }

                    // For a timesheet, images use the image limit. For example, a png with
                    // UpLoadImageSizeInMb 5 is checked against 5, while a pdf is checked against
                    // UpLoadSizeInMb.
                    if (IsFromTimesheet)
                    {
                        if (DocumentData.FileExtension.Equals(FileFormats.Instance.JpegExtension) || DocumentData.FileExtension.Equals(FileFormats.Instance.JpgExtension)
                        || DocumentData.FileExtension.Equals(FileFormats.Instance.PngExtension) || DocumentData.FileExtension.Equals(FileFormats.Instance.HeicExtension) || DocumentData.FileExtension.Equals(FileFormats.Instance.HeifExtension))
                        {
                            IsFileSizeExceeded = _essentialsService.IsFileSizeExceed(DocumentData.File, UpLoadImageSizeInMb);

                            if (UpLoadImageSizeInMb.HasValue)
                            {
                                // sizeLimt stays empty when the chosen limit is null, so the alert
                                // then shows no limit figure.
                                sizeLimt = UpLoadImageSizeInMb.ToString();
                            }
                        }
                        else
                        {
                            IsFileSizeExceeded = _essentialsService.IsFileSizeExceed(DocumentData.File, UpLoadSizeInMb);

                            if (UpLoadSizeInMb.HasValue)
                            {
                                sizeLimt = UpLoadSizeInMb.ToString();
                            }
                        }
                    }
                    else
                    {
                        IsFileSizeExceeded = _essentialsService.IsFileSizeExceed(DocumentData.File, UpLoadSizeInMb);

                        if (UpLoadSizeInMb.HasValue)
                        {
                            sizeLimt = UpLoadSizeInMb.ToString();
                        }
                    }

                    // An oversized file triggers an alert with its actual size and the limit. The
                    // selection is then cleared, and the host is told about it through
                    // AttachDocumentCommand.
                    if (IsFileSizeExceeded)
                    {
                        await Task.Delay(100);
                        await _alertService.ShowAlert(LocalizationService.GetLocalizedString("Error"), string.Format(LocalizationService.GetLocalizedString("FileSizeExceedMessage"), DocumentData.FileSize, sizeLimt));
                        if (_defaultPopupViewModel != null)
                        {
                            _defaultPopupViewModel.DocumentData = null;
                        }
                        DocumentData = null;
                        IsPreviewAvailable = false;
                        IsFileSelected = false;
                        MivarexSelectedFileBlockVm.FileName = string.Empty;
                        MivarexSelectedFileBlockVm.IsPreviewAvailable = false;
                        UploadType = UploadType.SelectFileAndTakePhoto;
                        // DocumentData was set to null just above, so the host receives null here.
                        AttachDocumentCommand?.Execute(DocumentData);
                        return;
                    }
                    else
                    {
                        DocumentData.IsFileSizeExceed = IsFileSizeExceeded;
                    }

                    // A disallowed type keeps DocumentData but marks it invalid, shows a warning,
                    // and returns before binding or notifying the host.
                    if (!string.IsNullOrEmpty(UploadFileType))
                    {
                        IsValidFileType = _essentialsService.ValidateDocTypes(UploadFileType, DocumentData.FileExtension);
                        if (!IsValidFileType)
                        {
                            DocumentData.IsValidFileType = IsValidFileType;
                            Logger.Log("Exit failed to IsValidFileType " + IsValidFileType.ToString(), nameof(SelectFile_Tapped));
                            await Task.Delay(100);
                            await _alertService.ShowAlert(LocalizationService.GetLocalizedString("Warning"), string.Format(LocalizationService.GetLocalizedString("NotSupportedFileType"), DocumentData.FileExtension));
                            return;
                        }
                        else
                        {
                            DocumentData.IsValidFileType = IsValidFileType;
                        }
                    }

                    // Binding comes first, so DocumentData.FileName already holds the
                    // document-type name when the host receives it.
                    BindFileDataToBindableModel();
                    AttachDocumentCommand?.Execute(DocumentData);
                }
                else
                {
                    await _alertService.ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FillMandatoryFields"));
                }
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, and clears the two
                // flags that PickAndShowAsync set to "true".
                await _secureStorageService.SetAsync("file_picker", "false");
                await _secureStorageService.SetAsync("file_uploaded", "false");
            }
        }

        /// <summary>
        /// On the first call, while the stored flag is not "true", this requests the camera
        /// permission and stores the flag whatever the answer. Later calls only check the
        /// permission, and if it is not granted they show a warning dialog whose result is ignored.
        /// </summary>
        public async Task<PermissionStatus> GetCameraPermission()
        {
            PermissionStatus status;
            // Convert.ToBoolean turns a missing (null) stored value into false, so a fresh install
            // takes the request branch.
            if (!Convert.ToBoolean(_secureStorageService.GetAsync(cameraAccess).Result))
            {
                status = await Permissions.RequestAsync<Camera>();
                await _secureStorageService.SetAsync(cameraAccess, "true");
            }
            else
            {
                status = await Permissions.CheckStatusAsync<Camera>();
                if (status != PermissionStatus.Granted)
                {
                    var message = LocalizationService.GetLocalizedString("CameraAccessNeeded");
                    DialogViewParameterModel dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.OkWarning, message, string.Empty);
                    var result = (ReturnButton)await _navigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                    {
                        viewModel.Prepare(dialogViewParameterModel);
                    }, new PopupClear { ReturnData = ReturnButton.Cancel });
                }
            }

            // The caller goes on only when this status is Granted.
            return status;
        }

        /// <summary>
        /// Photo flow: check fields and camera permission, take a photo, then on oversize offer up
        /// to two compression rounds before the type check, binding and host notification.
        /// </summary>
        [RelayCommand]
        private async Task TakePhotoButton_Tapped()
        {
            if (UploadValidationEvent?.Invoke(this) ?? true)
            {
                if (await GetCameraPermission() == PermissionStatus.Granted)
                {

                    GetMaxFileSize();
                    GetUploadFileType();
                    // When the photo popup is dismissed, it returns an empty AttachmentModel, so
                    // File is null and the flow stops below.
                    DocumentData = (AttachmentModel)await _navigationService.ShowPopupAsync<PhotoPopupViewModel>(viewModel =>
                    {
                        viewModel.Prepare();
                    }, new PopupClear { ReturnData = new AttachmentModel() });

                    if (DocumentData == null || DocumentData.File == null)
                    {
                        return;
                    }

                    // Photos are checked against UpLoadSizeInMb only; the timesheet image limit is
                    // not used in this flow.
                    IsFileSizeExceeded = _essentialsService.IsFileSizeExceed(DocumentData.File, UpLoadSizeInMb);

                    if (IsFileSizeExceeded)
                    {
                        // Each popup in this flow waits a second before opening, giving the
                        // previous popup time to close.
                        await Task.Delay(1000);

                        var dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.OkCancelWarning, LocalizationService.GetLocalizedString("lblFileSizeExceed"), string.Format(LocalizationService.GetLocalizedString("lblFileSizeExceedWarningMessage"), DocumentData.FileSize, UpLoadSizeInMb), "");

                        var result = (ReturnButton)await _navigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                        {
                            viewModel.Prepare(dialogViewParameterModel);
                        }, new PopupClear { ReturnData = ReturnButton.Cancel });

                        // Ok opens the compression popup. Any other answer clears the selection
                        // through ResetProperties.
                        if (result == ReturnButton.Ok)
                        {
                            await Task.Delay(1000);
                            // If the compression popup is dismissed, this default with
                            // ReturnButton.Cancel is returned.
                            var compressionParamater = new CompressPhotoReturnParameterModel(new PhotoCompressionModel(), ReturnButton.Cancel);
                            var compressionResult = (CompressPhotoReturnParameterModel)await _navigationService.ShowPopupAsync<PhotoCompressionPopupViewModel>(viewModel => 
                            { 
                                viewModel.Prepare(UpLoadSizeInMb); 
                            }, new PopupClear { ReturnData = compressionParamater});
                            // On Yes with compression data, the photo is taken again and the new
                            // bytes are resized to the width and height chosen in the popup.
                            if (compressionResult != null && compressionResult.CompressioData != null && compressionResult.ReturnButton == ReturnButton.Yes)
                            {
                                await Task.Delay(1000);
                                DocumentData = (AttachmentModel)await _navigationService.ShowPopupAsync<PhotoPopupViewModel>(viewModel =>
                                {
                                    viewModel.Prepare();
                                }, new PopupClear { ReturnData = new AttachmentModel() });

                                if (DocumentData == null || DocumentData.File == null)
                                {
                                    return;
                                }

                                Stream stream = new MemoryStream(DocumentData.File);
                                var newFile = await ResizeImage(stream, compressionResult.CompressioData.PixelWidth,
                                compressionResult.CompressioData.PixelHeight);

                                // The resized bytes replace the new photo, and its size is checked
                                // again against the same limit.
                                DocumentData.File = newFile;


                                IsFileSizeExceeded = _essentialsService.IsFileSizeExceed(DocumentData.File, UpLoadSizeInMb);

                                // Second round: if still oversized, the user is asked again.
                                // Declining at any step resets the selection and ends the flow.
                                if (IsFileSizeExceeded)
                                {
                                    
                                    await Task.Delay(1000);

                                    var dialogModel = new DialogViewParameterModel(null, TypeButton.OkCancelWarning,
                                        LocalizationService.GetLocalizedString("lblFileSizeExceed"), string
                                            .Format(LocalizationService.GetLocalizedString(
                                                "lblFileSizeExceedWarningMessage"), DocumentData.FileSize,
                                                UpLoadSizeInMb), "");

                                    var cancelResult =
                                        (ReturnButton)await _navigationService.ShowPopupAsync<DialogViewModel>(
                                            viewModel => { viewModel.Prepare(dialogViewParameterModel); },
                                            new PopupClear { ReturnData = ReturnButton.Cancel });

                                    if (cancelResult == ReturnButton.Ok)

                                    {
                                        await Task.Delay(1000);
                                        var compressionResultSecond = (CompressPhotoReturnParameterModel)await _navigationService.ShowPopupAsync<PhotoCompressionPopupViewModel>(
                                        
                                            viewModel => { viewModel.Prepare(UpLoadSizeInMb); },
                                            new PopupClear {ReturnData = new CompressPhotoReturnParameterModel(null,ReturnButton.Cancel)});
                                        // Here the second popup's Yes only approves the step. The
                                        // retaken photo is resized to a fixed 640 wide by 1136
                                        // high, not to the popup's values.
                                        if (compressionResultSecond != null && compressionResultSecond.CompressioData != null && compressionResultSecond.ReturnButton == ReturnButton.Yes)
                                        {
                                            await Task.Delay(1000);
                                            DocumentData = (AttachmentModel)await _navigationService.ShowPopupAsync<PhotoPopupViewModel>(viewModel =>
                                            {
                                                viewModel.Prepare();
                                            }, new PopupClear { ReturnData = new AttachmentModel() });
                            
                                            if (DocumentData == null || DocumentData.File == null)
                                            {
                                                return;
                                            }

                                            var resizeStream = new MemoryStream(DocumentData.File);
                                            var newFileSecond = await ResizeImage(resizeStream, 640,1136);

                                            DocumentData.File = newFileSecond;
                            
                                            IsFileSizeExceeded = _essentialsService.IsFileSizeExceed(DocumentData.File, UpLoadSizeInMb);
                            
                                            // After the second resize there are no more attempts:
                                            // a photo that is still oversized gets an error alert
                                            // and is cleared.
                                            if (IsFileSizeExceeded)
                                            {
                                                await Task.Delay(1000);
                                                await _alertService.ShowAlert(LocalizationService.GetLocalizedString("Error"), string.Format(LocalizationService.GetLocalizedString("FileSizeExceedMessage"), DocumentData.FileSize, UpLoadSizeInMb));
                                                ResetProperties();
                                                return;
                                            }
                                            else
                                            {
                                                DocumentData.IsFileSizeExceed = IsFileSizeExceeded;
                                            }
                                        }
                                        else
                                        {
                                            ResetProperties();
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        ResetProperties();
                                        return;
                                    }
                                }
                            }
                            else if (compressionResult.ReturnButton == ReturnButton.Cancel)
                            {
                                ResetProperties();
                                return;
                            }
                        }
                        else
                        {
                            ResetProperties();
                            return;
                        }
                    }

                    // Same type check as the pick flow. On failure the photo stays in DocumentData
                    // but is neither bound nor sent to the host.
                    if (!string.IsNullOrEmpty(UploadFileType))
                    {
                        IsValidFileType = _essentialsService.ValidateDocTypes(UploadFileType, DocumentData.FileExtension);
                        if (!IsValidFileType)
                        {
                            Logger.Log("Exit failed to IsValidFileType " + IsValidFileType.ToString(), nameof(TakePhotoButton_Tapped));
                            await Task.Delay(100);
                            await _alertService.ShowAlert(LocalizationService.GetLocalizedString("Warning"), string.Format(LocalizationService.GetLocalizedString("NotSupportedFileType"), DocumentData.FileExtension));
                            return;
                        }
                        else
                        {
                            DocumentData.IsValidFileType = IsValidFileType;
                        }
                    }
                    // Bind first, so the host receives the attachment with its document-type name
                    // applied.
                    BindFileDataToBindableModel();
                    AttachDocumentCommand?.Execute(DocumentData);
                }
                else
                {
                    // A denied camera permission ends the flow with only a log entry.
                    Logger.Log("Exit No Camera Permission", nameof(TakePhotoButton_Tapped));
                }
            }
            else
            {
                await _alertService.ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FillMandatoryFields"));
            }
        }

        [RelayCommand]
        private void SaveUploadButton_Tapped()
        {
            // Save is handled by the host command; if none is set, this does nothing.
            SaveDocumentCommand?.Execute(null);
        }

        [RelayCommand]
        private void CancelButton_Tapped()
        {
            // Cancel is handled by the host command; if none is set, this does nothing.
            CancelCommand?.Execute(null);
        }

        /// <summary>
        /// Puts the block back to its empty state. Unlike RemoveAttachmentCommand, it does not run
        /// the shared popup's ClearAttachmentCommand.
        /// </summary>
        public void ResetProperties()
        {
            if (_defaultPopupViewModel != null)
            {
                _defaultPopupViewModel.DocumentData = null;
            }
            DocumentData = null;
            IsPreviewAvailable = false;
            IsFileSelected = false;
            MivarexSelectedFileBlockVm.FileName = string.Empty;
            MivarexSelectedFileBlockVm.IsPreviewAvailable = false;

            UploadType = UploadType.SelectFileAndTakePhoto;
        }

        /// <summary>
        /// Fills DocumentData from the file picker. An empty model is set first, so a denied
        /// permission, a cancelled pick or an exception all leave File null for the caller to
        /// check.
        /// </summary>
        private async Task PickAndShowAsync(int? uploadFileSizeInMb, string uploadFileType)
        {
            Logger.Log("Enter", nameof(PickAndShowAsync));
            DocumentData = new AttachmentModel();
            try
            {
                _isTakePhoto = false;

                // Storage permissions are handled only when the essentials service allows
                // permission popups. Each missing permission is requested, and then both are
                // checked again.
                if (_essentialsService.IsPermissionPopupAllowed())
                {
                    var storageReadStatus = await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<StorageRead>();
                    if (storageReadStatus != PermissionStatus.Granted)
                    {
                        await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<StorageRead>();
                    }

                    var storageWriteStatus = await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<StorageWrite>();
                    if (storageWriteStatus != PermissionStatus.Granted)
                    {
                        await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<StorageWrite>();
                    }
                    // Pauses before checking again, so the statuses are read after the requests.
                    await Task.Delay(500);
                    storageReadStatus = await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<StorageRead>();
                    storageWriteStatus = await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<StorageWrite>();

                    // If either permission is still not granted, a warning is shown and the method
                    // returns with DocumentData left empty.
                    if (storageReadStatus != PermissionStatus.Granted || storageWriteStatus != PermissionStatus.Granted)
                    {

                        var message = LocalizationService.GetLocalizedString("StoragePermissionNeed");
                        DialogViewParameterModel dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.Warning, message, string.Empty);
                        _ = (ReturnButton)await _navigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                        {
                            viewModel.Prepare(dialogViewParameterModel);
                        }, new PopupClear { ReturnData = ReturnButton.Cancel });

                        Logger.Log("Exit no Storage premission", nameof(PickAndShowAsync));
                        return;
                    }
                }
                // These flags stay "true" while the picker is open. SelectFile_Tapped sets them
                // back to "false" in its finally block.
                await _secureStorageService.SetAsync("file_picker", "true");
                await _secureStorageService.SetAsync("file_uploaded", "true");
                // The picker receives the source, false, the size limit in megabytes and the
                // allowed-type list.
                var data = await _essentialsService.PickFileAsync(PickerSource, false, uploadFileSizeInMb, uploadFileType);
                // Only a result with bytes replaces the empty model. FileSize and IsValidFileType
                // are copied from it as well.
                if (data.File != null)
                {
                    FileSize = data.FileSize;
                    IsValidFileType = data.IsValidFileType;
                    DocumentData = data;
                }

            }

            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the caller sees DocumentData with
                // File null and stops.
                Logger.LogException(ex);
            }
            finally
            {
                Logger.Log("Exit", nameof(PickAndShowAsync));
            }
        }
        
        /// <summary>
        /// Fills the display fields from an attachment given by the caller. A null attachment
        /// changes nothing and is only logged.
        /// </summary>
        public async Task AttachmentDetails(AttachmentModel? result)
        {
            Logger.Log("Entry", nameof(AttachmentDetails));
            if (result != null)
            {
                Attachment = result.File;
                // The displayed name is shortened at its tail using the FileLength15 constant.
                FileName = FileNameTrailTruncate.GetTailTruncatedDocumentName(result.FileName, BusinessLogic.Constants.FileLength15);
                _fileType = result.ContentType;
                DocumentData = result;
                FileExtension = result.FileExtension;

                // Preview needs non-empty bytes, a file name and a content type; if any is
                // missing, preview is off.
                IsPreviewAvailable = Attachment.Length > 0 && !string.IsNullOrEmpty(FileName) && !string.IsNullOrEmpty(_fileType);
                // Explicitly raises change notifications for the preview flag and the file name.
                await RaisePropertyChanged(nameof(IsPreviewAvailable));
                await RaisePropertyChanged(nameof(FileName));
            }
            Logger.Log("Exit", nameof(AttachmentDetails));
        }

        /// <summary>
        /// Shows a picked file as selected only when it has bytes and PopupStepData is set. The
        /// document name and the selected-file view come from the field matched by
        /// PopupDependentFieldId.
        /// </summary>
        public void BindFileDataToBindableModel()
        {
            if (DocumentData != null && DocumentData.File != null && DocumentData.File.Length > 0)
            {
                IsFileSelected = true;
                IsPreviewAvailable = true;
                if (PopupStepData != null)
                {
                    // The match compares text: a field with No 12 matches only when
                    // PopupDependentFieldId is "12".
                    var field = PopupStepData.Fields.Find(x => x.No.ToString() == PopupDependentFieldId);
                    if (field != null)
                    {
                        if (field.ResInterfaceList is not null && field.ResInterfaceList.Count > 0)
                        {
                            if (field.ResInterfaceList.Exists(x => x.Type == TypeInterface.DocumentType.ToString()))
                            {
                                // The DocumentType entry's Action plus the extension becomes the
                                // file name. For example, Action "Passport" with extension ".pdf"
                                // gives "Passport.pdf".
                                FileName = field.ResInterfaceList.Find(x => x.Type == TypeInterface.DocumentType.ToString()).Action;
                                FileName += DocumentData.FileExtension;
                                DocumentData.FileName = FileName;
                                // SelectedFileData and SavedDocumentName are filled from the same
                                // renamed attachment.
                                SelectedFileData = DocumentData;
                                SavedDocumentName = FileName;
                                MivarexSelectedFileBlockVm.Placeholder = LocalizationService.GetLocalizedString(field.ResId);
                                MivarexSelectedFileBlockVm.FileName = DocumentData.FileName;
                                MivarexSelectedFileBlockVm.IsPreviewAvailable = true;
                                MivarexSelectedFileBlockVm.LayoutBackgroundColor = _colors.White;
                                UploadType = UploadType.SelectedFileView;
                            }
                        }
                        // The shared popup receives the attachment whenever the field is found,
                        // even if the field has no DocumentType entry and the view has not
                        // switched.
                        _defaultPopupViewModel?.GetSelectedFileCommand.Execute(DocumentData);
                    }
                }
                else
                {
                    // Without step data, the selection is undone even though the file has bytes.
                    IsPreviewAvailable = false;
                    IsFileSelected = false;
                    MivarexSelectedFileBlockVm.FileName = string.Empty;
                    MivarexSelectedFileBlockVm.IsPreviewAvailable = false;
                    UploadType = UploadType.SelectFileAndTakePhoto;
                }
            }
            else
            {
                IsPreviewAvailable = false;
                IsFileSelected = false;
                MivarexSelectedFileBlockVm.FileName = string.Empty;
                MivarexSelectedFileBlockVm.IsPreviewAvailable = false;
                UploadType = UploadType.SelectFileAndTakePhoto;
            }
            // An extra notification for IsPreviewAvailable, sent whichever branch ran.
            RaisePropertyChanged(nameof(IsPreviewAvailable));
        }

        /// <summary>
        /// Reads the FileSize entry's Action as whole megabytes, so "10" gives 10 and an empty
        /// Action gives 0. With no entry, the previous limit is kept.
        /// </summary>
        public void GetMaxFileSize()
        {
            if(ResInterfaceList != null && ResInterfaceList.Count() > 0)
            {
                if(ResInterfaceList.Exists(x => x.Type == TypeInterface.FileSize.ToString()))
                {
                    // A non-numeric Action makes Convert.ToInt32 throw a FormatException, which
                    // the calling command does not catch.
                    UpLoadSizeInMb = !string.IsNullOrEmpty(ResInterfaceList.Find(x => x.Type == TypeInterface.FileSize.ToString()).Action) ? Convert.ToInt32(ResInterfaceList.Find(x => x.Type == TypeInterface.FileSize.ToString()).Action) : 0;
                }
            }
        }

        /// <summary>
        /// Copies the FileType entry's Action into UploadFileType. With no entry, or an empty list,
        /// the previous value is kept.
        /// </summary>
        public void GetUploadFileType()
        {
            if (ResInterfaceList != null && ResInterfaceList.Count() > 0)
            {
                if (ResInterfaceList.Exists(x => x.Type == TypeInterface.FileType.ToString()))
                {
                    UploadFileType = ResInterfaceList.Find(x => x.Type == TypeInterface.FileType.ToString()).Action;
                }
            }
        }

        /// <summary>
        /// When the block is visible, returns the view to the pick/photo buttons and loads the
        /// three description texts. DocumentData is not cleared here.
        /// </summary>
        public override void UpdateProperies()
        {
            base.UpdateProperies();
            if (IsVisible)
            {
                IsDocumentInfoMessageVisible = true;
                IsPreviewAvailable = false;
                MivarexSelectedFileBlockVm.FileName = string.Empty;
                MivarexSelectedFileBlockVm.IsPreviewAvailable = false;
                UploadType = UploadType.SelectFileAndTakePhoto;
                Description1 = LocalizationService.GetLocalizedString("UploadText1");
                Description2 = LocalizationService.GetLocalizedString("UploadText2");
                Description3 = LocalizationService.GetLocalizedString("UploadText3");
            }
        }

        /// <summary>
        /// Decodes the image, resizes it to the given width and height with ResizeMode.Bleed, and
        /// re-encodes it as PNG whatever the input format was.
        /// </summary>
        public async Task<byte[]> ResizeImage(Stream stream, float width, float height)
        {
            // Stays empty if the image cannot be decoded, in which case the caller gets a
            // zero-length array.
            byte[] newImagebyteArray = new byte[0];
            ((BaseViewModel)_navigationService.CurrentPage().BindingContext).IsBusy = true;
            // Decoding and encoding run on a background thread. The current page's IsBusy flag is
            // set before this starts and cleared after it finishes.
            await Task.Run(() =>
            {
                // ImageFormat.Png is passed as the format for reading the stream.
                var image = PlatformImage.FromStream(stream, ImageFormat.Png);
                if (image != null)
                {
                    // Resize is called with width first and height second.
                    var newImage = image.Resize(width, height, ResizeMode.Bleed, false);
                    using (var newIimageStream = new MemoryStream())
                    {
                        // The output is always PNG.
                        newImage.Save(newIimageStream, ImageFormat.Png);
                        newImagebyteArray = newIimageStream.ToArray();
                    }
                }
            });
            ((BaseViewModel)_navigationService.CurrentPage().BindingContext).IsBusy = false;
            return newImagebyteArray;
        }

        /// <summary>
        /// A standalone copy of the first compression round of the photo flow. It asks, retakes and
        /// resizes once, and does not check the size again. Being async void, it cannot be awaited
        /// by callers.
        /// </summary>
        public async void FileCompressionLogic()
        {
            await Task.Delay(1000);

            var dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.OkCancelWarning, LocalizationService.GetLocalizedString("lblFileSizeExceed"), string.Format(LocalizationService.GetLocalizedString("lblFileSizeExceedWarningMessage"), DocumentData.FileSize, UpLoadSizeInMb), "");

            var result = (ReturnButton)await _navigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
            {
                viewModel.Prepare(dialogViewParameterModel);
            }, new PopupClear { ReturnData = ReturnButton.Cancel });

            if (result == ReturnButton.Ok)
            {
                await Task.Delay(1000);
                var compressioParamater = new CompressPhotoReturnParameterModel(new PhotoCompressionModel(), ReturnButton.Cancel);
                // If this popup is dismissed, it returns null compression data with
                // ReturnButton.Cancel, which leads to the reset branch.
                var compressionResult = (CompressPhotoReturnParameterModel)await _navigationService.ShowPopupAsync<PhotoCompressionPopupViewModel>(viewModel => { viewModel.Prepare(UpLoadSizeInMb); }, new PopupClear { ReturnData = new CompressPhotoReturnParameterModel(null, ReturnButton.Cancel) });
                // On Yes, the photo is retaken and resized to the chosen pixel size, and the new
                // bytes replace DocumentData.File.
                if (compressionResult != null && compressionResult.CompressioData != null && compressionResult.ReturnButton == ReturnButton.Yes)
                {
                    await Task.Delay(1000);
                    DocumentData = (AttachmentModel)await _navigationService.ShowPopupAsync<PhotoPopupViewModel>(viewModel =>
                    {
                        viewModel.Prepare();
                    }, new PopupClear { ReturnData = new AttachmentModel() });

                    if (DocumentData == null || DocumentData.File == null)
                    {
                        return;
                    }

                    Stream stream = new MemoryStream(DocumentData.File);
                    var newFile = await ResizeImage(stream, compressionResult.CompressioData.PixelWidth,
                        compressionResult.CompressioData.PixelHeight);

                    DocumentData.File = newFile;
                }
                else if (compressionResult.ReturnButton == ReturnButton.Cancel)
                {
                    if (_defaultPopupViewModel != null)
                    {
                        _defaultPopupViewModel.DocumentData = null;
                    }
                    DocumentData = null;
                    IsPreviewAvailable = false;
                    IsFileSelected = false;
                    MivarexSelectedFileBlockVm.FileName = string.Empty;
                    MivarexSelectedFileBlockVm.IsPreviewAvailable = false;
                    UploadType = UploadType.SelectFileAndTakePhoto;
                    return;
                }
            }
            else
            {
                if (_defaultPopupViewModel != null)
                {
                    _defaultPopupViewModel.DocumentData = null;
                }
                DocumentData = null;
                IsPreviewAvailable = false;
                IsFileSelected = false;
                MivarexSelectedFileBlockVm.FileName = string.Empty;
                MivarexSelectedFileBlockVm.IsPreviewAvailable = false;
                UploadType = UploadType.SelectFileAndTakePhoto;
            }
        }
        //// Localization
        public string SelectFile { get => LocalizationService.GetLocalizedString("SelectFile"); }
        /// <summary>
        /// Each of these getters looks up its text on every read rather than caching it.
        /// </summary>
        public string OrPlaceholderText { get => LocalizationService.GetLocalizedString("OrPlaceholder"); }
        public string DocUploadphotoText { get => LocalizationService.GetLocalizedString("DocUploadphoto"); }

        /// <summary>
        /// Uses the key "SelectFile_", which is different from the key behind SelectFile.
        /// </summary>
        public string SelectFileWithStar { get => LocalizationService.GetLocalizedString("SelectFile_"); }
        public string CoverLetter { get => LocalizationService.GetLocalizedString("CoverLetter"); }

        /// <summary>
        /// Reads the same key as DocUploadphotoText.
        /// </summary>
        public string DocUploadphoto { get => LocalizationService.GetLocalizedString("DocUploadphoto"); }
        public string Description { get => LocalizationService.GetLocalizedString("Description"); }
        public string AddAttachment { get => LocalizationService.GetLocalizedString("AddAttachment"); }        
    }
}
