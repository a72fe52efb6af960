/*
 * Backs a date picker field. A picked date flows through SelectedDate into SelectedDateText, Text
 * and Date in a day/month/year form. UpdateProperies turns a stored Text back into SelectedDate
 * using the accepted formats. ValidateFields maps the base Error onto the border colour and a
 * validation label. Colours come from application resources by key, and the TextColor setter picks
 * its own colour from IsEditable and IsEnabled.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using System.Globalization;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels;

public partial class MivarexDatePickerBlockModel : BaseBlockModel
{
    [ObservableProperty]
    private string validationMessage;
    public MivarexDatePickerBlockModel(ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
    {
        // A new picker opens on today's date until a date is picked or parsed.
        DefaultDate = DateTime.Today;
    }
    private bool _isEnabled = true;
    private string _placeholderText;

    public string PlaceholderText
    {
        get { return _placeholderText; }
        set
        {
            SetProperty(ref _placeholderText, value);
            RaisePropertyChanged(nameof(PlaceholderText));
        }
    }

    /// <summary>
    /// Disabling greys both the border and the text. Enabling keeps the grey border but asks for
    /// black text; in both cases TextColor makes the final choice.
    /// </summary>
    public bool IsEnabled
    {
        get { return _isEnabled; }
        set
        {
            SetProperty(ref _isEnabled, value);
            RaisePropertyChanged(nameof(IsEnabled));

            if (!_isEnabled)
            {
                if (Application.Current is not null)
                {
                    var grayColor75 = Application.Current.Resources.TryGetValue("Gray75", out var color1);
                    BorderColor = (Color)color1;
                    TextColor = BorderColor;
                }
            }
            else
            {
                if (Application.Current is not null)
                {
                    var blackColor = Application.Current.Resources.TryGetValue("Black", out var color2);
                    var grayColor75 = Application.Current.Resources.TryGetValue("Gray75", out var color1);
                    BorderColor = (Color)color1;
                    TextColor = (Color)color2;
                }
            }
        }
    }

    private string _selectedDateText;
    public string SelectedDateText
    {
        get => _selectedDateText;
        set
        {
            SetProperty(ref _selectedDateText, value);
        }
    }

    private DateTime _defaultDate;
    public DateTime DefaultDate
    {
        get => _defaultDate;
        set
        {
            SetProperty(ref _defaultDate, value);
        }
    }

    [ObservableProperty]
    private DateTime? maxDate;

    [ObservableProperty]
    private DateTime? minDate;


    private DateTime? _selectedDate;
    public DateTime? SelectedDate
    {
        get => _selectedDate;
        set
        {
            // A null value is ignored, so SelectedDate can never be cleared back to null through
            // this setter.
            if (value.HasValue)
            {
                DateTime outDate = Convert.ToDateTime(value.ToString());
                // Text is always written as "dd/MM/yyyy" with invariant digits, day first,
                // whatever the device culture.
                SelectedDateText = outDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                Text = SelectedDateText;
                Date = outDate;

                // Picking a date clears any earlier error so the field no longer shows as invalid.
                if (!string.IsNullOrEmpty(Text))
                {
                    if (Error != null)
                    {
                        Error = string.Empty;
                    }
                }
                SetProperty(ref _selectedDate, value);
            }
        }
    }


    private Color _borderColor;
    public Color BorderColor
    {
        get => _borderColor;
        set
        {
            _borderColor = value;
            RaisePropertyChanged(nameof(BorderColor));
        }
    }

    private Color _textColor;
    /// <summary>
    /// The assigned value is not stored. When it differs from the current colour, the setter stores
    /// Black if the field is editable and enabled, otherwise Gray75.
    /// </summary>
    public Color TextColor
    {
        get => _textColor;
        set
        {
            if (_textColor != value)
            {
                var blackColor = Application.Current.Resources.TryGetValue("Black", out var color2);
                var grayColor75 = Application.Current.Resources.TryGetValue("Gray75", out var color1);
                if (IsEditable && IsEnabled)
                {
                    _textColor = (Color)color2;
                }
                else
                {
                    _textColor = (Color)color1;
                }

                RaisePropertyChanged(nameof(TextColor));
            }
        }
    }

    private string _validationLabelText;
    public string ValidationLabelText
    {
        get => _validationLabelText;
        set
        {
            _validationLabelText = value;
            RaisePropertyChanged(nameof(ValidationLabelText));
        }
    }

    private bool _validationLabelIsVisible;
    public bool ValidationLabelIsVisible
    {
        get => _validationLabelIsVisible;
        set
        {
            _validationLabelIsVisible = value;
            RaisePropertyChanged(nameof(ValidationLabelIsVisible));
        }
    }


    public ICommand DateChangedCommand { get; set; }

    /// <summary>
    /// CommunityToolkit generates a DatePickerControl_DateSelectedCommand from this method for the
    /// view to bind to.
    /// </summary>
    [RelayCommand]
    private void DatePickerControl_DateSelected(DateTime newDate)
    {
        // The date is stored before DateChangedCommand runs, so listeners already see the updated
        // Text and Date.
        SelectedDate = newDate;

        if (DateChangedCommand == null)
            return;

        // CanExecute is asked with null although Execute receives the date.
        if (DateChangedCommand.CanExecute(null))
            DateChangedCommand.Execute(newDate);
    }

    public override void UpdateProperies()
    {
        base.UpdateProperies();

        // Hidden pickers skip placeholder and date setup; showing one needs another call to pick
        // them up.
        if (!IsVisible)
            return;

        // A non-empty Hint resets the placeholder before the required marker " *" is added.
        if (!string.IsNullOrEmpty(Hint))
        {
            PlaceholderText = Hint;
        }

        if (IsRequired)
        {
            PlaceholderText += " *";
        }

        if (!string.IsNullOrEmpty(Text))
        {
            var acceptedDates = DateFormats.GetDateFormats();

            // ParseExact throws a FormatException when Text matches none of the accepted formats.
            var parsedDate = DateTime.ParseExact(Text, acceptedDates, CultureInfo.InvariantCulture, DateTimeStyles.None);

            SelectedDate = parsedDate;
        }
    }

    /// <summary>
    /// Runs the base validation first, then reads its Error: a non-empty Error shows the message
    /// with an error border, and an empty one hides the label.
    /// </summary>
    public override void ValidateFields()
    {
        base.ValidateFields();

        if (!string.IsNullOrEmpty(Error))
        {
            ValidationMessage = Error;
            UpdateValidationLabelText(false);
        }
        else
        {
            ValidationMessage = string.Empty;
            UpdateValidationLabelText(true);
        }
    }

    /// <summary>
    /// Any exception while reading resources or setting the label is logged and swallowed, so
    /// validation never fails because of styling.
    /// </summary>
    private void UpdateValidationLabelText(bool isValid)
    {
        try
        {
            if (isValid)
            {
                Application.Current.Resources.TryGetValue("Gray700", out var color);
                BorderColor = (Color)color;
                ValidationLabelText = "";
                ValidationLabelIsVisible = false;
            }
            else
            {
                Application.Current.Resources.TryGetValue("LightError", out var color);
                BorderColor = (Color)color;
                ValidationLabelText = ValidationMessage;
                ValidationLabelIsVisible = true;
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
    }
}
