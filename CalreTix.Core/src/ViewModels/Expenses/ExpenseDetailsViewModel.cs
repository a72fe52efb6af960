/*
 * Shows one expense declaration and lets the user act on it. Prepare stores the entry number, and
 * Initialize (also run by ReloadAsync) uses it to fetch the declaration, wrap it in a bindable
 * model and pick the first attached document for display, so Prepare must run before Initialize.
 * Setting Declaration re-raises the display properties computed from it. The commands close the
 * page, reopen the entry for editing, delete it after a confirmation popup, or download its first
 * document.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Expenses;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.DocumentManagement;
using Microsoft.Maui.Devices;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.Expenses
{
    /// <summary>
    /// The navigation parameter is the declaration's entry number; closing passes false, except
    /// after a successful delete, which passes true.
    /// </summary>
    public class ExpenseDetailsViewModel : BaseViewModel<int, bool>
    {
        private readonly IExpensesService _expensesService;
        private readonly IFileService _fileService;

        private int _entryNo;
        /// <summary>
        /// Raw model returned by the service, kept next to the bindable wrapper because the
        /// download command reads its document entry numbers from it.
        /// </summary>
        private DeclarationModel? _declarationModel;
        private readonly IColors _colors;
        private ExpenseDeclarationBindableModel? _declaration;
        private FileAttachmentModel? _fileAttachment;
        private bool _isAttachmentDisplay;

        public string Header => LocalizationService.GetLocalizedString("ViewDetails");

        public bool ShowWbs => Declaration is not null && Declaration.Wbs is not null && !string.IsNullOrEmpty(Declaration.Wbs);
        public bool ShowQuantity
        {
            get
            {
                if (Declaration is not null)
                {
                    // TotalAmount is turned into text and any comma is swapped for a point, so a
                    // total printed as "12,5" becomes "12.5"; the quantity row is shown only when
                    // that text differs from Quantity.
                    string totalAmount = Declaration is not null ? Declaration.TotalAmount.ToString() : string.Empty;
                    if (!string.IsNullOrEmpty(totalAmount) && totalAmount.Contains(',')) totalAmount = totalAmount.Replace(',', '.');
                    return totalAmount != Declaration.Quantity;
                }
                return false;
            }
        }
        /// <summary>
        /// Drops everything from the first point onward, so "3.00" shows as "3" and "3" stays as
        /// is.
        /// </summary>
        public string Quantity => Declaration.Quantity.Contains('.') ? Declaration.Quantity.Split(".")[0] : Declaration.Quantity;

        public ExpenseDeclarationBindableModel? Declaration
        {
            get => _declaration;
            set
            {
                // HeaderText, ShowWbs, ShowQuantity and Quantity are all computed from
                // Declaration, so each must be re-raised here or the view keeps stale values.
                SetProperty(ref _declaration, value);
                RaisePropertyChanged(nameof(HeaderText));
                RaisePropertyChanged(nameof(ShowWbs));
                RaisePropertyChanged(nameof(ShowQuantity));
                RaisePropertyChanged(nameof(Quantity));
            }
        }

        public string HeaderText
        {
            get
            {
                if (Declaration is not null)
                {
                    // Only Approved and Disapproved get a banner text; Submitted, Initial and any
                    // other status give an empty header.
                    return Declaration.ApprovalStatus switch
                    {
                        "Submitted" => string.Empty,
                        "Initial" => string.Empty,
                        "Approved" => this.LocalizationService.GetLocalizedString("DeclarationApproved"),
                        "Disapproved" => this.LocalizationService.GetLocalizedString("DeclarationRejected"),
                        _ => string.Empty,
                    };
                }
                return string.Empty;
            }
        }

        public FileAttachmentModel? FileAttachment
        {
            get => _fileAttachment;
            set
            {
                SetProperty(ref _fileAttachment, value);
                RaisePropertyChanged(nameof(FileAttachment));
            }
        }

        public bool IsAttachmentDisplay
        {
            get => _isAttachmentDisplay;
            set
            {
                SetProperty(ref _isAttachmentDisplay, value);
                RaisePropertyChanged(nameof(IsAttachmentDisplay));
            }
        }

        public ICommand EditExpenseCommand => new Command(async () =>
        {
            // This page is closed with false first, then the edit page opens for the same entry
            // number.
            await NavigationService.Close(this, false);
            await NavigationService.Navigate<ExpenseAddViewModel, int>(_entryNo);
        });

        public ICommand DownloadDocumentCommand => new Command(async () =>
        {
            try
            {
                // Fetch Individual Document
                IsBusy = true;
                // Only the first document is fetched, and only when the declaration has at least
                // one.
                if (Declaration.Documents.ToList().Count > 0)
                {
                    var result = await _expensesService.DocumentDownloadAsync(_declarationModel.Documents.ToList()[0].EntryNo.ToString());
                    // On iOS the decoded bytes go to an in-app preview page; the extension is
                    // taken from the last point onward, so "receipt.pdf" gives ".pdf".
                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        var content = new AttachmentModel
                        {
                            FileExtension = result.Name[result.Name.LastIndexOf('.')..],
                            FileName = result.Name,
                            File = Convert.FromBase64String(result.Content)
                        };
                        await NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(content);
                    }
                    else
                    {
                        // On other platforms the decoded content is saved and opened with the file
                        // service.
                        await _fileService.SaveAndOpenFileAsync(Convert.FromBase64String(result.Content), result.Name);
                    }
                }
                IsBusy = false;
            }
            catch (Exception)
            {
                // Any failure in lookup, download, decoding or opening resets the busy flag and is
                // reported as an unsupported file.
                IsBusy = false;
                await ShowAlert(LocalizationService.GetLocalizedString("Error"), this.LocalizationService.GetLocalizedString("FileNotSupported"));
            }
        });

        public ICommand DetailsViewCloseCommand => new Command(async () =>
        {
            await NavigationService.Close(this, false);
        });

        /// <summary>
        /// Deletes the declaration only after the user picks Delete in its confirmation dialog.
        /// Dismissing the popup returns Cancel, which is its preset return value.
        /// </summary>
        public ICommand DeleteExpenseCommand => new Command(async () =>
        {
            try
            {
                DialogViewParameterModel dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.DeleteConfirm, null, LocalizationService.GetLocalizedString("ExpenseDelete"), "");
                PopupClear popupClear = new PopupClear();
                popupClear.ReturnData = ReturnButton.Cancel;
                var reslutfile = await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel => viewModel.Prepare(dialogViewParameterModel), popupClear);
                // The popup result is cast to ReturnButton; only Delete goes on to remove the
                // declaration.
                if ((ReturnButton)reslutfile == ReturnButton.Delete)
                {
                    IsBusy = true;
                    // After the delete succeeds, the event is logged and the modal page is closed
                    // with true; if the delete throws, the page stays open and the error view is
                    // shown.
                    await _expensesService.DeleteDeclaration(Declaration.EntryNo);
                    Analytics.LogAnalytics("expences_delete", null);
                    await NavigationService.CloseModelPage(this, true);
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                ShowErrorView(ex);
            }
        });

        public ExpenseDetailsViewModel(IColors colors,
            IExpensesService expensesService,
            IFileService fileService,
            IServiceProvider serviceProvider) : base(colors,serviceProvider)
        {
            _colors = colors;
            _expensesService = expensesService;
            _fileService = fileService;
        }

        protected override async Task ReloadAsync()
        {
            this.Logger.Log("Enter", nameof(ReloadAsync));
            await Initialize();
            this.Logger.Log("Exit", nameof(ReloadAsync));
        }

        public override void Prepare(int entryNo)
        {
            this.Logger.Log("Enter", nameof(Prepare));
            _entryNo = entryNo;
            this.Logger.Log("Exit", nameof(Prepare));
        }

        public override async Task Initialize()
        {
            this.Logger.Log("Enter", nameof(Initialize));
            // The base initialization runs before the fetch so the base view model is set up
            // before the declaration is loaded.
            await base.Initialize();
            await FetchDeclarationData();
            this.Logger.Log("Exit", nameof(Initialize));
        }

        private async Task FetchDeclarationData()
        {
            this.Logger.Log("Enter", nameof(FetchDeclarationData));
            try
            {
                IsBusy = true;
                _declarationModel = await _expensesService.GetDeclaration(_entryNo);
                // The service result is wrapped in a bindable model, and assigning Declaration
                // raises all its dependent properties.
                Declaration = new ExpenseDeclarationBindableModel(LocalizationService) { Item = _declarationModel };
                // The attachment area shows only when the declaration has a non-empty document
                // list.
                IsAttachmentDisplay = (Declaration is not null && Declaration.Documents is not null && Declaration.Documents.ToList().Count > 0);
                if (IsAttachmentDisplay)
                {
                    FileAttachment = Declaration?.Documents?.ToList()[0];

                    if (!String.IsNullOrEmpty(FileAttachment.FileName))
                    {
                        // A non-empty file name is tail-truncated to FileLength15 before it is
                        // shown.
                        FileAttachment.FileName = FileNameTrailTruncate.GetTailTruncatedDocumentName(FileAttachment.FileName, BusinessLogic.Constants.FileLength15);
                    }
                }
                else
                {
                    // Without documents an empty attachment model is set, so bindings to
                    // FileAttachment never see null after a successful load.
                    FileAttachment = new FileAttachmentModel();
                }
                await this.RaisePropertyChanged(nameof(FileAttachment));
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                // Exceptions about a required token are handled by the base class; the error view
                // is shown only when that handler returns false.
                if (await HandleTokenRequiredException(ex) == false)
                {
                    ShowErrorView(ex);
                }
            }
            this.Logger.Log("Exit", nameof(FetchDeclarationData));
        }
    }
}
