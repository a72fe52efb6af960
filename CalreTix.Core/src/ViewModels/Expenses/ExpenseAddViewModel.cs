/*
 * Drives the add and edit form for one expense declaration: it loads the contracts still in their
 * valid period, then the projects of the chosen business unit on the chosen date, then that
 * project's WBS codes and work types, and finally saves or submits the declaration with its
 * attachment. Property setters cascade: a date change refetches projects, a project fills the WBS
 * and work type lists, and a work type decides between quantity and amount input and whether a
 * document is required. Each selection is mirrored into block models built in InitalizeBlockModel,
 * whose commands and spinner events feed values back into these properties. Prepare stores the
 * entry number that Initialize then uses to choose between a fresh form and loading a saved
 * declaration through FetchExpenseData.
 */
using System.Runtime;
using CommunityToolkit.Mvvm.ComponentModel;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Expenses;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Resources;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using static CalreTix.BusinessLogic.Constants.TypeButton;

namespace CalreTix.Core.ViewModels.Expenses;

public partial class ExpenseAddViewModel : BaseViewModel<int, bool>
{
    /// <summary>
    /// Starts true and is read by InitalizeBlockModel as the initial dropdown state, before any
    /// setter has run.
    /// </summary>
    private bool _enableEditOption = true;
    private string _header = string.Empty;
    private string _documentValidationMessage = string.Empty;
    /// <summary>
    /// Zero means a new expense. Any other value is the number of an existing declaration, set by
    /// Prepare and replaced by the returned entry number after a first save.
    /// </summary>
    private int _entryNo;
    private readonly IEssentialsService _essentialsService;
    private readonly IExpensesService _expensesService;
    private readonly IAlertService _alertService;
    private readonly ISecureStorage _secureStorageService;
    private readonly IAppRatingService _appRatingService;

    /// <summary>
    /// Declaration as loaded by FetchExpenseData in edit mode; its fields are matched against the
    /// fetched lists to restore each selection.
    /// </summary>
    private DeclarationModel _declarationModel;
    /// <summary>
    /// Documents sent with the upload model. In edit mode index 0 is the stored document and index
    /// 1, when present, a replacement picked after removing it; RemoveAttachCommand and the save
    /// path both rely on that layout.
    /// </summary>
    private readonly List<FileAttachmentModel> _documentList;
    /// <summary>
    /// Full file name sent with the upload, while FileName holds only the shortened display form.
    /// </summary>
    private string _fileNameWithExtension;
    /// <summary>
    /// Handed back by both close commands; it becomes true once a direct save or submit has
    /// succeeded.
    /// </summary>
    private bool _isUpdated;
    private bool _isTakePhoto;
    private bool _uploadErrorMessage;
    private bool _isDocumentMandatory;
    private bool _isAstrikVisible;
    private bool _showWbs;
    private bool _showBusinessUnit = true;
    private string _description;
    private string _fileName;
    private string _dateText;
    private readonly IColors _colors;
    private int? _quantity;
    private decimal? _amount;
    private string _fileDetails;
    private ObservableCollection<ContractModel> _contracts;
    private ObservableCollection<ItemModel> _contractsList;
    private ContractModel _selectedContract;
    private DecalarationEntityModel _selectedDeclarationEntityItem;
    private ObservableCollection<ItemModel> _wbsList;
    private WbsModel _selectedWbs;
    private ObservableCollection<ItemModel> _workTypeList;
    private WorkTypeModel _selectedWorkType;
    private DateTime _date;
    /// <summary>
    /// Starts as an empty collection, so lookups made before the first project fetch find no
    /// entries instead of hitting null.
    /// </summary>
    private ObservableCollection<DecalarationEntityModel> _decalarationEntities = new ObservableCollection<DecalarationEntityModel>();
    private ObservableCollection<ItemModel> _projectList;
    private byte[] _attachment;
    private bool _showDocumentAttachView;

    /// <summary>
    /// All block models are created in InitalizeBlockModel from the constructor, and many setters
    /// below write into them, so they must exist before any of those setters runs.
    /// </summary>
    [ObservableProperty]
    private MivarexUploadControlBlockModel mivarexUploadBlockVm;

    [ObservableProperty]
    private SelectedFileViewControlBlockModel mivarexSelectedFileViewControlBlockModel;

    [ObservableProperty]
    private MivarexDatePickerBlockModel mivarexDatePickerVm;

    [ObservableProperty]
    private MivarexSpinnerBlockModel mivarexSpinnerVmQuantity;

    [ObservableProperty]
    private MivarexSpinnerBlockModel mivarexSpinnerVmAmount;

    [ObservableProperty]
    private AutoSuggestionBlockModel businessUnitAutoSuggestionbox;

    [ObservableProperty]
    private AutoSuggestionBlockModel projectListAutoSuggestionbox;

    [ObservableProperty]
    private AutoSuggestionBlockModel wbsListAutoSuggestionbox;

    [ObservableProperty]
    private AutoSuggestionBlockModel workTypesAutoSuggestionbox;

    /// <summary>
    /// The base constructor sets up the shared services first. InitalizeBlockModel must run before
    /// ShowDocumentAttachView is assigned, because that setter writes to the upload block models.
    /// </summary>
    public ExpenseAddViewModel(IColors colors, IExpensesService expensesService, IEssentialsService essentialsService, IAlertService alertService, ISecureStorage secureStorageService, IServiceProvider serviceProvider, IAppRatingService appRatingService)
		: base(colors, serviceProvider)
	{
        _colors = colors;
        _expensesService = expensesService;
        _essentialsService = essentialsService;
        _appRatingService = appRatingService;
        _alertService = alertService;
        _documentList = new List<FileAttachmentModel>();
        _secureStorageService = secureStorageService;
        ModuleName = "Expenses";
        InitalizeBlockModel();
        ShowDocumentAttachView = false;
    }

    /// <summary>
    /// Turning editing off disables all four suggestion boxes at once; the date picker is enabled
    /// or disabled separately by the load and save paths.
    /// </summary>
    public bool EnableEditOption
    {
        get
        {
            return _enableEditOption;
        }

        set
        {
            SetProperty(ref _enableEditOption, value);
            BusinessUnitAutoSuggestionbox.IsEnabled = value;
            ProjectListAutoSuggestionbox.IsEnabled = value;
            WbsListAutoSuggestionbox.IsEnabled = value;
            WorkTypesAutoSuggestionbox.IsEnabled = value;
            RaisePropertyChanged(nameof(EnableEditOption));
        }
    }

    public string Header
    {
        get { return _header; }
        set
        {
            SetProperty(ref _header, value);
        }
    }

    /// <summary>
    /// A non-empty message also raises UploadErrorMessage and clearing it lowers the flag, so
    /// callers only ever set the text.
    /// </summary>
    public string DocumentValidationMessage
    {
        get { return _documentValidationMessage; }
        set { SetProperty(ref _documentValidationMessage, value); UploadErrorMessage = !string.IsNullOrEmpty(_documentValidationMessage); }
    }

    public bool UploadErrorMessage
    {
        get { return _uploadErrorMessage; }
        set
        {
            SetProperty(ref _uploadErrorMessage, value);
            RaisePropertyChanged(nameof(IsDocumentMandatory));
        }
    }

    /// <summary>
    /// Set false when the selected work type's documents list contains "NotAllowed" and true
    /// otherwise; see SelectedWorkType.
    /// </summary>
    public bool IsDocumentMandatory
    {
        get { return _isDocumentMandatory; }
        set
        {
            SetProperty(ref _isDocumentMandatory, value);
            RaisePropertyChanged(nameof(IsDocumentMandatory));
        }
    }

    /// <summary>
    /// True when the work type's documents list contains "Mandatory". SaveAndSubmitDeclaration
    /// treats this flag as the rule that an attachment is required.
    /// </summary>
    public bool IsAstrikVisible
    {
        get { return _isAstrikVisible; }
        set
        {
            SetProperty(ref _isAstrikVisible, value);
            RaisePropertyChanged(nameof(IsAstrikVisible));
        }
    }

    /// <summary>
    /// The WBS box is shown together with this flag, which SelectedDeclarationEntityItem sets only
    /// for projects with more than one WBS.
    /// </summary>
    public bool ShowWbs
    {
        get { return _showWbs; }
        set
        {
            SetProperty(ref _showWbs, value);
            WbsListAutoSuggestionbox.IsVisible = value;
        }
    }

    /// <summary>
    /// LoadContracts sets this true only when more than one contract remains, so the business unit
    /// box is hidden for zero or one.
    /// </summary>
    public bool ShowBusinessUnit
    {
        get { return _showBusinessUnit; }
        set
        {
            SetProperty(ref _showBusinessUnit, value);
            BusinessUnitAutoSuggestionbox.IsVisible = value;
        }
    }

    /// <summary>
    /// True when a work type is selected and its RegistrationType is anything but "Amount". With no
    /// work type it is false, so the form defaults to amount input; a type registered as "Amount"
    /// also gives false.
    /// </summary>
    public bool ShowQuantity
    {
        get
        {
            if (SelectedWorkType != null && SelectedWorkType.RegistrationType != "Amount")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// The title texts switch to edit wording whenever _entryNo is non-zero, which also becomes the
    /// case after a first save.
    /// </summary>
    public string AddDetails
    {
        get
        {
            if (_entryNo != 0)
            {
                return LocalizationService.GetLocalizedString("EditDetails");
            }
            else
            {
                return LocalizationService.GetLocalizedString("AddDetails");
            }
        }
    }

    public string AddExpense
    {
        get
        {
            if (_entryNo != 0)
            {
                return LocalizationService.GetLocalizedString("EditExpenseDetails");
            }
            else
            {
                return LocalizationService.GetLocalizedString("AddExpense");
            }
        }
    }

    public string Description
    {
        get { return _description; }
        set { SetProperty(ref _description, value); RaisePropertyChanged(nameof(Description)); }
    }

    /// <summary>
    /// A non-empty name switches the upload control to its selected-file view and clears the upload
    /// error; null or empty returns it to pick-or-photo mode. The name goes to both upload block
    /// models so they show the same text.
    /// </summary>
    public string FileName
    {
        get { return _fileName; }

        set
        {
            SetProperty(ref _fileName, value);
            if (!string.IsNullOrEmpty(value))
            {
                MivarexUploadBlockVm.UploadType = UploadType.SelectedFileView;
                MivarexUploadBlockVm.IsPreviewAvailable = true;
                MivarexSelectedFileViewControlBlockModel.IsPreviewAvailable = true;
                UploadErrorMessage = false;
            }
            else
            {
                MivarexUploadBlockVm.UploadType = UploadType.SelectFileAndTakePhoto;
                MivarexUploadBlockVm.IsPreviewAvailable = false;
                MivarexSelectedFileViewControlBlockModel.IsPreviewAvailable = false;
            }

            MivarexUploadBlockVm.FileName = value;
            MivarexSelectedFileViewControlBlockModel.FileName = value;
            // Repeats the mode switch through ShowDocumentAttachView, keeping that flag in step
            // with the file name.
            ShowDocumentAttachView = !string.IsNullOrEmpty(FileName);
        }
    }

    public string DateText
    {
        get { return _dateText; }
        set { SetProperty(ref _dateText, value); }
    }

    public int? Quantity
    {
        get { return _quantity; }
        set
        {
            SetProperty(ref _quantity, value);
        }
    }

    public decimal? Amount
    {
        get { return _amount; }
        set
        {
            SetProperty(ref _amount, value);
        }
    }

    public string FileDetails
    {
        get { return _fileDetails; }
        set { SetProperty(ref _fileDetails, value); }
    }

    public ObservableCollection<ContractModel> Contracts
    {
        get
        {
            return _contracts;
        }
        set
        {
            _contracts = value;
            SetProperty(ref _contracts, value);
        }
    }

    public ObservableCollection<ItemModel> ContractsList
    {
        get
        {
            return _contractsList;
        }
        set
        {
            _contractsList = value;
            SetProperty(ref _contractsList, value);
        }
    }

    /// <summary>
    /// A selected contract bounds the date picker from its valid-from date up to the current moment
    /// and fills the business unit box; clearing it removes both bounds. If converting the contract
    /// date throws, the error is logged and the earlier bounds and box text stay.
    /// </summary>
    public ContractModel SelectedContract
    {
        get { return _selectedContract; }
        set
        {
            SetProperty(ref _selectedContract, value);
            if (_selectedContract != null)
            {
                try
                {
                    MivarexDatePickerVm.MinDate = DateTimeHelper.ConvertStringToDateTime(_selectedContract.ValidPeriod.FromtDate);
                    MivarexDatePickerVm.MaxDate = DateTime.Now;
                    BusinessUnitAutoSuggestionbox.Text = _selectedContract.BusinessUnitDescription;
                }
                catch (Exception ex)
                {
                    this.Logger.Log(ex.StackTrace, "SelectedContract");
                }
            }
            else
            {
                MivarexDatePickerVm.MinDate = null;
                MivarexDatePickerVm.MaxDate = null;
            }
        }
    }

    /// <summary>
    /// Setting a project fills the project box text, then for a non-null project rebuilds the WBS
    /// and work type lists. Clearing the project only empties the box text and leaves the lists,
    /// the WBS and the work type as they were.
    /// </summary>
    public DecalarationEntityModel SelectedDeclarationEntityItem
    {
        get { return _selectedDeclarationEntityItem; }
        set
        {
            SetProperty(ref _selectedDeclarationEntityItem, value);
            ProjectListAutoSuggestionbox.Text = SelectedDeclarationEntityItem?.ProjectName;
            if (_selectedDeclarationEntityItem != null && _selectedDeclarationEntityItem.Wbss != null && _selectedDeclarationEntityItem.Wbss.Count == 1)
            {
                // A project with exactly one WBS gets it selected here, and ShowWbs below stays
                // false because it needs more than one, so that WBS is used without being shown.
                // The list rebuild that follows does not touch the selection.
                SelectedWbs = _selectedDeclarationEntityItem.Wbss[0];
            }

            if (_selectedDeclarationEntityItem != null)
            {
                PopulateWbsForAutoSuggetionList();
                PopulateWorkTypesForAutoSuggetionList();
                ShowWbs = SelectedDeclarationEntityItem != null && SelectedDeclarationEntityItem.Wbss != null && SelectedDeclarationEntityItem.Wbss.Count > 1 ? true : false;
                RaisePropertyChanged(nameof(ShowWbs));
            }
        }
    }

    public ObservableCollection<ItemModel> WbsList
    {
        get
        {
            return _wbsList;
        }
        set
        {
            _wbsList = value;
            SetProperty(ref _wbsList, value);
        }
    }

    public WbsModel SelectedWbs
    {
        get { return _selectedWbs; }
        set
        {
            SetProperty(ref _selectedWbs, value);

            // A null WBS clears the box text.
            WbsListAutoSuggestionbox.Text = SelectedWbs?.WbsCodeDescription;

            RaisePropertyChanged(nameof(SelectedWbs));
        }
    }

    public ObservableCollection<ItemModel> WorkTypeList
    {
        get
        {
            return _workTypeList;
        }
        set
        {
            _workTypeList = value;
            SetProperty(ref _workTypeList, value);
        }
    }

    /// <summary>
    /// Choosing a work type sets the document flags from its WorkTypeDocuments and swaps spinners:
    /// the quantity spinner for non-"Amount" types, the amount spinner otherwise. When
    /// WorkTypeDocuments is null the flags keep the values of the previous type, and a null work
    /// type leaves flags and spinners unchanged.
    /// </summary>
    public WorkTypeModel SelectedWorkType
    {
        get { return _selectedWorkType; }
        set
        {
            SetProperty(ref _selectedWorkType, value);

            WorkTypesAutoSuggestionbox.Text = SelectedWorkType?.WorkTypeCodeDescription;

            if (value != null)
            {
                if (_selectedWorkType.WorkTypeDocuments != null)
                {
                    IsDocumentMandatory = !_selectedWorkType.WorkTypeDocuments.Contains("NotAllowed");
                    IsAstrikVisible = _selectedWorkType.WorkTypeDocuments.Contains("Mandatory");
                }

                RaisePropertyChanged(nameof(SelectedWorkType));
                RaisePropertyChanged(nameof(ShowQuantity));
                MivarexSpinnerVmQuantity.IsVisible = ShowQuantity;
                MivarexSpinnerVmAmount.IsVisible = !ShowQuantity;
            }
        }
    }

    /// <summary>
    /// The update runs only when the day differs from what DateText shows, compared as "dd/MM/yyyy"
    /// text, so picking another time on the same day keeps the current projects. DateText is null
    /// at first, so the first assignment always goes through.
    /// </summary>
    public DateTime Date
    {
        get { return _date; }
        set
        {
            if(this.DateText != value.ToString("dd/MM/yyyy"))
            {
                SetProperty(ref _date, value);

                DateText = _date.ToString("dd/MM/yyyy");

                MivarexDatePickerVm.SelectedDate = Date;
                // Not awaited: the setter returns at once, and the fetch replaces
                // DecalarationEntities and ProjectList when it completes.
                FetchContractsDetails();
            }
        }
    }

    public ObservableCollection<DecalarationEntityModel> DecalarationEntities
    {
        get
        {
            return _decalarationEntities;
        }
        set
        {
            SetProperty(ref _decalarationEntities, value);
        }
    }

    public ObservableCollection<ItemModel> ProjectList
    {
        get
        {
            return _projectList;
        }
        set
        {
            _projectList = value;
            SetProperty(ref _projectList, value);
        }
    }

    public byte[] Attachment
    {
        get { return _attachment; }
        set { SetProperty(ref _attachment, value); }
    }

    /// <summary>
    /// Drives the upload control the same way as FileName: true shows the selected-file view and
    /// clears the upload error, false returns to pick-or-photo mode.
    /// </summary>
    public bool ShowDocumentAttachView
    {
        get
        {
            return _showDocumentAttachView;
        }

        set
        {
            SetProperty(ref _showDocumentAttachView, value);
            if (_showDocumentAttachView)
            {
                MivarexUploadBlockVm.UploadType = UploadType.SelectedFileView;
                MivarexUploadBlockVm.IsPreviewAvailable = true;
                MivarexSelectedFileViewControlBlockModel.IsPreviewAvailable = true;
                UploadErrorMessage = false;
            }
            else
            {
                MivarexUploadBlockVm.UploadType = UploadType.SelectFileAndTakePhoto;
                MivarexUploadBlockVm.IsPreviewAvailable = false;
                MivarexSelectedFileViewControlBlockModel.IsPreviewAvailable = false;
            }
            RaisePropertyChanged(nameof(ShowDocumentAttachView));
        }
    }

    /// <summary>
    /// Save and Submit share one path; the flag decides whether the declaration is submitted and
    /// which dialog and follow-up steps run.
    /// </summary>
    public ICommand SaveCommand => new Command(async () =>
      {
          await SaveAndSubmitDeclaration(false);
      });

    /// <summary>
    /// Each press moves Quantity or Amount by one, depending on ShowQuantity; see
    /// UpdateQuantityAndAmount for the limits.
    /// </summary>
    public ICommand IncreaseQuantityAndAmountCommand => new Command(() =>
    {
        UpdateQuantityAndAmount(true);
    });

    public ICommand DecreaseQuantityAndAmountCommand => new Command(() =>
    {
        UpdateQuantityAndAmount(false);
    });

    public ICommand SubmitCommand => new Command(async () =>
      {
          await SaveAndSubmitDeclaration(true);
      });

    /// <summary>
    /// Both close commands report through _isUpdated whether anything was saved during this visit.
    /// </summary>
    public ICommand CloseExpenseEditScreenCommand => new Command(async () =>
    {
        await NavigationService.Close(this, _isUpdated);
    });

    public ICommand CloseCommand => new Command(async () =>
    {
        await NavigationService.Close(this, _isUpdated);
    });

    /// <summary>
    /// After handling a picked file the command waits 750 ms and then writes "false" to the
    /// "file_picker" and "file_uploaded" secure-storage keys. The reset also runs when no
    /// attachment data arrives.
    /// </summary>
    public Command<AttachmentModel> GetSelectedFileCommand => new Command<AttachmentModel>(async (AttachmentModel attachmentData) =>
    {
        if (attachmentData != null)
        {
            await PickAndShowAsync(attachmentData);
        }

        await Task.Delay(750);
        await _secureStorageService.SetAsync("file_picker", "false");
        await _secureStorageService.SetAsync("file_uploaded", "false");
    });

    /// <summary>
    /// Removal depends on the mode and on the _documentList layout. In edit mode a single stored
    /// document stays in the list marked ToDelete and is sent that way in the next upload model,
    /// while a second entry, an unsaved replacement, is simply dropped, leaving the stored one
    /// still marked. A new expense has nothing stored, so the list is cleared.
    /// </summary>
    public ICommand RemoveAttachCommand => new Command(async () =>
    {
        if (_entryNo != 0)
        {
            if (_documentList.Count == 1)
            {
                _documentList[0].ToDelete = true;
            }
            else if (_documentList.Count == 2)
            {
                _documentList.RemoveAt(1);
            }
        }
        else
        {
            _documentList.Clear();
        }

        Attachment = null;
        FileName = null;
        ShowDocumentAttachView = false;
    });

    /// <summary>
    /// The picker passes the new date as a boxed DateTime; any other value makes the cast throw.
    /// </summary>
    public Command DateSelectedCommand => new Command(
                  (selectedDate) =>
                  {
                      this.Date = (DateTime)selectedDate;
                  });

    /// <summary>
    /// Shared pattern of the four selection commands: a non-negative SelectedIndex takes
    /// SelectedItem as the new selection, and a null SelectedItem clears it, so both run when an
    /// index comes without an item. A parameter of the wrong type makes the cast throw, which is
    /// logged and shown in the error view.
    /// </summary>
    public Command BusinessUnitSelectedCommand => new Command((selectedItem) =>
    {
        try
        {
            var selectedParam = ((CustomPickerParams)selectedItem);

            if (selectedParam?.SelectedIndex >= 0)
            {
                this.SelectedContract = (ContractModel)selectedParam.SelectedItem;
            }

            if (selectedParam?.SelectedItem == null)
            {
                this.SelectedContract = null;
            }
        }
        catch (Exception ex)
        {
            this.Logger.LogException(ex);
            this.ShowErrorView(ex);
        }
    });

    public Command ProjectSelectedCommand => new Command((selectedItem) =>
    {
        try
        {
            var selectedParam = ((CustomPickerParams)selectedItem);

            if (selectedParam?.SelectedIndex >= 0)
            {
                this.SelectedDeclarationEntityItem = (DecalarationEntityModel)selectedParam.SelectedItem;
            }

            if (selectedParam?.SelectedItem == null)
            {
                this.SelectedDeclarationEntityItem = null;
            }
        }
        catch (Exception ex)
        {
            this.Logger.LogException(ex);
            this.ShowErrorView(ex);
        }
    });

    public Command DeclarationSelectedCommand => new Command((selectedItem) =>
    {
        try
        {
            var selectedParam = ((CustomPickerParams)selectedItem);

            if (selectedParam?.SelectedIndex >= 0)
            {
                this.SelectedWorkType = (WorkTypeModel)selectedParam.SelectedItem;
            }

            if (selectedParam?.SelectedItem == null)
            {
                this.SelectedWorkType = null;
            }
        }
        catch (Exception ex)
        {
            this.Logger.LogException(ex);
            this.ShowErrorView(ex);
        }
    });

    /// <summary>
    /// A WBS is taken only while a project with at least one WBS is selected; otherwise only the
    /// null case can change SelectedWbs.
    /// </summary>
    public Command WbsSelectedCommand => new Command((selectedItem) =>
    {
        try
        {
            var selectedParam = ((CustomPickerParams)selectedItem);

            if (selectedParam?.SelectedIndex >= 0 && this.SelectedDeclarationEntityItem != null
                    && this.SelectedDeclarationEntityItem.Wbss != null && this.SelectedDeclarationEntityItem.Wbss.Count > 0)
            {
                SelectedWbs = (WbsModel)selectedParam.SelectedItem;
            }

            if (selectedParam?.SelectedItem == null)
            {
                this.SelectedWbs = null;
            }
        }
        catch (Exception ex)
        {
            this.Logger.LogException(ex);
            this.ShowErrorView(ex);
        }
    });

    /// <summary>
    /// Zero opens an empty form and any other value the entry with that number. Initialize branches
    /// on the value stored here, so this must run before it.
    /// </summary>
    public override void Prepare(int parameter)
    {
        this.Logger.Log("Enter", "Prepare");
        _entryNo = parameter;
        if (_entryNo == 0)
        {
            Header = this.LocalizationService.GetLocalizedString("AddExpense");
        }
        else
        {
            Header = this.LocalizationService.GetLocalizedString("EditExpenseDetails");
        }

        this.Logger.Log("Exit", "Prepare");
    }

    protected override async Task ReloadAsync()
    {
        this.Logger.Log("Enter", "ReloadAsync");
        await Initialize();
        this.Logger.Log("Exit", "ReloadAsync");
    }

    /// <summary>
    /// IsBusy is raised for the whole load, but the helpers may also clear it when they finish or
    /// fail, so the indicator can drop before this method ends.
    /// </summary>
    public override async Task Initialize()
    {
        this.Logger.Log("Enter", "Initialize");

        await base.Initialize();
        IsBusy = true;
        if (this._entryNo == 0)
        {
            await LoadContracts();
        }
        else
        {
            await FetchExpenseData();
        }

        // Setting the date here also triggers the project fetch. An edit keeps the saved date that
        // FetchExpenseData has set.
        if (this._entryNo == 0)
        {
            this.Date = DateTime.Now;
        }
        IsBusy = false;
        this.Logger.Log("Exit", "Initialize");
    }

    /// <summary>
    /// Worked examples: Quantity null goes up to 1; 1 goes down to 0; 0 goes down to null, because
    /// a decrease needs a value above zero. Amount uses a step of 1 the same way: 2.5 down gives
    /// 1.5, null up gives 1, and 0.5 down gives -0.5, which the check below turns into null.
    /// </summary>
    private void UpdateQuantityAndAmount(bool isIncreased)
    {
        int value = 1;
        this.Logger.Log("Enter", "UpdateQuantityAndAmount");

        if (this.ShowQuantity)
        {
            if (isIncreased)
            {
                Quantity = Quantity.HasValue ? (Quantity + 1) : 1;
            }
            else
            {
                Quantity = Quantity > 0 ? (Quantity - 1) : null;
            }

            // Turns any negative result into null, for example -3 typed into the spinner and
            // raised to -2.
            if (Quantity < 0)
            {
                Quantity = null;
            }
        }
        else
        {
            // We have to use decimal, unless this format() -> 234.2 will result in 234,2000001
            if (isIncreased)
            {
                Amount = Amount != null ? (Amount + value) : (decimal)value;
            }
            else
            {
                Amount = Amount > 0 ? (Amount - value) : null;
            }

            if (Amount < 0)
            {
                Amount = null;
            }
        }

        this.Logger.Log("Exit", "UpdateQuantityAndAmount");
    }

    /// <summary>
    /// Validation runs in stages: required selections, the WBS when shown, a positive quantity or
    /// amount, then the attachment rules. A valid declaration is either handed to background
    /// processing or saved directly, followed by a result dialog. Token errors are passed to
    /// HandleTokenRequiredException before anything else happens.
    /// </summary>
    private async Task SaveAndSubmitDeclaration(bool isSubmit)
    {
        this.Logger.Log("Enter", "SaveAndSubmitDeclaration");

        try
        {
            // Cleared first so a message from an earlier attempt disappears; this also lowers
            // UploadErrorMessage.
            DocumentValidationMessage = string.Empty;
            if (SelectedContract == null || SelectedDeclarationEntityItem == null || string.IsNullOrEmpty(DateText) || SelectedWorkType == null)
            {
                await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FillMandatoryFields"));
                return;
            }

            if (ShowWbs && SelectedWbs == null)
            {
                await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FillMandatoryFields"));
                return;
            }

            if ((SelectedContract != null && SelectedDeclarationEntityItem != null && !string.IsNullOrEmpty(DateText)
                    && SelectedWorkType != null) || (IsAstrikVisible && Attachment != null) || _entryNo != 0)
            {
                // Only the value of the current mode is checked: Quantity must be above zero in
                // quantity mode, Amount in amount mode. Example: amount mode with Amount 0 shows
                // the ExpenseAlert text with the Euro label.
                if ((ShowQuantity && (Quantity > 0 && Quantity != null)) || (!ShowQuantity && (Amount > 0 && Amount != null)))
                {
                    // The attachment rules apply to every new entry, to any work type that
                    // requires a document, and to an edited entry whose stored document is marked
                    // ToDelete. Editing an optional-document entry that still has its stored
                    // document skips them.
                    if (IsAstrikVisible || _entryNo == 0 || (_entryNo != 0 && _documentList != null && _documentList.Count > 0 && _documentList[0].ToDelete))
                    {
                        // The picked file is added as a new document with EntryNo 0 for a new
                        // entry, for an edit with no stored document, or when the stored one is
                        // marked ToDelete. In that last case the list ends up with two entries,
                        // which is the layout RemoveAttachCommand expects.
                        if (Attachment != null && (_entryNo == 0 || _documentList.Count == 0 || _documentList[0].ToDelete))
                        {
                            _documentList.Add(new FileAttachmentModel() { Description = FileDetails, Content = System.Convert.ToBase64String(Attachment), FileName = _fileNameWithExtension, EntryNo = 0 });
                        }
                        else
                        {
                            if (IsAstrikVisible)
                            {
                                // Reached when no new file was added. With a required document
                                // this fails for a new entry without a file, for an empty list, or
                                // for a stored document marked ToDelete with no replacement; an
                                // edit that keeps its stored document passes.
                                if ((_entryNo == 0 && Attachment == null) || (_entryNo != 0 && _documentList == null) || (_documentList != null && _documentList.Count == 0) || (_documentList != null && _documentList.Count > 0 && _documentList[0].ToDelete == true && Attachment == null))
                                {
                                    DocumentValidationMessage = LocalizationService.GetLocalizedString("pleaseSelectDocument");
                                    return;
                                }
                            }
                        }
                    }

                    // In amount mode the Quantity field of the upload carries Amount, and
                    // TotalAmount carries the same value through GetDecimal; in quantity mode
                    // TotalAmount is null.
                    var typeAmount = SelectedWorkType?.RegistrationType == "Amount" ? true : false;
                    var declarationModel = new DeclarationUploadModel
                    {
                        BusinessUnit = this.SelectedContract?.BusinessUnitCode,
                        Project = this.SelectedDeclarationEntityItem?.ProjectNumber,
                        IsSubmit = isSubmit,
                        WorkType = this.SelectedWorkType?.WorkTypeCode,
                        EntryNo = _entryNo,
                        WorkTypeDescriptionDetailed = this.SelectedWorkType?.WorkTypeCodeDescription,
                        Quantity = !typeAmount ? Quantity : Amount,
                        TotalAmount = !typeAmount ? (decimal?)null : GetDecimal(Amount),
                        Wbs = this._selectedWbs?.WbsCode,
                        FunctionGroup = this.SelectedDeclarationEntityItem?.FunctionGroup,
                        Function = this.SelectedDeclarationEntityItem?.Function,
                        Date = this.Date.ToString("yyyy-MM-ddTHH:mm:ss"),
                        Description = Description,
                        Documents = _documentList
                    };

                    IsBusy = true;
                    // Needs the feature to be unblocked in the app config and a successful SignalR
                    // connect. Because && short-circuits, the connect is tried only when the
                    // feature is unblocked.
                    bool isBackgroundProcessEnabledForSaveDeclaration = !AppConfigService.IsFeatureBlocked(AppConfigService.AppConfigModel, "backgroundProcessing", "ProcessSaveDeclaration") && await ConnectSignalR();

                    // Only new entries go through background processing, and only when the
                    // configuration also enables it for expenses; edits always use the direct save
                    // below.
                    if (this._entryNo == 0 && isBackgroundProcessEnabledForSaveDeclaration && ConfigurationService.Configuration.IsExpenseBackgroundProcessEnabled)
                    {
                        // The token ties the locally stored pending record to the request handed
                        // to the SignalR service.
                        var random = new Random();
                        string tokenId = random.Next().ToString();

                        string header = (isSubmit ?
                                     LocalizationService.GetLocalizedString("SubmitExpenseFor") :
                                     LocalizationService.GetLocalizedString("SaveExpenseFor")) + " " + SelectedDeclarationEntityItem?.ProjectName;
                        var processDetails = new BackgroundProcessDetails
                        {
                            TokenId = tokenId,
                            IsMockedItem = true,
                            Status = "Pending",
                            MethodName = "processsavedeclaration",
                            TimeStamp = DateTime.Now.ToString("d MMM, yyyy"),
                            Header = header,
                            ProcessModuleId = SelectedDeclarationEntityItem?.ProjectName
                        };
                        // The pending record is stored first, then the request is handed over, and
                        // the screen closes with true without waiting for the outcome.
                        await SqLiteService.SaveBackgroundProcessDetailsAsync(processDetails);
                        SignalRConnectionService.ProcessExpenseBackgroundProcess(declarationModel, processDetails);

                        Analytics.LogAnalytics("expense_background_process", null);
                        IsBusy = false;

                        await NavigationService.Close(this, true);
                    }
                    else
                    {
                        IsBusy = true;
                        var declarationSavedResponse = await _expensesService.SaveExpenseDeclaration(declarationModel);
                        IsBusy = false;

                        // A response with no EntryNo counts as no success: nothing is logged, no
                        // dialog is shown and the screen stays open.
                        if (declarationSavedResponse != null && !string.IsNullOrEmpty(declarationSavedResponse.EntryNo))
                        {
                            LogAnalytics(isAdd: _entryNo == 0, isSubmit, this.SelectedDeclarationEntityItem.ProjectName);
                            _isUpdated = true;

                            DialogViewParameterModel dialogViewParameterModel;
                            if (!isSubmit)
                            {
                                dialogViewParameterModel = new DialogViewParameterModel(null
                                , TypeButton.OkFooter
                                , LocalizationService.GetLocalizedString("ExpenseSaved")
                                , LocalizationService.GetLocalizedString("ExpenseSuccess"));
                            }
                            else
                            {
                                dialogViewParameterModel = new DialogViewParameterModel(null
                                , TypeButton.OkFooter
                                , LocalizationService.GetLocalizedString("SuccessText")
                                , LocalizationService.GetLocalizedString("ExpenseSubmitted"));
                            }
                            var dialogResult = await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                            {
                                viewModel.Prepare(dialogViewParameterModel);
                            }, new PopupClear() { ReturnData = ReturnButton.Ok });

                            // When the dialog returns Ok the method ends here and the screen stays
                            // open. Any other result continues: a save switches the form to
                            // editing the new entry, and a submit closes the screen and may ask
                            // for an app rating.
                            if ((ReturnButton)dialogResult == ReturnButton.Ok)
                            {
                                return;
                            }

                            if (!isSubmit)
                            {
                                // From here the form edits the saved entry: the returned number
                                // replaces _entryNo and the date is locked. This branch runs only
                                // for a save, so IsSubmit is false and editing stays enabled.
                                _entryNo = int.Parse(declarationSavedResponse.EntryNo);
                                MivarexDatePickerVm.IsEnabled = false;
                                EnableEditOption = !declarationModel.IsSubmit ?? false;

                                IsBusy = true;
                                var result = await _expensesService.GetDeclaration(_entryNo);

                                if (result != null)
                                {
                                    // The list is rebuilt from the server copy, so the next save
                                    // does not add the file just sent again. Only when a document
                                    // is required is the first stored document kept, with Content
                                    // blanked so it carries no file bytes.
                                    _documentList.Clear();
                                    if (IsAstrikVisible == true)
                                    {
                                        // ElementAt(0) throws when the server copy has no
                                        // documents; the general handler below then logs it and
                                        // opens the error view.
                                        _documentList.Add(result.Documents.ElementAt(0));
                                        _documentList[0].Content = string.Empty;
                                    }
                                }

                                IsBusy = false;
                            }
                            else
                            {
                                await NavigationService.Close(this, _isUpdated);

                                await _appRatingService.ShowAppRating(AppConfigModel, "ExpenseSubmission", UserProfileService.UserProfile.UserType);
                            }
                        }
                    }
                }
                else
                {
                    await ShowAlert(AppResources.Error, string.Format(AppResources.ExpenseAlert, this.ShowQuantity ? AppResources.Quantity : AppResources.Euro));
                }
            }
            else
            {
                await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FillMandatoryFields"));
            }
        }
        catch (CustomHttpRequestException ex)
        {
            // A token exception ends the method quietly; other HTTP errors show their message in
            // an alert, and any other exception opens the error view.
            if (await HandleTokenRequiredException(ex))
            {
                return;
            }

            this.Logger.LogException(ex);
            IsBusy = false;
            await ShowAlert(LocalizationService.GetLocalizedString("Error"), ex.Message, ex);
        }
        catch (Exception ex)
        {
            if (await HandleTokenRequiredException(ex))
            {
                return;
            }

            this.Logger.LogException(ex);
            IsBusy = false;
            this.ShowErrorView(ex);
        }
        finally
        {
            this.Logger.Log("Exit", "SaveAndSubmitDeclaration");
        }
    }

    /// <summary>
    /// Only on devices whose manufacturer reads "samsung" in any letter case is the amount rebuilt,
    /// by formatting it with the current culture and parsing that text as en-US; elsewhere it is
    /// returned unchanged. The caller uses it only in amount mode, where Amount is already known to
    /// be positive.
    /// </summary>
    private decimal? GetDecimal(decimal? amount)
    {
        string manufacturer = _essentialsService.GetDeviceManufacturer();
        if (!string.IsNullOrEmpty(manufacturer))
        {
            if (manufacturer.ToLower() == "samsung")
            {
                return Convert.ToDecimal(amount.ToString(), new CultureInfo("en-US"));
            }
        }
        return amount;
    }

    /// <summary>
    /// The event name combines add or edit with save or submit; for example, an edited entry that
    /// is submitted logs "expences_edit_submit". The project name is added only when non-empty, and
    /// "attachment" is "Photo" or "File" from _isTakePhoto. Failures are logged and never reach the
    /// save flow.
    /// </summary>
    private void LogAnalytics(bool isAdd, bool isSubmit, string projectName)
    {
        try
        {
            var analyticsParams = new Dictionary<string, object>();
            string actionValue;
            if (isAdd)
            {
                if (isSubmit)
                {
                    actionValue = "expences_new_submit";
                }
                else
                {
                    actionValue = "expences_new_save";
                }
            }
            else
            {
                if (isSubmit)
                {
                    actionValue = "expences_edit_submit";
                }
                else
                {
                    actionValue = "expences_edit_save";
                }
            }

            if (!string.IsNullOrEmpty(projectName))
            {
                analyticsParams.Add(key: "project_name", projectName);
            }

            if (_isTakePhoto)
            {
                analyticsParams.Add(key: "attachment", "Photo");
            }
            else
            {
                analyticsParams.Add(key: "attachment", "File");
            }

            Analytics.LogAnalytics(actionValue, analyticsParams);
        }
        catch (Exception ex)
        {
            this.Logger.LogException(ex);
        }
    }

    /// <summary>
    /// Edit mode needs a fixed order: contracts first so the stored business unit can be matched,
    /// then the date, which fetches projects, then project, WBS and work type, each looked up in
    /// data filled by the step before. A lookup with no match throws from the [0] index and ends in
    /// the catch, which shows the message as a toast.
    /// </summary>
    private async Task FetchExpenseData()
    {
        this.Logger.Log("Enter", "FetchExpenseData");

        try
        {
            _declarationModel = await _expensesService.GetDeclaration(_entryNo);

            await LoadContracts();

            // With exactly one contract LoadContracts has already selected it, so matching is
            // needed only when there are several.
            if (Contracts.Count > 1)
            {
                this.SelectedContract = Contracts.Where(contract => contract.BusinessUnitCode == _declarationModel.BusinessUnit).ToList()[0];
            }

            // The setter starts a fetch without awaiting it; the awaited call below makes sure
            // DecalarationEntities is filled before the project lookup.
            Date = DateTimeHelper.ConvertStringToDateTime(_declarationModel.Date);
            await RaisePropertyChanged(nameof(Date));

            DateText = Date.ToString("dd/MM/yyyy");
            await FetchContractsDetails();

            // On Android the busy indicator is held across the selection steps and released at the
            // end of the load.
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                IsBusy = true;
            }

            // Selecting the project also rebuilds its lists and may auto-select a single WBS; the
            // next two lookups search this project's Wbss and WorkTypes.
            SelectedDeclarationEntityItem = DecalarationEntities.Where(decalarationEntity => decalarationEntity.ProjectNumber == _declarationModel.Project).ToList()[0];


            if (!string.IsNullOrEmpty(_declarationModel.Wbs))
            {
                SelectedWbs = SelectedDeclarationEntityItem.Wbss.Where(wbss => wbss.WbsCode == _declarationModel.Wbs).ToList()[0];
            }

            SelectedWorkType = SelectedDeclarationEntityItem.WorkTypes.Where(worktype => worktype.WorkTypeCode == _declarationModel.WorkType).ToList()[0];
            Description = _declarationModel.Description;

            // Only the whole part of the stored quantity is kept: "3.75" becomes 3 and "4" stays
            // 4. The spinner text is then set directly, because the spinner was built before this
            // value existed.
            if (_declarationModel.Quantity.Contains('.'))
            {
                Quantity = (int)double.Parse(_declarationModel.Quantity.Split(".")[0]);
            }
            else
            {
                Quantity = (int)double.Parse(_declarationModel.Quantity);
            }
            if (MivarexSpinnerVmQuantity != null)
            {
                MivarexSpinnerVmQuantity.SpinnerText = Quantity.ToString();
            }
            MivarexDatePickerVm.IsEnabled = false;

            // Only the first stored document is used. Its bytes become Attachment only when
            // Content passes IsBase64String; otherwise Content is blanked, so the copy held in
            // _documentList, which is sent on save, carries no content.
            if (_declarationModel.Documents != null && _declarationModel.Documents.ToList().Count > 0)
            {
                var documents = _declarationModel.Documents.ToList()[0];

                _documentList.Add(documents);
                FileDetails = documents.Description;
                _fileNameWithExtension = documents.FileName;
                // FileName gets a tail-shortened name from FileNameTrailTruncate, while
                // _fileNameWithExtension keeps the full name for upload.
                FileName = FileNameTrailTruncate.GetTailTruncatedDocumentName(documents.FileName, FileLength15);

                Attachment = IsBase64String(documents.Content) ? System.Convert.FromBase64String(documents.Content) : null;

                if (!IsBase64String(documents.Content))
                {
                    documents.Content = string.Empty;
                }
            }

            // Editing stays off for an entry that is flagged as submitted or whose approval status
            // is "Submitted".
            EnableEditOption = !(_declarationModel.IsSubmit || _declarationModel.ApprovalStatus == "Submitted");

            // Amount is read even in quantity mode; at save time ShowQuantity decides which of the
            // two values is used.
            Amount = _declarationModel.TotalAmount;
            if (MivarexSpinnerVmAmount != null)
            {
                MivarexSpinnerVmAmount.SpinnerText = Amount.ToString();
            }

            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                IsBusy = false;
            }
        }
        catch (Exception ex)
        {
            if (await HandleTokenRequiredException(ex))
            {
                return;
            }

            this.Logger.LogException(ex);
            IsBusy = false;
            this._alertService.ShowToastAlert(ex.Message);
        }
        finally
        {
            this.Logger.Log("Exit", "FetchExpenseData");
        }
    }

    #region Helper Methods
    /// <summary>
    /// Accepts text whose trimmed length is a multiple of 4 and which holds only base64 letters,
    /// digits, '+' and '/', followed by up to three '='. Example: "QUJD" passes and "QUJ" fails on
    /// length. The argument must not be null, since it is trimmed first.
    /// </summary>
    private bool IsBase64String(string s)
    {
        this.Logger.Log("Enter", "IsBase64String");
        s = s.Trim();
        return (s.Length % 4 == 0) && Regex.IsMatch(s, @"^[a-zA-Z0-9\+/]*={0,3}$", RegexOptions.None);
    }

    /// <summary>
    /// Keeps only the contracts whose valid-to date, converted by DateTimeHelper, is not earlier
    /// than the current moment, adding each both to Contracts and, wrapped in an ItemModel, to
    /// ContractsList for the suggestion box. A single remaining contract is selected at once.
    /// </summary>
    private async Task LoadContracts()
    {
        this.Logger.Log("Enter", "LoadContracts");
        try
        {
            Contracts = new ObservableCollection<ContractModel>();
            ContractsList = new ObservableCollection<ItemModel>();

            // Both collections are replaced before the call, so a failed call leaves them empty
            // instead of holding the previous contracts.
            IEnumerable<ContractModel> contracts = (await _expensesService.GetContractListAsync()).Contracts;

            if (contracts != null)
            {
                foreach (var contract in contracts)
                {
                    if (DateTimeHelper.ConvertStringToDateTime(contract.ValidPeriod.ToDate) >= DateTime.Now)
                    {
                        Contracts.Add(contract);

                        ContractsList.Add(new ItemModel()
                        {
                            DisplayText = contract.BusinessUnitDescription,
                            Data = contract
                        });
                    }
                }
            }

            BusinessUnitAutoSuggestionbox.DataSource = ContractsList;

            if (Contracts.Count == 1)
            {
                SelectedContract = Contracts[0];
            }

            // Set after the single contract has been chosen; with zero or one contract the box is
            // hidden.
            ShowBusinessUnit = Contracts != null && Contracts.Count > 1 ? true : false;
            await RaisePropertyChanged(nameof(ContractsList));
        }
        catch (Exception ex)
        {
            if (await HandleTokenRequiredException(ex))
            {
                return;
            }

            this.IsBusy = false;
            this.Logger.LogException(ex);
            await RaisePropertyChanged(nameof(ShowBusinessUnit));
            this._alertService.ShowToastAlert(ex.Message);
        }
        finally
        {
            this.Logger.Log("Exit", "LoadContracts");
        }
    }

    /// <summary>
    /// Loads the projects for the selected business unit on the day held in _date, fills
    /// DecalarationEntities and ProjectList, and selects the project when there is exactly one.
    /// With no contracts the service is not called and both lists keep their previous contents.
    /// </summary>
    private async Task FetchContractsDetails()
    {
        this.Logger.Log("Enter", "FetchContractsDetails");

        try
        {
            IsBusy = true;
            List<DecalarationEntityModel> decalarationEntities = new List<DecalarationEntityModel>();
            if (Contracts != null && Contracts.Count > 0)
            {
                var decalarationEntitiesResponse = await _expensesService.GetDeclarationEntitiesByDate(this.SelectedContract?.BusinessUnitCode, this._date);

                decalarationEntities = decalarationEntitiesResponse.Projects.ToList();
                DecalarationEntities = new ObservableCollection<DecalarationEntityModel>();
                ProjectList = new ObservableCollection<ItemModel>();

                if (decalarationEntities != null)
                {
                    foreach (var decalarationEntity in decalarationEntities)
                    {
                        DecalarationEntities.Add(decalarationEntity);

                        ProjectList.Add(new ItemModel()
                        {
                            DisplayText = decalarationEntity.ProjectName,
                            Data = decalarationEntity
                        });
                    }
                }
            }

            ProjectListAutoSuggestionbox.DataSource = ProjectList;
            await RaisePropertyChanged(nameof(ProjectList));
            // Selecting the single project also builds its WBS and work type lists through the
            // SelectedDeclarationEntityItem setter.
            if (ProjectList.Count() == 1)
            {
                SelectedDeclarationEntityItem = decalarationEntities[0];
            }

            IsBusy = false;
        }
        catch (Exception ex)
        {
            if (await HandleTokenRequiredException(ex))
            {
                return;
            }

            IsBusy = false;
            this.Logger.LogException(ex);
            this._alertService.ShowToastAlert(ex.Message);
        }
        finally
        {
            this.Logger.Log("Exit", "FetchContractsDetails");
        }
    }

    public string PickerSource { get; set; }

    /// <summary>
    /// Stores the picked file only when it has bytes and its IsFileSizeExceed flag is not set; data
    /// with no bytes shows an invalid-type warning. On iOS the extension is checked first. An
    /// oversized file leaves the current attachment as it was.
    /// </summary>
    private async Task PickAndShowAsync(AttachmentModel attachmentData)
    {
        this.Logger.Log("Enter", "PickAndShowAsync");

        try
        {
            _isTakePhoto = false;

            if (attachmentData == null)
            {
                return;
            }

            if (attachmentData.File != null && attachmentData.File.Length > 0)
            {
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    if (!ValidateDocTypes(attachmentData))
                    {
                        await ShowAlert(LocalizationService.GetLocalizedString("Warning"), LocalizationService.GetLocalizedString("InvalidFileType"));
                        return;
                    }
                }

                if (!attachmentData.IsFileSizeExceed)
                {
                    Attachment = attachmentData.File;
                    _fileNameWithExtension = attachmentData.FileName;
                    FileName = FileNameTrailTruncate.GetTailTruncatedDocumentName(attachmentData.FileName, FileLength15);
                }
            }
            else
            {
                await Task.Delay(100);
                await ShowAlert(LocalizationService.GetLocalizedString("Warning"), LocalizationService.GetLocalizedString("InvalidFileType"));
            }
            _isTakePhoto = false;
        }
        catch (Exception ex)
        {
            this.Logger.LogException(ex);
            this.ShowErrorView(ex);
        }
        finally
        {
            this.Logger.Log("Exit", "PickAndShowAsync");
        }
    }

    /// <summary>
    /// Returns true only when the file extension, without its first character, appears inside one
    /// of the allowed format strings after trimming.
    /// </summary>
    public bool ValidateDocTypes(AttachmentModel result)
    {
        this.Logger.Log("Enter", "ValidateDocTypes");

        bool isValidExtensions;
        var extensions = new List<string>()
        {
            FileFormats.Instance.PdfExtension,
            FileFormats.Instance.JpegExtension,
            FileFormats.Instance.JpgExtension,
            FileFormats.Instance.PngExtension,
            FileFormats.Instance.TiffExtension,
            FileFormats.Instance.BmpExtension,
            FileFormats.Instance.DocExtension,
            FileFormats.Instance.DocxExtension,
            FileFormats.Instance.TextExtension,
            FileFormats.Instance.XlsExtension,
            FileFormats.Instance.XlsxExtension
        };

        // Extra entries with '.' replaced by a space are added only when some format string
        // contains "doc(x)"; the Trim in the match below removes spaces at the ends of each entry
        // again.
        if (extensions.Exists(x => x.Contains("doc(x)")))
        {
            extensions.Add(FileFormats.Instance.DocExtension.Replace('.', ' '));
            extensions.Add(FileFormats.Instance.DocxExtension.Replace('.', ' '));
        }

        // The extension is expected to start with a dot, which Substring(1) removes; matching is
        // by substring, so "doc" also matches an entry containing "docx". An empty extension is
        // not valid.
        if (string.IsNullOrEmpty(result.FileExtension) || !extensions.Exists(x => x.Trim().Contains(result.FileExtension.Substring(1))))
        {
            isValidExtensions = false;
        }
        else
        {
            isValidExtensions = true;
        }

        this.Logger.Log("Exit", "ValidateDocTypes");
        return isValidExtensions;
    }

    /// <summary>
    /// Each time the view appears the "file_picker" flag is reset to "false". Being async void, any
    /// failure of SetAsync cannot be observed by the caller.
    /// </summary>
    public override async void ViewAppeared()
    {
        base.ViewAppeared();
        await _secureStorageService.SetAsync("file_picker", "false");
    }
    #endregion

    #region private methods
    /// <summary>
    /// Rebuilds the WBS list from the selected project and makes it the WBS box's data source. A
    /// project whose Wbss is null makes the loop throw, which is logged and shown in the error
    /// view.
    /// </summary>
    public void PopulateWbsForAutoSuggetionList()
    {
        try
        {
            WbsList = new ObservableCollection<ItemModel>();
            foreach (var wbsItem in this._selectedDeclarationEntityItem.Wbss)
            {
                WbsList.Add(new ItemModel()
                {
                    DisplayText = wbsItem.WbsCodeDescription,
                    Data = wbsItem
                });
            }

            this.WbsListAutoSuggestionbox.DataSource = WbsList;
            RaisePropertyChanged(nameof(WbsList));
        }
        catch (Exception ex)
        {
            this.Logger.LogException(ex);
            this.ShowErrorView(ex);
        }
    }

    /// <summary>
    /// Works like the WBS list, but a null WorkTypes is skipped: the new empty list is then not
    /// handed to the box, which keeps its previous data source.
    /// </summary>
    public void PopulateWorkTypesForAutoSuggetionList()
    {
        try
        {
            WorkTypeList = new ObservableCollection<ItemModel>();
            if (this._selectedDeclarationEntityItem.WorkTypes != null)
            {
                foreach (var workType in this._selectedDeclarationEntityItem.WorkTypes)
                {
                    WorkTypeList.Add(new ItemModel()
                    {
                        DisplayText = workType.WorkTypeCodeDescription,
                        Data = workType
                    });
                }
                this.WorkTypesAutoSuggestionbox.DataSource = WorkTypeList;
                RaisePropertyChanged(nameof(WorkTypeList));
            }
        }
        catch (Exception ex)
        {
            this.Logger.LogException(ex);
            this.ShowErrorView(ex);
        }
    }

    /// <summary>
    /// Creates every block model and wires its commands and events. Placeholders ending in
    /// ConstantHelper.Asterisk mark the required fields. The quantity spinner starts hidden and the
    /// amount spinner visible, matching ShowQuantity being false while no work type is chosen. Each
    /// command property builds a new Command on every read, so the instance captured here is the
    /// one the control uses.
    /// </summary>
    public void InitalizeBlockModel()
    {
        MivarexDatePickerVm = new MivarexDatePickerBlockModel(LocalizationService, Logger)
        {
            PlaceholderText = this.LocalizationService.GetLocalizedString("Date") + ConstantHelper.Asterisk,
            DateChangedCommand = DateSelectedCommand,
        };
        MivarexSpinnerVmQuantity = new MivarexSpinnerBlockModel(this.LocalizationService, this.Logger)
        {
            PlaceholderText = this.LocalizationService.GetLocalizedString("Quantity") + ConstantHelper.Asterisk,
            IsVisible = false,
            ValueType = MivarexDataType.mivarexInt
        };
        if (this.Quantity.HasValue)
        {
            MivarexSpinnerVmQuantity.SpinnerText = this.Quantity.ToString();
        }
        // Spinner text changes flow back into Quantity and Amount through the handlers at the end
        // of the class.
        MivarexSpinnerVmQuantity.PropertyChanged += MivarexSpinnerVmQuantity_PropertyChanged;

        MivarexSpinnerVmAmount = new MivarexSpinnerBlockModel(this.LocalizationService, this.Logger)
        {
            PlaceholderText = this.LocalizationService.GetLocalizedString("Euro") + ConstantHelper.Asterisk,
            IsVisible = true,
            ValueType = MivarexDataType.mivarexDecimal
        };
        if (this.Amount.HasValue)
        {
            MivarexSpinnerVmAmount.SpinnerText = this.Amount.ToString();
        }
        MivarexSpinnerVmAmount.PropertyChanged += MivarexSpinnerVmAmount_PropertyChanged;

        // Picked files arrive through GetSelectedFileCommand, with the size limit taken from
        // ConstantHelper.FileSizeSevenMb.
        MivarexUploadBlockVm = new MivarexUploadControlBlockModel(this._essentialsService, this._colors, this._alertService,
                    this._secureStorageService, this.NavigationService, defaultPopupViewModel: null, localizationService: this.LocalizationService, this.Logger)
        {
            UploadType = UploadType.SelectFileAndTakePhoto,
            UpLoadSizeInMb = ConstantHelper.FileSizeSevenMb,
            AttachDocumentCommand = GetSelectedFileCommand,
        };
        // The upload control consults this handler; see MivarexUploadBlockVm_UploadValidationEvent
        // for the conditions.
        MivarexUploadBlockVm.UploadValidationEvent += MivarexUploadBlockVm_UploadValidationEvent;

        MivarexSelectedFileViewControlBlockModel = new SelectedFileViewControlBlockModel(this._colors, LocalizationService, Logger)
        {
            RemoveAttachCommand = RemoveAttachCommand,
            Placeholder = this.LocalizationService.GetLocalizedString("FileHeader"),
        };

        BusinessUnitAutoSuggestionbox = new AutoSuggestionBlockModel(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = EnableEditOption,
            PlaceholderText = this.LocalizationService.GetLocalizedString("BusinessUnit") + ConstantHelper.Asterisk,
            ItemSelectedCommand = BusinessUnitSelectedCommand
        };
        ProjectListAutoSuggestionbox = new AutoSuggestionBlockModel(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = EnableEditOption,
            PlaceholderText = this.LocalizationService.GetLocalizedString("Project") + ConstantHelper.Asterisk,
            ItemSelectedCommand = ProjectSelectedCommand
        };
        WbsListAutoSuggestionbox = new AutoSuggestionBlockModel(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = EnableEditOption,
            PlaceholderText = this.LocalizationService.GetLocalizedString("WBS") + ConstantHelper.Asterisk,
            ItemSelectedCommand = WbsSelectedCommand,
            IsVisible = this.ShowWbs
        };
        WorkTypesAutoSuggestionbox = new AutoSuggestionBlockModel(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = EnableEditOption,
            PlaceholderText = this.LocalizationService.GetLocalizedString("DeclarationType") + ConstantHelper.Asterisk,
            ItemSelectedCommand = DeclarationSelectedCommand,
        };
    }

    /// <summary>
    /// Returns true only when the value for the current mode is positive and contract, project,
    /// date text and work type are all set. Example: quantity mode with Quantity 0 gives false.
    /// Unlike saving, the WBS is not checked here.
    /// </summary>
    private bool MivarexUploadBlockVm_UploadValidationEvent(object sender)
    {
        bool result = true;
        if ((ShowQuantity && (Quantity <= 0 || Quantity == null)) || (!ShowQuantity && (Amount <= 0 || Amount == null)))
        {
            result = false;
        }

        return result && this.SelectedContract != null && this.SelectedDeclarationEntityItem != null && !string.IsNullOrEmpty(DateText) && this.SelectedWorkType != null;
    }

    /// <summary>
    /// Text that does not parse sets Amount to 0 rather than null. Parsing uses the current
    /// culture, so whether "2,5" or "2.5" reads as two and a half depends on the device locale.
    /// </summary>
    private void MivarexSpinnerVmAmount_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "SpinnerText")
        {
            decimal.TryParse(this.MivarexSpinnerVmAmount.SpinnerText, out decimal value);
            Amount = value;
        }
    }

    /// <summary>
    /// Any SpinnerText change, typed by the user or set by code such as FetchExpenseData, writes
    /// back to Quantity.
    /// </summary>
    private void MivarexSpinnerVmQuantity_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "SpinnerText")
        {
            // Empty or non-numeric text such as "", and null, set Quantity to 0.
            int.TryParse(this.MivarexSpinnerVmQuantity.SpinnerText, out int value);
            Quantity = value;
        }
    }
    #endregion
}
