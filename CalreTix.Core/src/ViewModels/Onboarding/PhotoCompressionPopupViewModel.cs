/*
 * Runs a popup where the user selects one of four photo compression presets and then taps take
 * photo. Prepare receives the maximum file size and builds the localized texts, the preset
 * drop-down and the button. GetCompressionData fills QualityList, which the drop-down shows. The
 * drop-down's item-selected command stores the chosen preset, mirrors its name into the drop-down
 * text and enables the button. The cancel and take-photo commands only set their flag and
 * IsClosePopup, which records which button closed the popup.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Models.Onboarding;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Command = Microsoft.Maui.Controls.Command;

namespace CalreTix.Core.ViewModels.Onboarding;

public partial class PhotoCompressionPopupViewModel : BaseViewModel<int?, CompressPhotoReturnParameterModel>
{
    #region MyPropertyAction

    /// <summary>
    /// Holds the four presets built by GetCompressionData; QualityList holds the same models
    /// wrapped for display.
    /// </summary>
    private List<PhotoCompressionModel> _compressionPercentList;
    private PhotoCompressionModel _selectedCompressionItem;
    private PhotoCompressionModel _selectedCompressionText;
    private string _selectedPhotoSizeText;
    private string _compressionWarningMessage;

    [ObservableProperty]
    private MivarexButtonControlBlockModel mivarexButtonControlBlockModelVm;

    [ObservableProperty]
    private AutoSuggestionBlockModel qualitylistAutoSuggestionbox;

    [ObservableProperty]
    private bool isCloseButtonClicked;

    [ObservableProperty]
    private bool isTakePhotoClicked;

    private Command<PhotoCompressionModel> _selectedCompressionCommand;

    private readonly IColors _colors;

    public string HeaderMessage { get; set; }

    public string CancelButton { get; set; }

    public string TakePhotoButton { get; set; }

    public List<PhotoCompressionModel> CompressionPercentList
    {
        get => _compressionPercentList;
        set
        {
            SetProperty(ref _compressionPercentList, value);
        }
    }

    /// <summary>
    /// Setting an item also copies it into SecletedCompressionText. Once Prepare has created the
    /// drop-down, its name is written into both text properties of the drop-down. Clearing the item
    /// restores the placeholder, with an asterisk while IsRequired is true.
    /// </summary>
    public PhotoCompressionModel SelectedCompressionItem
    {
        get => _selectedCompressionItem;
        set
        {
            SecletedCompressionText = value;
            SetProperty(ref _selectedCompressionItem, value);
            RaisePropertyChanged(nameof(SelectedCompressionItem));

            if (QualitylistAutoSuggestionbox != null && QualitylistAutoSuggestionbox.TextboxControlBlockVm != null)
            {
                QualitylistAutoSuggestionbox.Text = _selectedCompressionItem?.Name;
                QualitylistAutoSuggestionbox.TextboxControlBlockVm.Text = SelectedCompressionItem?.Name;
                if (string.IsNullOrEmpty(QualitylistAutoSuggestionbox.Text))
                {
                    QualitylistAutoSuggestionbox.PlaceholderText = IsRequired ? LocalizationService.GetLocalizedString("lblCompressionPercentage") + " *" : LocalizationService.GetLocalizedString("lblCompressionPercentage");
                }
            }
        }
    }

    public PhotoCompressionModel SecletedCompressionText
    {
        get => _selectedCompressionText;
        set
        {
            SetProperty(ref _selectedCompressionText, value);
        }
    }

    public string SecletedPhotoSizeText
    {
        get => _selectedPhotoSizeText;
        set
        {
            SetProperty(ref _selectedPhotoSizeText, value);
        }
    }

    public string CompressionWarningMessage
    {
        get => _compressionWarningMessage;
        set
        {
            SetProperty(ref _compressionWarningMessage, value);
        }
    }

    /// <summary>
    /// Defaults to true, so the placeholder carries the asterisk unless this is changed before
    /// Prepare.
    /// </summary>
    private bool _isRequired = true;
    public bool IsRequired
    {
        get => _isRequired;
        set
        {
            SetProperty(ref _isRequired, value);
        }
    }

    #endregion MyPropertyAction

    protected override async Task ReloadAsync()
    {
        await Initialize();
    }

    public override void Prepare(int? maxfileSize)
    {
        try
        {
            // Without a size, the method returns before any text, drop-down or button is created.
            if (!maxfileSize.HasValue)
            {
                return;
            }

            HeaderMessage = LocalizationService.GetLocalizedString("lblCompressPhoto");
            CancelButton = LocalizationService.GetLocalizedString("Cancel");
            TakePhotoButton = LocalizationService.GetLocalizedString("TakePhoto");

            // The maximum size fills the placeholder of the localized warning text.
            CompressionWarningMessage = string.Format(LocalizationService.GetLocalizedString("lblCompressionWarningMessage"), maxfileSize);
            // A fresh collection on each call keeps repeated Prepare calls from adding the presets
            // twice, and it must exist before GetCompressionData appends to it.
            QualityList = new ObservableCollection<ItemModel>();

            // ItemSelectedCommand is SelectedCompressionCommand, which also updates the button
            // built below.
            QualitylistAutoSuggestionbox = new AutoSuggestionBlockModel(_colors, null, LocalizationService, Logger, NavigationService)
            {
                IsDropDownEnabled = true,
                PlaceholderText = IsRequired ? LocalizationService.GetLocalizedString("lblCompressionPercentage") + " *" : LocalizationService.GetLocalizedString("lblCompressionPercentage"),
                ItemSelectedCommand = SelectedCompressionCommand,
            };

            GetCompressionData();
            QualitylistAutoSuggestionbox.DataSource = QualityList;
            // Shows a selection made before this call, such as one from an earlier Prepare.
            if (SelectedCompressionItem != null)
            {
                QualitylistAutoSuggestionbox.Text = SelectedCompressionItem.Name;
                QualitylistAutoSuggestionbox.TextboxControlBlockVm.Text = SelectedCompressionItem.Name;
            }

            MivarexButtonControlBlockModelVm = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger)
            {
                ButtonName = LocalizationService.GetLocalizedString("TakePhoto"),
                PrimaryButtonTapCommand = TakePhotoButtonCommand,
            };

            // The button stays hidden and disabled until a preset with a name is selected.
            if (SelectedCompressionItem != null && !string.IsNullOrEmpty(SelectedCompressionItem.Name))
            {
                MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = true;
                MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
            }
            else
            {
                MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = false;
                MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
            }
        }
        catch (Exception ex)
        {
            // Errors while building are logged and swallowed, leaving whatever parts were already
            // built.
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// close button click event
    /// </summary>
    public ICommand CancelButtonCommand
    {
        get
        {
            // Each read of the property builds a new Command.
            return new Command(() =>
            {
                // The cancel flag is set before the close is requested, so it is already set when
                // IsClosePopup changes.
                this.IsCloseButtonClicked = true;
                this.IsClosePopup = true;
            });
        }
    }

    /// <summary>
    /// take photo button click event
    /// </summary>
    public ICommand TakePhotoButtonCommand
    {
        get
        {
            return new Command(() =>
            {
                // Both a preset and its size text are required, and only
                // SelectedCompressionCommand fills the size text, so setting
                // SelectedCompressionItem directly is not enough; otherwise the tap does nothing.
                if (SelectedCompressionItem != null && !string.IsNullOrEmpty(SecletedPhotoSizeText))
                {
                    this.IsTakePhotoClicked = true;
                    this.IsClosePopup = true;
                }
            });
        }
    }

    /// <summary>
    ///  Quality collection
    /// </summary>
    private ObservableCollection<ItemModel> _qualityList = new();

    /// <summary>
    /// IColors is kept for the drop-down and button models built in Prepare.
    /// </summary>
    public PhotoCompressionPopupViewModel(IColors colors, IServiceProvider serviceProvider)
        : base(colors, serviceProvider)
    {
        _colors = colors;
        IsAovidDeeplinking = true;
    }

    /// <summary>
    /// event for selected compression
    /// </summary>
    public Command SelectedCompressionCommand
    {
        get
        {
            return new Command(selectedItem =>
            {
                // The parameter must be a CustomPickerParams whose SelectedItem is a
                // PhotoCompressionModel; any other type throws InvalidCastException.
                CustomPickerParams customPickerParams = (CustomPickerParams)selectedItem;
                PhotoCompressionModel selectedCompresseModel = (PhotoCompressionModel)customPickerParams.SelectedItem;
                SelectedCompressionItem = selectedCompresseModel;
                if (SelectedCompressionItem != null && !string.IsNullOrEmpty(SelectedCompressionItem.Name))
                {
                    // PhotoSize is kept as text, which TakePhotoButtonCommand checks before
                    // allowing the photo; the lblGood preset, for example, gives "75".
                    SecletedPhotoSizeText = SelectedCompressionItem.PhotoSize.ToString();
                    MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = true;
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                }
                else
                {
                    // A missing or unnamed selection hides and disables the button again.
                    MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = false;
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                }
            });
        }
    }

    /// <summary>
    /// for quality collection
    /// </summary>
    public ObservableCollection<ItemModel> QualityList
    {
        get
        {
            return _qualityList;
        }

        set
        {
            _qualityList = value;
            SetProperty(ref _qualityList, value);
            RaisePropertyChanged(nameof(QualityList));
        }
    }

    /// <summary>
    /// method for compression data
    /// </summary>
    private void GetCompressionData()
    {
        // Rebuilds the list on each call, while QualityList is only appended to, so QualityList
        // must be replaced first, as Prepare does.
        CompressionPercentList = new List<PhotoCompressionModel>();
        // In list order, the presets keyed lblGood, lblFair, lblAverage and lblLow have
        // CompressionQuality 90, 90, 70 and 50, PhotoSize 75, 50, 50 and 25, and pixel sizes
        // falling from 1440×2560 to 640×1136.
        PhotoCompressionModel compression1 = new()
        {
            Name = LocalizationService.GetLocalizedString("lblGood"),
            QualitySize = "HQ-LS",
            CompressionQuality = 90,
            PhotoSize = 75,
            PixelWidth = 1440,
            PixelHeight = 2560,
        };
        PhotoCompressionModel compression2 = new()
        {
            Name = LocalizationService.GetLocalizedString("lblFair"),
            QualitySize = "HQ-MS",
            CompressionQuality = 90,
            PhotoSize = 50,
            PixelWidth = 1080,
            PixelHeight = 1920,
        };
        PhotoCompressionModel compression3 = new()
        {
            Name = LocalizationService.GetLocalizedString("lblAverage"),
            QualitySize = "MQ-MS",
            CompressionQuality = 70,
            PhotoSize = 50,
            PixelWidth = 750,
            PixelHeight = 1334,
        };
        PhotoCompressionModel compression4 = new()
        {
            Name = LocalizationService.GetLocalizedString("lblLow"),
            QualitySize = "LQ-LS",
            CompressionQuality = 50,
            PhotoSize = 25,
            PixelWidth = 640,
            PixelHeight = 1136,
        };

        CompressionPercentList.Add(compression1);
        CompressionPercentList.Add(compression2);
        CompressionPercentList.Add(compression3);
        CompressionPercentList.Add(compression4);

        // Each preset is wrapped in an ItemModel whose DisplayText is the localized name and whose
        // Data is the preset itself, and the drop-down shows them in list order.
        foreach (var compressionPercent in CompressionPercentList)
        {
            QualityList.Add(new ItemModel()
            {
                DisplayText = compressionPercent.Name,
                Data = compressionPercent
            });
        }
    }
}
