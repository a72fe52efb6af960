/*
 * Drives a document upload screen for a list of document categories. Prepare stores the
 * categories, reads the take-photo feature flag, builds the upload, selected-file and button block
 * models, and wires this class's commands into them. It must run before any property setter that
 * touches those blocks, because those setters dereference them. Choosing a category goes through
 * SelectedDocTypeEntityItem, which clears any attached file and sets the upload limits. A picked
 * file comes back through GetSelectedFileCommand and AttachmentDetails into DocumentData, which
 * switches the blocks to preview mode. UploadCommand then checks the file type and the
 * per-category count limit before UploadDocument base64-encodes the file and sends it.
 */
using System.Net.Http.Headers;
using System.Windows.Input;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;

namespace CalreTix.Core.ViewModels.DocumentManagement
{
    public partial class UploadDocumentViewModel : BaseViewModel<List<DocumentCatgoryItemBindableModel>, UploadResultParameters>
    {
        /// <summary>
        /// Categories handed to Prepare. The first entry's CountryCode decides the US-specific
        /// labels and description visibility, and it also supplies the request's SourceCountry.
        /// </summary>
        private List<DocumentCatgoryItemBindableModel> _documentTypeList;
        /// <summary>
        /// Content type of the picked file; AttachmentDetails requires it to be non-empty before it
        /// turns preview on.
        /// </summary>
        private string _fileType;
        private bool _filePickError;
        /// <summary>
        /// Chooses the analytics label "Photo" or "File" after a successful upload.
        /// </summary>
        private bool _isTakePhoto;
        /// <summary>
        /// Raw bytes of the picked file. UploadDocument base64-encodes them, and UploadCommand
        /// treats null as "no file selected".
        /// </summary>
        private byte[] _attachment;
        private bool _isPreviewAvailable;
        /// <summary>
        /// Full picked attachment; its FileName is the untruncated name sent in the upload request.
        /// </summary>
        private AttachmentModel _documentData;
        private DocumentCatgoryItemBindableModel _selectedDocTypeEntityItem;
        /// <summary>
        /// Becomes the Uploaded result that CancelButtonCommand returns to the caller.
        /// </summary>
        private bool _isUploadMore;
        private bool _isUploadButtonEnabled;
        private bool _isCategorySelected;
        private bool _isDocumentUploaded;
        private bool _isDescriptionVisible;
        private List<string> _uploadedFileTypes;
        private ICommand _previewDocumentCommand;
        private Command<DocumentCatgoryItemBindableModel> _selectedDocTypeCommand;
        private ICommand _removeAttachCommand;
        private ICommand _uploadCommand;

        /// <summary>
        /// The toolkit generates an observable MivarexUploadBlockVm property from this field. It
        /// stays null until Prepare creates it.
        /// </summary>
        [ObservableProperty]
        private MivarexUploadControlBlockModel mivarexUploadBlockVm;
        [ObservableProperty]
        private SelectedFileViewControlBlockModel mivarexSelectedFileViewControlBlockModel;
        [ObservableProperty]
        private MivarexButtonControlBlockModel mivarexButtonControlBlockModelVm;

        public List<DocumentCatgoryItemBindableModel> DocumentTypeList
        {
            get => _documentTypeList;
            set => SetProperty(ref _documentTypeList, value);
        }

        public string Header => LocalizationService.GetLocalizedString("Upload");

        private readonly IColors _colors;
        private readonly IEssentialsService _essentialsService;
        private readonly ISecureStorage _secureStorageService;
        private readonly IAppConfigService _appConfigService;
        private readonly IDocumentService _documentService;
        private readonly IFileService _fileService;
        private readonly IAlertService _alertService;
        private readonly IConfigurationService _configurationService;

        public string PickerSource { get; set; }

        public byte[] Attachment
        {
            get => _attachment;
            set => SetProperty(ref _attachment, value);
        }

        /// <summary>
        /// True shows the selected-file view. False falls back to a pick mode: SelectFile when
        /// photos are blocked app-wide or by the chosen category, otherwise SelectFileAndTakePhoto.
        /// </summary>
        public bool IsPreviewAvailable
        {
            get => _isPreviewAvailable;
            set
            {
                SetProperty(ref _isPreviewAvailable, value);
                if (_isPreviewAvailable)
                {
                    MivarexUploadBlockVm.UploadType = UploadType.SelectedFileView;
                    MivarexUploadBlockVm.IsPreviewAvailable = true;
                    MivarexSelectedFileViewControlBlockModel.IsPreviewAvailable = true;
                }
                else
                {
                    // The app-wide flag is checked first, so it wins over any category setting.
                    // The same three-way choice is repeated in the DocumentData and
                    // SelectedDocTypeEntityItem setters and in GetSelectedFileCommand.
                    if (CannotTakePhoto)
                    {
                        MivarexUploadBlockVm.UploadType = UploadType.SelectFile;
                    }
                    else if (
                        SelectedDocTypeEntityItem != null
                        && SelectedDocTypeEntityItem.Item != null
                        && SelectedDocTypeEntityItem.Item.TakePhotoBlocked
                    )
                    {
                        MivarexUploadBlockVm.UploadType = UploadType.SelectFile;
                    }
                    else
                    {
                        MivarexUploadBlockVm.UploadType = UploadType.SelectFileAndTakePhoto;
                    }
                    MivarexUploadBlockVm.IsPreviewAvailable = false;
                    MivarexSelectedFileViewControlBlockModel.IsPreviewAvailable = false;
                }

                RaisePropertyChanged(nameof(IsPreviewAvailable));
            }
        }

        /// <summary>
        /// Assigning an AttachmentModel with a non-empty File shows the preview and the orange
        /// upload button. Null, a null File or a zero-length File resets to pick mode and hides the
        /// button, which is how new AttachmentModel() is used to clear the screen.
        /// </summary>
        public AttachmentModel DocumentData
        {
            get => _documentData;
            set
            {
                SetProperty(ref _documentData, value);
                // Example: a 1024-byte file takes the preview branch, while new AttachmentModel()
                // with no bytes takes the reset branch.
                if (value != null && value.File != null && value.File.Length > 0)
                {
                    MivarexUploadBlockVm.UploadType = UploadType.SelectedFileView;
                    MivarexUploadBlockVm.IsPreviewAvailable = true;
                    MivarexSelectedFileViewControlBlockModel.IsPreviewAvailable = true;
                    MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = true;
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                }
                else
                {
                    if (CannotTakePhoto)
                    {
                        MivarexUploadBlockVm.UploadType = UploadType.SelectFile;
                    }
                    else if (
                        SelectedDocTypeEntityItem != null
                        && SelectedDocTypeEntityItem.Item != null
                        && SelectedDocTypeEntityItem.Item.TakePhotoBlocked
                    )
                    {
                        MivarexUploadBlockVm.UploadType = UploadType.SelectFile;
                    }
                    else
                    {
                        MivarexUploadBlockVm.UploadType = UploadType.SelectFileAndTakePhoto;
                    }
                    MivarexUploadBlockVm.IsPreviewAvailable = false;
                    MivarexSelectedFileViewControlBlockModel.IsPreviewAvailable = false;
                    MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = false;
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                }
            }
        }

        /// <summary>
        /// Order matters here. Setting SelectedDocTypeText first runs RemoveAttachCommand, so
        /// changing category always discards the attached file. The flags and count come next, and
        /// the field is stored after them.
        /// </summary>
        public DocumentCatgoryItemBindableModel SelectedDocTypeEntityItem
        {
            get => _selectedDocTypeEntityItem;
            set
            {
                // A null category yields null text, which takes the deselected branch below and
                // hides the description.
                SelectedDocTypeText = value?.DocumentType;
                if (!string.IsNullOrEmpty(SelectedDocTypeText))
                {
                    IsCategorySelected = true;
                    // When the list is null or empty, IsDescriptionVisible keeps whatever value it
                    // had before.
                    if (DocumentTypeList != null && DocumentTypeList.Count > 0)
                    {
                        // US is decided from the first list entry, not from the selected category,
                        // and it always hides the description field.
                        if (DocumentTypeList[0].Item.CountryCode == "US")
                        {
                            IsDescriptionVisible = false;
                        }
                        else
                        {
                            IsDescriptionVisible = IsCategorySelected;
                        }
                    }
                }
                else
                {
                    IsCategorySelected = false;
                    IsDescriptionVisible = IsCategorySelected;
                }
                // Uses the incoming value, because the field has not been stored yet. A null
                // category passes a null code, which normally matches nothing and gives 0.
                DocumentTypeCount = GetDocumentsCount(value?.Item?.DocumentTypeCode);
                RaisePropertyChanged(nameof(IsCategorySelected));
                RaisePropertyChanged(nameof(IsDescriptionVisible));
                // Must come before the upload-mode choice below, which reads the new value through
                // the getter.
                SetProperty(ref _selectedDocTypeEntityItem, value);
                if (CannotTakePhoto)
                {
                    MivarexUploadBlockVm.UploadType = UploadType.SelectFile;
                }
                else if (
                    SelectedDocTypeEntityItem != null
                    && SelectedDocTypeEntityItem.Item != null
                    && SelectedDocTypeEntityItem.Item.TakePhotoBlocked
                )
                {
                    MivarexUploadBlockVm.UploadType = UploadType.SelectFile;
                }
                else
                {
                    MivarexUploadBlockVm.UploadType = UploadType.SelectFileAndTakePhoto;
                }

                // Copies the chosen category's size and file-type limits into the upload block;
                // both become null when no category is chosen.
                MivarexUploadBlockVm.UpLoadSizeInMb = SelectedDocTypeEntityItem?.Item?.UpLoadSizeInMb;
                MivarexUploadBlockVm.UploadFileType = SelectedDocTypeEntityItem?.Item?.UploadFileType;
            }
        }

        public bool IsUploadMore
        {
            get => _isUploadMore;
            set => SetProperty(ref _isUploadMore, value);
        }

        public bool IsUploadButtonEnabled
        {
            get => _isUploadButtonEnabled;
            set => SetProperty(ref _isUploadButtonEnabled, value);
        }

        public bool IsCategorySelected
        {
            get => _isCategorySelected;
            set => SetProperty(ref _isCategorySelected, value);
        }

        public bool IsDocumentUploaded
        {
            get => _isDocumentUploaded;
            set => SetProperty(ref _isDocumentUploaded, value);
        }

        public bool IsDescriptionVisible
        {
            get => _isDescriptionVisible;
            set => SetProperty(ref _isDescriptionVisible, value);
        }

        public List<string> UploadedFileTypes
        {
            get => _uploadedFileTypes;
            set => SetProperty(ref _uploadedFileTypes, value);
        }

        private string _fileExtension;

        public string FileExtension
        {
            get => _fileExtension;
            set => SetProperty(ref _fileExtension, value);
        }

        private static string greyColor = "#ABABAB";
        private static string primaryOrangeColor = "#C25700";

        public string DocTitle => LocalizationService.GetLocalizedString("Upload");

        private string _fileName;

        /// <summary>
        /// A non-empty name sets IsValidationSuccess, which UploadDocument requires before it sends
        /// anything. Null or an empty string clears it.
        /// </summary>
        public string FileName
        {
            get => _fileName;
            set
            {
                IsValidationSuccess = !String.IsNullOrEmpty(value);
                MivarexUploadBlockVm.FileName = value;
                MivarexSelectedFileViewControlBlockModel.FileName = value;
                SetProperty(ref _fileName, value);
            }
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        private bool _isValidationSuccess;

        public bool IsValidationSuccess
        {
            get => _isValidationSuccess;
            set => SetProperty(ref _isValidationSuccess, value);
        }

        private string _docDescription;

        public string DocDescription
        {
            get => _docDescription;
            set => SetProperty(ref _docDescription, value);
        }

        private bool _closeInterval;

        public bool CloseInterval
        {
            get => _closeInterval;
            set => SetProperty(ref _closeInterval, value);
        }

        private bool _isValidFileType;

        public bool IsValidFileType
        {
            get => _isValidFileType;
            set => SetProperty(ref _isValidFileType, value);
        }

        private double _fileSize;

        public double FileSize
        {
            get => _fileSize;
            set => SetProperty(ref _fileSize, value);
        }

        private int? _documentTypeCount;
        /// <summary>
        /// Set once in Prepare from the "documents"/"takePhoto" feature flag. When true, only file
        /// selection is offered.
        /// </summary>
        private bool CannotTakePhoto { get; set; }

        /// <summary>
        /// Number of existing documents in the selected category. UploadCommand compares it with
        /// the configured limit and adds one after each upload. The setter notifies on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public int? DocumentTypeCount
        {
            get { return _documentTypeCount; }
            set
            {
                _documentTypeCount = value;
                OnPropertyChanged(nameof(DocumentTypeCount));
            }
        }

        private Color _uploadButtonColor;

        public Color UploadButtonColor
        {
            get { return _uploadButtonColor; }
            set { SetProperty(ref _uploadButtonColor, value); }
        }

        private bool DocumentDescription { get; set; }

        public string DocTypeHintText => LocalizationService.GetLocalizedString("DocTypeHintText");
        public string Description => LocalizationService.GetLocalizedString("Description");
        public string Cancel => LocalizationService.GetLocalizedString("Cancel");

        private bool _isUploadButtonTapped;

        /// <summary>
        /// Guards against double taps. UploadCommand sets it at the start and clears it on every
        /// exit path, and any non-empty query in ApplyQueryAttributes also clears it.
        /// </summary>
        public bool IsUploadButtonTapped
        {
            get => _isUploadButtonTapped;
            set => SetProperty(ref _isUploadButtonTapped, value);
        }

        /// <summary>
        /// Given to the upload block as AttachDocumentCommand and receives the picked file. A file
        /// with bytes goes to AttachmentDetails. Null or empty input restores the pick mode and
        /// only logs.
        /// </summary>
        public Command<AttachmentModel> GetSelectedFileCommand
        {
            get
            {
                return new Command<AttachmentModel>(async (AttachmentModel attachmentData) =>
                {
                    _filePickError = false;
                    if (attachmentData != null && attachmentData.File != null && attachmentData.File.Length > 0)
                    {
                        await AttachmentDetails(attachmentData);
                    }
                    else
                    {
                        _filePickError = false;
                        if (CannotTakePhoto)
                        {
                            MivarexUploadBlockVm.UploadType = UploadType.SelectFile;
                        }
                        else if (
                            SelectedDocTypeEntityItem != null
                            && SelectedDocTypeEntityItem.Item != null
                            && SelectedDocTypeEntityItem.Item.TakePhotoBlocked
                        )
                        {
                            MivarexUploadBlockVm.UploadType = UploadType.SelectFile;
                        }
                        else
                        {
                            MivarexUploadBlockVm.UploadType = UploadType.SelectFileAndTakePhoto;
                        }

                        Logger.Log("Exit pick up file result null", "GetSelectedFileCommand", null);
                    }
                    // After 750 ms, both secure-storage flags are reset to "false", whichever
                    // branch ran above.
                    await Task.Delay(750);
                    await _secureStorageService.SetAsync("file_picker", "false");
                    await _secureStorageService.SetAsync("file_uploaded", "false");
                });
            }
        }

        /// <summary>
        /// Only replaces DocumentData, which hides the preview and disables the button. Unlike
        /// RemoveAttachCommand, it leaves FileName, Attachment and IsValidationSuccess as they
        /// were.
        /// </summary>
        public ICommand CloseButtonCommand
        {
            get
            {
                return new Command(() =>
                {
                    DocumentData = new AttachmentModel();
                });
            }
        }

        /// <summary>
        /// Uploaded is true only after a successful upload whose success dialog returned Ok.
        /// </summary>
        public ICommand CancelButtonCommand
        {
            get
            {
                return new Command(() =>
                {
                    NavigationService.Close(this, new UploadResultParameters()
                    {
                        Uploaded = IsUploadMore
                    });
                });
            }
        }

        /// <summary>
        /// CloseInterval works as a one-shot latch: once a close has started, further taps do
        /// nothing until Prepare resets it. Taps while IsBusy are ignored too. With a category
        /// chosen or a file attached, the user must confirm exit, and a cleared popup counts as No.
        /// </summary>
        public ICommand BackButtonCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (CloseInterval == false)
                        {
                            if (!IsBusy)
                            {
                                if (SelectedDocTypeEntityItem != null
                                || (DocumentData != null && DocumentData.File != null && DocumentData.File.Length > 0))
                                {
                                    // Set before the popup appears, matching ApplyQueryAttributes,
                                    // which sets the same flag when a ReturnValue comes back.
                                    IsAvoidReload = true;
                                    var dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.YesNo, LocalizationService.GetLocalizedString("ConfirmExit"), LocalizationService.GetLocalizedString("NavigationBackExitConfirmation"), "");
                                    var popupResult = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                                    {
                                        viewModel.Prepare(dialogViewParameterModel);
                                    }, new PopupClear { ReturnData = ReturnButton.No });

                                    if (popupResult == ReturnButton.Yes)
                                    {
                                        // Clears the attachment before closing, which also hides
                                        // the preview and button during the one-second wait.
                                        DocumentData = new AttachmentModel();
                                        CloseInterval = true;
                                        await Task.Delay(1000);
                                        IsBusy = true;
                                        await NavigationService.Close(this);
                                        IsBusy = false;
                                    }
                                }
                                else
                                {
                                    // After a successful upload the close waits one second;
                                    // otherwise it closes at once.
                                    if (IsDocumentUploaded)
                                    {
                                        CloseInterval = true;
                                        await Task.Delay(1000);
                                        IsBusy = true;
                                        await NavigationService.Close(this);
                                        IsBusy = false;
                                    }
                                    else
                                    {
                                        CloseInterval = true;
                                        IsBusy = true;
                                        await NavigationService.Close(this);
                                        IsBusy = false;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Clears IsBusy so that a failed close does not leave the screen stuck
                        // busy.
                        IsBusy = false;
                        Logger.Log(ex.Message, "BackButtonCommand", null);
                    }
                });
            }
        }

        /// <summary>
        /// A name without an extension gets ".pdf" appended on DocumentData itself, so "scan"
        /// becomes "scan.pdf" for later previews and the upload request. iOS navigates to an in-app
        /// preview, Android saves the file and opens it, and other platforms do nothing.
        /// </summary>
        public ICommand PreviewDocumentCommand => _previewDocumentCommand ??= new Command(async () =>
         {
             if (DocumentData != null)
             {
                 if (string.IsNullOrEmpty(Path.GetExtension(DocumentData.FileName)))
                 {
                     DocumentData.FileName += ".pdf";
                 }

                 if (_essentialsService.GetPlatform() == DevicePlatform.iOS)
                 {
                     await NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(DocumentData);
                 }

                 if (_essentialsService.GetPlatform() == DevicePlatform.Android)
                 {
                     try
                     {
                         await _fileService.SaveAndOpenFileAsync(DocumentData.File, DocumentData.FileName);
                     }
                     catch
                     {
                         // Failures from saving or opening the file on Android are shown as an
                         // unsupported-file alert instead of propagating.
                         await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FileNotSupported"));
                     }
                 }

             }
         });

        /// <summary>
        /// Linear scan that returns the DocumentLists count of the first entry whose code matches.
        /// It returns 0 when the list is null, nothing matches, or the configuration is null.
        /// Example: entries CV with 3 documents and Certificates with 1, queried with the
        /// Certificates code, returns 1.
        /// </summary>
        public int GetDocumentsCount(string documentTypeCode)
        {
            int DcoumentsCount = 0;
            if (DocumentTypeList != null)
            {
                foreach (var item in DocumentTypeList)
                {
                    // A null configuration makes every entry fail this test, so the count stays 0.
                    if (item != null && _configurationService.Configuration != null && documentTypeCode == item.Item.DocumentTypeCode)
                    {
                        DcoumentsCount = item.Item.DocumentLists.Count;
                        break;
                    }
                }
            }
            return DcoumentsCount;
        }

        /// <summary>
        /// A null or empty query is ignored entirely. A ReturnValue key marks a return from another
        /// page, so the flag is set and the base handling is skipped. Any other query goes to the
        /// base class.
        /// </summary>
        public override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query != null && query.Count > 0)
            {
                IsUploadButtonTapped = false;
                if (query.ContainsKey("ReturnValue"))
                {
                    IsAvoidReload = true;
                }
                else
                {
                    base.ApplyQueryAttributes(query);
                }
            }
        }

        /// <summary>
        /// Cached so bindings reuse one instance. Assigning through the property runs the full
        /// setter, including clearing the attachment.
        /// </summary>
        public Command<DocumentCatgoryItemBindableModel> SelectedDocTypeCommand =>
            _selectedDocTypeCommand ??= new Command<DocumentCatgoryItemBindableModel>((selected) =>
            {
                SelectedDocTypeEntityItem = selected;
                if (SelectedDocTypeEntityItem != null)
                {
                    MivarexUploadBlockVm.UpLoadSizeInMb = SelectedDocTypeEntityItem?.Item?.UpLoadSizeInMb;
                    MivarexUploadBlockVm.UploadFileType = SelectedDocTypeEntityItem?.Item?.UploadFileType;
                }
            });

        private string _selectedDocTypeText;

        /// <summary>
        /// Every assignment runs RemoveAttachCommand, even one with unchanged text, so the current
        /// file is always discarded.
        /// </summary>
        public string SelectedDocTypeText
        {
            get => _selectedDocTypeText;
            set
            {
                IsSelected = !string.IsNullOrEmpty(value);
                RemoveAttachCommand.Execute(null);
                SetProperty(ref _selectedDocTypeText, value);
            }
        }

        /// <summary>
        /// Clears the file state field by field. Setting FileName to null also clears
        /// IsValidationSuccess, and the empty AttachmentModel sends DocumentData through its reset
        /// branch.
        /// </summary>
        public ICommand RemoveAttachCommand => _removeAttachCommand ??= new Command(async () =>
        {
            FileName = null;
            Attachment = null;
            IsPreviewAvailable = false;
            IsValidationSuccess = false;
            DocumentData = new AttachmentModel();
            await Task.CompletedTask;
        });

        /// <summary>
        /// Checks the file type and the per-category limit, then uploads. The file-type check and
        /// the tap guard on entry keep a second tap from starting another upload while one is
        /// running.
        /// </summary>
        public ICommand UploadCommand => _uploadCommand ??= new Command(async () =>
        {
            try
            {
                if (!IsUploadButtonTapped)
                {
                    IsUploadButtonTapped = true;

                    if (DocumentData.IsValidFileType)
                    {
                        // A missing CvCount parses as 0, so no count is below it. A null
                        // DocumentTypeCount makes the lifted comparison false, and both cases show
                        // the limit dialog. Example: count 2 with limit "3" uploads; count 3 shows
                        // the dialog. A non-numeric CvCount throws and ends in the catch below.
                        if (DocumentTypeCount < int.Parse(AppConfigService.AppConfigModel.CvCount ?? "0"))
                        {
                            await UploadDocument();
                            IsUploadButtonTapped = false;

                            // Raised by one after UploadDocument returns, so the next limit check
                            // on this screen counts this attempt.
                            DocumentTypeCount += 1;
                        }
                        else
                        {
                            string message = LocalizationService.GetLocalizedString("LimitExceededMessage");
                            var dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.LongMessage, LocalizationService.GetLocalizedString("LimitExceeded"), message, "");
                            var popupResult = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                            {
                                viewModel.Prepare(dialogViewParameterModel);
                            }, new PopupClear { ReturnData = ReturnButton.No });

                            IsUploadButtonTapped = false;

                            // Choosing Yes on the limit dialog closes the screen after a
                            // one-second delay.
                            if (popupResult == ReturnButton.Yes)
                            {
                                await Task.Delay(1000);
                                await NavigationService.Close(this);
                            }
                        }
                    }
                    else
                    {
                        IsUploadButtonTapped = false;
                        // With no bytes at all the user is asked to pick a file. Otherwise the
                        // rejected file is removed before the invalid-type toast.
                        if (Attachment == null)
                        {
                            _alertService.ShowToastAlert(LocalizationService.GetLocalizedString("pleaseSelectFile"));
                        }
                        else
                        {
                            RemoveAttachCommand.Execute(null);

                            _alertService.ShowToastAlert(LocalizationService.GetLocalizedString("InvalidFileType"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure clears the tap guard so the button can be used again, then logs the
                // exception.
                IsUploadButtonTapped = false;
                Logger.LogException(ex);
            }
        });

        /// <summary>
        /// Stores the injected services. NavigationService, LocalizationService, Logger and
        /// Analytics come from the base class.
        /// </summary>
        public UploadDocumentViewModel(
            IColors colors,
            IEssentialsService essentialsService,
            IDocumentService documentService,
            IFileService fileService,
            IAlertService alertService,
            ISecureStorage secureStorageService,
            IAppConfigService appConfigService,
            IConfigurationService configurationService,
            IServiceProvider serviceProvider)
            : base(colors, serviceProvider)
        {
            Logger.Log("Enter", ".ctor", null);

            _colors = colors;
            _essentialsService = essentialsService;
            _documentService = documentService;
            _fileService = fileService;
            _alertService = alertService;
            _secureStorageService = secureStorageService;
            _appConfigService = appConfigService;
            _configurationService = configurationService;
            ModuleName = "Documents";

            Logger.Log("Exit", ".ctor", null);
        }

        /// <summary>
        /// Prepares the screen for a category list and rebuilds all three block models from
        /// scratch, so it also resets any earlier block state. The first entry's Item must be
        /// non-null when the list is non-empty.
        /// </summary>
        public override void Prepare(List<DocumentCatgoryItemBindableModel> parameter)
        {
            Logger.Log("Enter", "Prepare", null);
            IsFooterVisible = false;
            CloseInterval = false;
            if (parameter != null && parameter.Count > 0)
            {
                if (parameter[0].Item.CountryCode == "US")
                {
                    foreach (var itm in parameter)
                    {
                        // For US lists, only the display label changes. Item.DocumentType keeps
                        // its code, so "DMSCV" shows as the localized "Resume".
                        if (itm.Item.DocumentType == "DMSCV")
                        {
                            itm.DocumentType = LocalizationService.GetLocalizedString("Resume");
                        }
                        else if (itm.Item.DocumentType == "DMSCertificates")
                        {
                            itm.DocumentType = LocalizationService.GetLocalizedString("DMSCertificates_Singular");
                        }
                    }
                }
            }
            // Assigned even when the parameter is null or empty, which leaves GetDocumentsCount
            // returning 0.
            DocumentTypeList = parameter;
            DocDescription = string.Empty;
            IsValidationSuccess = false;
            IsUploadButtonEnabled = false;

            // Read once here; later mode choices reuse this value rather than querying the
            // configuration again.
            CannotTakePhoto = _appConfigService.IsFeatureBlocked(
                _appConfigService.AppConfigModel,
                "documents",
                "takePhoto"
            );

            var _defaultUploadType = UploadType.SelectFileAndTakePhoto;

            if (CannotTakePhoto)
            {
                _defaultUploadType = UploadType.SelectFile;
            }

            // Wires GetSelectedFileCommand in as the block's attach command, which is how picked
            // files reach this view model.
            MivarexUploadBlockVm = new MivarexUploadControlBlockModel(
                _essentialsService,
                _colors,
                _alertService,
                _secureStorageService,
                NavigationService,
                null,
                LocalizationService,
                Logger)
            {
                UploadType = _defaultUploadType,
                AttachDocumentCommand = GetSelectedFileCommand,
                IsDocumentInfoMessageVisible = false,
                Description1 = LocalizationService.GetLocalizedString("UploadText1"),
                Description2 = LocalizationService.GetLocalizedString("UploadText2"),
                Description3 = LocalizationService.GetLocalizedString("UploadText3")
            };

            // Converts pixels to device-independent units, for example 2400 px at density 3 gives
            // 800.
            MivarexUploadBlockVm.ScreenHeight = DeviceDisplay.Current.MainDisplayInfo.Height / DeviceDisplay.Current.MainDisplayInfo.Density;
            MivarexUploadBlockVm.ScreenWidth = DeviceDisplay.Current.MainDisplayInfo.Width / DeviceDisplay.Current.MainDisplayInfo.Density;
            MivarexUploadBlockVm.LayoutBackgroundColor = _colors.BgColor;
            // Usually null here, since no category is chosen yet. The selection setter fills these
            // later.
            MivarexUploadBlockVm.UpLoadSizeInMb = SelectedDocTypeEntityItem?.Item?.UpLoadSizeInMb;
            MivarexUploadBlockVm.UploadFileType = SelectedDocTypeEntityItem?.Item?.UploadFileType;

            MivarexSelectedFileViewControlBlockModel = new SelectedFileViewControlBlockModel(
                _colors,
                LocalizationService,
                Logger)
            {
                PreviewDocumentCommand = PreviewDocumentCommand,
                RemoveAttachCommand = RemoveAttachCommand,
                Placeholder = LocalizationService.GetLocalizedString("FileHeader")
            };

            MivarexButtonControlBlockModelVm = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger)
            {
                ButtonName = LocalizationService.GetLocalizedString("Upload"),
                PrimaryButtonTapCommand = UploadCommand
            };

            // This must follow the block creation above, because the IsPreviewAvailable setter
            // writes to the blocks.
            if (DocumentData != null && DocumentData.File != null && DocumentData.File.Length > 0)
            {
                IsPreviewAvailable = true;
                MivarexSelectedFileViewControlBlockModel.Text = DocumentData.FileName;
                MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = true;
                MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
            }
            else
            {
                IsPreviewAvailable = false;
                MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = false;
                MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
            }
            Logger.Log("Exit", "Prepare", null);
        }

        /// <summary>
        /// Reloading only reruns Initialize; the category list and block models from Prepare are
        /// kept.
        /// </summary>
        protected override async Task ReloadAsync()
        {
            Logger.Log("Enter", nameof(ReloadAsync), null);

            await Initialize();

            Logger.Log("Exit", nameof(ReloadAsync), null);
        }

        public override async Task Initialize()
        {
            Logger.Log("Enter", nameof(Initialize), null);

            await base.Initialize();

            Logger.Log("Exit", nameof(Initialize), null);
        }

        /// <summary>
        /// Copies a picked file into the screen state. The displayed FileName is tail-truncated to
        /// the FileLength15 limit, while DocumentData keeps the full name for upload. DocumentData
        /// switches to preview before the final preview decision below.
        /// </summary>
        public async Task AttachmentDetails(AttachmentModel? result)
        {
            Logger.Log("Entry", nameof(AttachmentDetails), null);
            if (result != null)
            {
                Attachment = result.File;
                FileName = result.FileName.GetTailTruncatedDocumentName(DocumentConstants.FileLength15);
                _fileType = result.ContentType;

                DocumentData = result;
                FileExtension = result.FileExtension;
                // Example: 1024 bytes, "report.pdf" and "application/pdf" give true. An empty
                // content type gives false, which overrides the preview that DocumentData just
                // turned on.
                IsPreviewAvailable = Attachment.Length > 0 && !string.IsNullOrEmpty(FileName) && !string.IsNullOrEmpty(_fileType);
                await RaisePropertyChanged(nameof(IsPreviewAvailable));
                await RaisePropertyChanged(nameof(FileName));
            }
            Logger.Log("Exit", nameof(AttachmentDetails), null);
        }

        /// <summary>
        /// Does nothing unless a file name is set. It sends one document built from the selected
        /// category and the attachment, with country and source system taken from the first list
        /// entry. Only the first response entry is checked.
        /// </summary>
        private async Task UploadDocument()
        {
            Logger.Log("Enter", nameof(UploadDocument), null);
            if (IsValidationSuccess)
            {
                IsBusy = true;
                var returnValue = 0;
                Exception exception = default;
                try
                {
                    var request = new UploadDocumentRequest()
                    {
                        SourceCountry = DocumentTypeList.FirstOrDefault()?.Item?.CountryCode,
                        DocumentSourceApplication = DocumentTypeList.FirstOrDefault()?.Item?.DocumentSourceSystem,
                        Documents = new List<Document>()
                    };
                    Document doc = new Document()
                    {
                        DocumentType = SelectedDocTypeEntityItem.Item.DocumentTypeCode,
                        DocumentName = DocumentData?.FileName,
                    };
                    // Base64 turns every 3 bytes into 4 characters, so a 3 MB file becomes about 4
                    // MB of text in the request.
                    var val = Convert.ToBase64String(Attachment);

                    doc.DocumentContent = val;
                    doc.DocumentDescription = DocDescription;
                    request.Entity = new CandidateDetail();

                    request.Documents.Add(doc);

                    var response = await _documentService.UploadDocument(request);

                    // Success needs a 200 or 201 status and a positive DocumentId. Anything else
                    // shows the generic error toast.
                    if (response[0].StatusCode == 200 || response[0].StatusCode == 201)
                    {
                        if (response[0].DocumentId! != null && response[0].DocumentId > 0)
                        {
                            IsBusy = false;
                            IsUploadMore = false;
                            IsDocumentUploaded = true;
                            // log upload complete analytics
                            var analyticsData = new Dictionary<string, object>();
                            analyticsData.Add("document_type", SelectedDocTypeEntityItem.Item.DocumentTypeCode);
                            if (_isTakePhoto)
                            {
                                analyticsData.Add("attachment", "Photo");
                            }
                            else
                            {
                                analyticsData.Add("attachment", "File");
                            }
                            Analytics.LogAnalytics("documents_profile_add", analyticsData);

                            // Writes "True" to "LatestCvInvalidate" when the uploaded type code is
                            // in the configured DocumentTypeCode list.
                            if (_configurationService.Configuration.DocumentTypeCode.Exists(x => x == doc.DocumentType))
                            {
                                await _secureStorageService.SetAsync("LatestCvInvalidate", bool.TrueString);
                            }

                            // A cleared popup returns UploadCVSuccessConfirmation, which takes
                            // neither branch below and leaves the form as it is.
                            var dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.Ok, LocalizationService.GetLocalizedString("Success"), LocalizationService.GetLocalizedString("DocUploadSuccess"), "");
                            var popupResult = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                            {
                                viewModel.Prepare(dialogViewParameterModel);
                            }, new PopupClear { ReturnData = ReturnButton.UploadCVSuccessConfirmation });

                            // Ok keeps the chosen category and clears the file and description for
                            // another upload, with IsUploadMore set true.
                            if (popupResult == ReturnButton.Ok)
                            {
                                IsUploadMore = true;
                                IsUploadButtonTapped = false;
                                FileName = null;
                                Attachment = null;
                                IsPreviewAvailable = false;
                                IsValidationSuccess = false;
                                DocumentData = new AttachmentModel();

                                DocDescription = string.Empty;
                            }
                            else if (popupResult != ReturnButton.UploadCVSuccessConfirmation)
                            {
                                // With the category and file cleared and IsDocumentUploaded true,
                                // BackButtonCommand skips its confirmation dialog and closes after
                                // its one-second wait.
                                SelectedDocTypeEntityItem = null;
                                DocumentData = new AttachmentModel();
                                BackButtonCommand.Execute(null);
                            }
                            IsBusy = false;
                        }
                        else
                        {
                            IsBusy = false;
                            _alertService.ShowToastAlert(LocalizationService.GetLocalizedString("AlertError"));
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        _alertService.ShowToastAlert(LocalizationService.GetLocalizedString("AlertError"));
                    }
                }
                catch (CustomHttpRequestException ex)
                {
                    exception = ex;
                    returnValue = 1;
                }
                catch (Exception ex)
                {
                    exception = ex;
                    returnValue = 2;
                }
                // The catch blocks only record a code: 1 for HTTP request errors and 2 for
                // anything else. The handling happens here.
                switch (returnValue)
                {
                    case 1:
                        {
                            var ex = (CustomHttpRequestException)exception;
                            IsBusy = false;
                            // A BadRequest of type MaliciousFile gets its own alert. Other HTTP
                            // errors are logged and shown as a generic error toast.
                            if (ex.HttpCode == System.Net.HttpStatusCode.BadRequest && ex.Type == "MaliciousFile")
                            {
                                Logger.LogException(ex);
                                await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"),
                               LocalizationService.GetLocalizedString("MaliciousFile"));
                                return;
                            }
                            Logger.LogException(ex);
                            _alertService.ShowToastAlert(LocalizationService.GetLocalizedString("AlertError"));
                        }
                        break;
                    case 2:
                        {
                            // When the token handler deals with the exception, the method returns
                            // without clearing IsBusy or showing the error view.
                            if (await HandleTokenRequiredException(exception))
                            {
                                return;
                            }
                            IsBusy = false;
                            ShowErrorView(exception);
                        }
                        break;
                }
            }
            Logger.Log("Exit", nameof(UploadDocument), null);
        }

        /// <summary>
        /// Re-raises the localized labels and the upload block so they refresh each time the view
        /// appears, and resets the "file_picker" flag to "false".
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            await RaisePropertyChanged(nameof(LoadingMessage));
            await RaisePropertyChanged(nameof(DocTypeHintText));
            await RaisePropertyChanged(nameof(Description));
            await RaisePropertyChanged(nameof(Cancel));
            await _secureStorageService.SetAsync("file_picker", "false");
            await RaisePropertyChanged(nameof(MivarexUploadBlockVm));
            await RaisePropertyChanged(nameof(Header));
        }
    }
}
