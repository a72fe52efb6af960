/*
 * Holds the state behind one text-entry block and turns server settings (Hint, IsRequired,
 * ResInterfaceList entries, control Type) into placeholder text, maximum length, keyboard and
 * secure-text mode. It keeps border, text and placeholder styling in step with focus, enabled
 * state and validation. The view passes Entry events into the generated relay commands
 * TextboxControlViewLoaded, TextEntry_Focused, TextEntry_Unfocused and TextEntry_TextChanged.
 * These move the floating placeholder label, choose icons and keyboard, and check each text change
 * against the validation flags. Most results end in UpdateValidationLabelText, which colours the
 * border from application resources and shows or hides the validation label, while caller-supplied
 * ICommand properties run through Execute and EmailPair links two instances so a re-enter field is
 * valid only when both texts are equal.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CalreTix.Core.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Helpers;

namespace CalreTix.Core.BlockModels;

public partial class MivarexTextboxBlockModel : BaseBlockModel
{
    /// <summary>
    /// Assigned in the constructor before InitializeDefault runs, so a failure while reading
    /// default colours can already be logged.
    /// </summary>
    private ILogger _logger;
    /// <summary>
    /// Starts as WhileEditing; the IsCloseIcon, IsGenericIconVisible, IsSecureText and IsPassword
    /// setters switch it to Never when turned on, and nothing in this class sets it back.
    /// </summary>
    [ObservableProperty] private ClearButtonVisibility clearButtonVisibility = ClearButtonVisibility.WhileEditing;
    [ObservableProperty] private bool hasValue;
    /// <summary>
    /// Default of 50 until UpdateProperies finds a "MaxLength" entry in ResInterfaceList;
    /// TextEntry_TextChanged compares new text length against it.
    /// </summary>
    [ObservableProperty] private int maxLength = 50; //Max Length validation...
    /// <summary>
    /// Optional pattern; when null or empty, mobile numbers are checked against the digits-and-plus
    /// pattern instead.
    /// </summary>
    [ObservableProperty] private string? phoneNumberValidRegex; //Validation rule for mobile number regex
    /// <summary>
    /// With IsName set, only the first non-empty pattern of first name, last name and second
    /// surname, in that order, is applied to the text.
    /// </summary>
    [ObservableProperty] private string? firstNameValidRegex; //Validation rule for first name regex
    [ObservableProperty] private string? lastNameValidRegex; //Validation rule for last name regex
    [ObservableProperty] private string? secondSurnameValidRegex; //Validation rule for second surname regex
    [ObservableProperty] private string? emailValidRegex; //Validation rule for Email regex
    [ObservableProperty] private string? suggestionText; //Suggestion text.
    [ObservableProperty] private bool showSuggestionText; //Show/Hide the suggestion.
    [ObservableProperty] private string? placeholder; //Auto-shift place holder.
    [ObservableProperty] private string? screenName;
    [ObservableProperty] private bool isNumber; //For Numeric Entry Control.
    [ObservableProperty] private bool isDecimal; //For Decimal Entry Control.
    [ObservableProperty] private bool isMobileNumber; //For Mobile Number.
    [ObservableProperty] private bool isString; //Only Character.
    [ObservableProperty] private bool isEmail; //For Email Entry Control.
    [ObservableProperty] private bool isName; //For Name Entry Control.
    [ObservableProperty] private bool isJobApplyEmail; //For Email Entry Control.
    /// <summary>
    /// When set, the text is compared with EmailPair.Text on focus, unfocus and text change, and
    /// the field is valid only on an exact match.
    /// </summary>
    [ObservableProperty] private bool isReEnter; //is for check both email matches
    [ObservableProperty] private bool isPostalCode;
    /// <summary>
    /// Label text shown when UpdateValidationLabelText is called with false; ValidateFields fills
    /// it from Error.
    /// </summary>
    [ObservableProperty] private string? validationMessage;
    /// <summary>
    /// Set to !IsEditable by UpdateProperies and to true by DisableField; a read-only field gets no
    /// close icon on focus and is greyed in SetFocus when it loses focus.
    /// </summary>
    private bool _isReadOnlyy;
    private bool _isEnabled = true;
    /// <summary>
    /// While true, the BorderColor and TextColor setters ignore the value they are given and store
    /// the "Gray75" resource colour instead.
    /// </summary>
    private bool _isDisabled;
    private int _fontsize = 18;
    private bool _validationLabelIsVisible;
    private Keyboard _keyboard = Keyboard.Default;
    private Thickness _validationLabelMargin = new(0, 0, 0, 0);
    private bool _isCloseIcon;
    private bool _isGenericIconVisible;
    private bool _isSecureText;
    private bool _isPassword;
    private bool _isContactPickerIconVisible;
    private string _validationLabelText;
    /// <summary>
    /// TextEntryVisibility and PinEntryVisibility are flipped as a pair by
    /// PasswordIconTappedCommand, so exactly one of the two entries is shown after each tap.
    /// </summary>
    private bool _textEntryVisibility = true;
    private bool _pinEntryVisibility;
    private Color _borderColor;
    private Color _textColor;
    private Color _pinTextColor;

    private string _genericIconImageSource;
    /// <summary>
    /// Starts as "visibility_off" to match the initial state, where the text entry is visible and
    /// the pin entry hidden.
    /// </summary>
    private string _passwordIcon = "visibility_off";
    /// <summary>
    /// Gates DisableField and the grey or black text colouring in TextEntry_TextChanged; defaults
    /// to true.
    /// </summary>
    private bool _isEditableForDropdown = true;
    private readonly IColors _colors;

    /// <summary>
    /// The other field of a re-enter pair; while null, the re-enter comparison is skipped and
    /// validity is left unchanged.
    /// </summary>
    public MivarexTextboxBlockModel EmailPair { get; set; }

    /// <summary>
    /// InitializeDefault needs _logger set first for its catch block;
    /// PlaceholderLabel_TappedCommand gets its own Command instance from the private getter.
    /// </summary>
    public MivarexTextboxBlockModel(IColors colors, ILocalizationService localizationService, ILogger logger) : base(
        localizationService, logger)
    {
        _colors = colors;
        _logger = logger;
        InitializeDefault();
        PlaceholderLabel_TappedCommand = PlaceholderLabel_TappedCommand_Internal;
    }

    #region Public Attributes

    public bool IsReadOnlyy
    {
        get => _isReadOnlyy;
        set
        {
            _isReadOnlyy = value;
            RaisePropertyChanged(nameof(IsReadOnlyy));
        }
    }
    
    public bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            _isEnabled = value;
            RaisePropertyChanged(nameof(IsEnabled));
            // Both branches use the same grey border; when disabled, the text colour is copied
            // from the border so the text matches it.
            if (_isEnabled)
            {
                BorderColor = Color.FromRgb(141, 142, 147);
                TextColor = _colors.Black;
            }
            else
            {
                BorderColor = Color.FromRgb(141, 142, 147);
                TextColor = BorderColor;
            }
        }
    }

    public bool IsDisabled
    {
        get => _isDisabled;
        set
        {
            _isDisabled = value;
            RaisePropertyChanged(nameof(IsDisabled));
        }
    }

    public int Fontsize
    {
        get => _fontsize;
        set
        {
            _fontsize = value;
            RaisePropertyChanged(nameof(Fontsize));
        }
    }

    public bool ValidationLabelIsVisible
    {
        get => _validationLabelIsVisible;
        set
        {
            _validationLabelIsVisible = value;
            RaisePropertyChanged(nameof(ValidationLabelIsVisible));
        }
    }

    /// <summary>
    /// Turning the close icon on also forces the platform clear button to Never so two clear
    /// controls are not shown together; turning it off leaves the clear button as it is.
    /// </summary>
    public bool IsCloseIcon
    {
        get => _isCloseIcon;
        set
        {
            _isCloseIcon = value;
            if(_isCloseIcon)
            {
                ClearButtonVisibility = ClearButtonVisibility.Never;
            }
            RaisePropertyChanged(nameof(IsCloseIcon));
        }
    }

    public bool IsGenericIconVisible
    {
        get => _isGenericIconVisible;
        set
        {
            _isGenericIconVisible = value;
            if(_isGenericIconVisible)
            {
                ClearButtonVisibility = ClearButtonVisibility.Never;
            }
            RaisePropertyChanged(nameof(IsGenericIconVisible));
        }
    }

    public bool IsSecureText
    {
        get => _isSecureText;
        set
        {
            _isSecureText = value;
            if (_isSecureText)
            {
                ClearButtonVisibility = ClearButtonVisibility.Never;
            }
            RaisePropertyChanged(nameof(IsSecureText));
        }
    }

    public bool IsPassword
    {
        get => _isPassword;
        set
        {
            _isPassword = value;
            if (_isPassword)
            {
                ClearButtonVisibility = ClearButtonVisibility.Never;
            }
            RaisePropertyChanged(nameof(IsPassword));
        }
    }

    public bool IsContactPickerIconVisible
    {
        get => _isContactPickerIconVisible;
        set
        {
            _isContactPickerIconVisible = value;
            RaisePropertyChanged(nameof(IsContactPickerIconVisible));
        }
    }

    public string ValidationLabelText
    {
        get => _validationLabelText;
        set
        {
            _validationLabelText = value;
            RaisePropertyChanged(nameof(ValidationLabelText));
        }
    }

    public Keyboard Keyboard
    {
        get => _keyboard;
        set
        {
            _keyboard = value;
            RaisePropertyChanged(nameof(Keyboard));
        }
    }

    public Thickness ValidationLabelMargin
    {
        get => _validationLabelMargin;
        set
        {
            _validationLabelMargin = value;
            RaisePropertyChanged(nameof(ValidationLabelMargin));
        }
    }

    public bool TextEntryVisibility
    {
        get => _textEntryVisibility;
        set
        {
            _textEntryVisibility = value;
            RaisePropertyChanged(nameof(TextEntryVisibility));
        }
    }

    public bool PinEntryVisibility
    {
        get => _pinEntryVisibility;
        set
        {
            _pinEntryVisibility = value;
            RaisePropertyChanged(nameof(PinEntryVisibility));
        }
    }

    /// <summary>
    /// The IsDisabled check means every colour pushed here, including validation colours from
    /// UpdateValidationLabelText, is replaced by "Gray75" while the field is disabled.
    /// </summary>
    public Color BorderColor
    {
        get => _borderColor;
        set
        {
            if (!IsDisabled)
            {
                _borderColor = value;
                RaisePropertyChanged(nameof(BorderColor));
            }
            else
            {
                Application.Current.Resources.TryGetValue("Gray75", out var disableColor);
                _borderColor = (Color)disableColor;
                RaisePropertyChanged(nameof(BorderColor));
            }
        }
    }

    public Color TextColor
    {
        get => _textColor;
        set
        {
            if (!IsDisabled)
            {
                //set text color
                _textColor = value;
                RaisePropertyChanged(nameof(TextColor));
            }
            else
            {
                Application.Current.Resources.TryGetValue("Gray75", out var disableTextColor);
                _textColor = (Color)disableTextColor;
                RaisePropertyChanged(nameof(TextColor));
            }
        }
    }
    
    /// <summary>
    /// A null value falls back to the current TextColor, so the pin entry keeps a visible colour.
    /// </summary>
    public Color PinTextColor
    {
        get => _pinTextColor;
        set
        {
            _pinTextColor = value ?? TextColor;
            RaisePropertyChanged(nameof(PinTextColor));
        }
    }

    public string PasswordIcon
    {
        get => _passwordIcon;
        set
        {
            _passwordIcon = value;
            RaisePropertyChanged(nameof(PasswordIcon));
        }
    }

    public string GenericIconImageSource
    {
        get => _genericIconImageSource;
        set
        {
            _genericIconImageSource = value;
            RaisePropertyChanged(nameof(GenericIconImageSource));
        }
    }

    public bool IsEditableForDropdown
    {
        get => _isEditableForDropdown;
        set
        {
            _isEditableForDropdown = value;
            RaisePropertyChanged(nameof(IsEditableForDropdown));
        }
    }
    
    public Label LabelPlaceholder { get; set; }

    public Entry EntryTextControl { get; set; }

    public bool IsFocused { get; set; }
    public ICommand TextBoxChangeCommand { get; set; }
    public ICommand ClearTextCommand { get; set; }
    public ICommand GenericIconCommand { get; set; }
    public ICommand TextBoxFocusChangeCommand { get; set; }
    public ICommand PlaceholderLabel_TappedCommand { get; set; }

    /// <summary>
    /// Each read returns a new Command. It does nothing unless IsSecureText is set; otherwise,
    /// after a 50 ms delay, it swaps which entry is visible and switches the icon between
    /// "visibility_on" and "visibility_off", copying TextColor into PinTextColor so both entries
    /// look alike.
    /// </summary>
    public ICommand PasswordIconTappedCommand
    {
        get => new Command(async () =>
        {
            if (IsSecureText)
            {
                if (!PinEntryVisibility)
                {
                    await Task.Delay(50);
                    PinTextColor = TextColor;
                    TextEntryVisibility = false;
                    PinEntryVisibility = true;
                    PasswordIcon = "visibility_on";
                }
                else
                {
                    await Task.Delay(50);
                    PinTextColor = TextColor;
                    PinEntryVisibility = false;
                    TextEntryVisibility = true;
                    PasswordIcon = "visibility_off";
                }
            }
        });
    }

    /// <summary>
    /// When enabled, it empties Text, runs the caller's ClearTextCommand with a null parameter,
    /// then raises DoFocusChanged so the view can react.
    /// </summary>
    public ICommand ClearTextIconTappedCommand
    {
        get => new Command(() =>
        {
            if (IsEnabled)
            {
                Text = string.Empty;
                Execute(ClearTextCommand, null);
                DoFocusChanged?.Invoke();
            }
        });
    }

    /// <summary>
    /// Forwards to the caller's TextBoxFocusChangeCommand only while IsEnabled; TextEntry_Focused
    /// calls it on every focus.
    /// </summary>
    public ICommand TextBoxFocusCommand
    {
        get => new Command(() =>
        {
            if (IsEnabled)
            {
                Execute(TextBoxFocusChangeCommand, null);
            }
        });
    }

    public ICommand GenericIconTappedCommand
    {
        get => new Command(() =>
        {
            Execute(GenericIconCommand, null);
        });
    }

    /// <summary>
    /// The command parameter must be an Entry, or the cast throws InvalidCastException; focus is
    /// only requested while IsEnabled.
    /// </summary>
    private ICommand PlaceholderLabel_TappedCommand_Internal
    {
        get => new Command(textEntry =>
        {
            if (IsEnabled)
            {
                ((Entry)textEntry).Focus();
            }
        });
    }

    #endregion

    #region Public Event

    public delegate void FocusChange();

    /// <summary>
    /// Raised by ClearTextIconTappedCommand and ResetFocus; handlers run on the calling thread.
    /// </summary>
    public event FocusChange DoFocusChanged;

    #endregion

    #region Public Methods

    /// <summary>
    /// Works only on visible blocks, and everything after HasValue and IsReadOnlyy depends on Hint
    /// being non-empty, so a block without a hint keeps its default keyboard, length and secure
    /// mode.
    /// </summary>
    public override void UpdateProperies()
    {
        base.UpdateProperies();
        if (IsVisible)
        {
            HasValue = !string.IsNullOrEmpty(Text);
            IsReadOnlyy = !IsEditable;
            if (!string.IsNullOrEmpty(Hint))
            {
                // Resetting to Hint before appending keeps repeated calls from stacking markers:
                // Hint "Email" with IsRequired gives "Email *"; the next call sees "Email *" !=
                // "Email", resets it, and again yields "Email *".
                if (Placeholder != Hint)
                {
                    Placeholder = Hint;
                }

                //Append mandatory symbols...
                if (IsRequired)
                {
                    Placeholder = Placeholder + " *";
                }

                //Setting Entry-Control keyboard-type based on InputType of ResInterface
                if (ResInterfaceList != null && ResInterfaceList.Count > 0)
                {
                    //MaxLength...
                    if (ResInterfaceList.Exists(x => x.Type == "MaxLength"))
                    {
                        // The first "MaxLength" entry's Action must be a numeric string, because
                        // Convert.ToInt32 throws FormatException otherwise.
                        var resMaxLength = ResInterfaceList.Find(x => x.Type == "MaxLength")?.Action;
                        if (!string.IsNullOrEmpty(resMaxLength))
                        {
                            var maxLength = Convert.ToInt32(resMaxLength);

                            // Existing text longer than the new limit is cut: Text "abcdef" with
                            // Action "4" becomes "abcd".
                            MaxLength = maxLength;

                            //Need to check text...
                            if (!string.IsNullOrEmpty(Text) && Text.Length > MaxLength)
                            {
                                Text = Text.Substring(0, MaxLength);
                            }
                        }
                    }

                    // Only the first "InputType" entry is read: "PhoneNumber" selects the
                    // telephone keyboard, "Numeric" the numeric one, and any other value leaves
                    // Keyboard unchanged.
                    if (ResInterfaceList.Exists(x => x.Type == "InputType"))
                    {
                        if (ResInterfaceList.Find(x =>
                                x.Type == "InputType").Action ==
                            "PhoneNumber")
                        {
                            //Adding Telephone keyboard...
                            Keyboard = Keyboard.Telephone;
                        }
                        else if (ResInterfaceList.Find(x =>
                                         x.Type == "InputType").Action ==
                                     "Numeric")
                        {
                            //Adding Numeric keyboard...
                            Keyboard = Keyboard.Numeric;
                        }
                    }
                }

                //Trigger type-to SecuredTextBox...
                if ((ControlTypes)Enum.Parse(typeof(ControlTypes), Type) == ControlTypes.SecuredTextBox)
                {
                    // Reached only when Type parses to ControlTypes.SecuredTextBox; Enum.Parse
                    // throws ArgumentException for a Type that names no member. Turning
                    // IsSecureText on also sets the clear button to Never.
                    IsSecureText = true;
                    IsCloseIcon = false;
                }
            }
        }       
    }

    /// <summary>
    /// Applies only to fields that are not editable while IsEditableForDropdown is true. It marks
    /// them read-only and gives them the "Gray75Border" border; any exception is logged rather than
    /// thrown.
    /// </summary>
    public override void DisableField()
    {
        try
        {
            if (!IsEditable && IsEditableForDropdown)
            {
                IsReadOnlyy = true;
                Application.Current.Resources.TryGetValue("Gray75Border", out var disableColor);
                BorderColor = (Color)disableColor;

            }
        }
        catch (Exception ex)
        {
            _logger.LogException(ex);
        }
    }

    /// <summary>
    /// Reads Error as it stands after base.ValidateFields: a non-empty Error becomes the label text
    /// with the error border, and an empty one clears the label.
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
    /// Checks only for null or empty Text and leaves the border colour alone; the 5-unit top margin
    /// is set on error and is not reset when the label is hidden.
    /// </summary>
    public void DoNullValidation(string errorMessage)
    {
        if (string.IsNullOrEmpty(Text))
        {
            ValidationLabelText = errorMessage;
            ValidationLabelMargin = new Thickness(0, 5, 0, 0);
            ValidationLabelIsVisible = true;
        }
        else
        {
            ValidationLabelText = string.Empty;
            ValidationLabelIsVisible = false;
        }
    }

    /// <summary>
    /// Same empty check as DoNullValidation, but it also colours the border: "LightError" on error,
    /// otherwise "SelectedCell" while focused or "Gray75" when not. Exceptions are swallowed.
    /// </summary>
    public void DoNullValidationWithBorderChange(string errorMessage)
    {
        try
        {
            if (string.IsNullOrEmpty(Text))
            {
                ValidationLabelText = errorMessage;
                ValidationLabelMargin = new Thickness(0, 5, 0, 0);
                Application.Current.Resources.TryGetValue("LightError", out var errorColor);
                BorderColor = (Color)errorColor;
                ValidationLabelIsVisible = true;
            }
            else
            {
                if (IsFocused)
                {
                    Application.Current.Resources.TryGetValue("SelectedCell", out var selectedColor);
                    BorderColor = (Color)selectedColor;
                }
                else
                {
                    Application.Current.Resources.TryGetValue("Gray75", out var defaultColor);
                    BorderColor = (Color)defaultColor;
                }
                ValidationLabelText = string.Empty;
                ValidationLabelIsVisible = false;
            }
        }
        catch
        {
        }
    }

    //Execute the Commands...
    public static void Execute(ICommand command, object param)
    {
        // A null command is skipped; CanExecute is asked with null, and only a true answer runs
        // the command with param.
        if (command != null)
        {
            if (command.CanExecute(null))
            {
                command.Execute(param);
            }
        }
    }

    //Update Validation Label Text Messages...
    private void UpdateValidationLabelText(bool isValid)
    {
        // Does nothing for non-editable fields. A valid result clears and hides the label and
        // picks the border by focus; an invalid one shows ValidationMessage in the label with the
        // "LightError" border. Resource or cast failures are ignored.
        try
        {
            if (IsEditable)
            {
                if (isValid)
                {
                    //If field is focused, then change the border color to Selected Color...
                    if (IsFocused)
                    {
                        Application.Current.Resources.TryGetValue("SelectedCell", out var selectedColor);
                        BorderColor = (Color)selectedColor;
                        ValidationLabelText = "";
                        ValidationLabelIsVisible = false;
                    }
                    else
                    {
                        Application.Current.Resources.TryGetValue("Gray75", out var defaultColor);
                        BorderColor = (Color)defaultColor;
                        ValidationLabelText = "";
                        ValidationLabelIsVisible = false;
                    }
                }
                else
                {
                    Application.Current.Resources.TryGetValue("LightError", out var errorColor);
                    BorderColor = (Color)errorColor;
                    ValidationLabelText = ValidationMessage;
                    ValidationLabelIsVisible = true;

                }
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// Remove Leading characters..
    /// </summary>
    public static string RemoveLeadingZero(string input)
    {
        // Removes at most one character: "007" becomes "07", ".5" becomes "5", and "10" is
        // returned unchanged.
        if (string.IsNullOrEmpty(input))
        {
            return input;
        }

        // If the first character is '0' or start with '.', remove it
        if (input[0] == '0' || input[0] == '.')
        {
            return input.Substring(1);
        }

        return input;
    }

    /// <summary>
    /// Exceptions thrown by DoFocusChanged handlers are logged instead of reaching the caller.
    /// </summary>
    public void ResetFocus()
    {
        try
        {
            DoFocusChanged?.Invoke();
        }
        catch (Exception ex)
        {
            _logger.LogException(ex);
        }
    }

    /// <summary>
    /// Runs from the constructor, so Application.Current and its "Gray75" and "Black" resources
    /// must exist; failures are logged and leave the colours unset.
    /// </summary>
    private void InitializeDefault()
    {
        try
        {
            Application.Current.Resources.TryGetValue("Gray75", out var defaultBorderColor);
            Application.Current.Resources.TryGetValue("Black", out var defaultTextColor);
            BorderColor = (Color)defaultBorderColor;
            TextColor = (Color)defaultTextColor;
        }
        catch (Exception ex)
        {
            _logger.LogException(ex);
        }
    }

    #endregion

    #region Common Events

    /// <summary>
    /// Runs the generated TextEntry_FocusedCommand with the stored LabelPlaceholder, which stays
    /// null until TextboxControlViewLoaded runs; a read-only field that has lost focus is then
    /// given grey border and text.
    /// </summary>
    public void SetFocus(object sender, FocusEventArgs e)
    {
        TextEntry_FocusedCommand.Execute(LabelPlaceholder);
        if (IsReadOnlyy)
        {
            if (!e.IsFocused)
            {
                Application.Current.Resources.TryGetValue("Gray75", out var defaultColor);
                BorderColor = (Color)defaultColor;
                TextColor = BorderColor;
            }
        }
    }
    /// <summary>
    /// Marks the field focused, picks icons, moves the placeholder up and picks the keyboard; the
    /// parameter must be a Label or null, and a null label skips the placeholder animation.
    /// </summary>
    [RelayCommand]
    private void TextEntry_Focused(object placeholderLabel)
    {
        IsFocused = true;

        var placeholderControlInstance = (Label)placeholderLabel;

        // Secure text, a contact picker, or a disabled or read-only field gets no close icon; any
        // other field shows the close icon in place of the generic icon.
        if (IsSecureText)
        {
            IsCloseIcon = false;
        }
        else if (IsContactPickerIconVisible)
        {
            IsCloseIcon = false;
        }
        else if (!IsEnabled || IsReadOnlyy)
        {
            IsCloseIcon = false;
        }
        else
        {
            IsGenericIconVisible = false;
            IsCloseIcon = true;
        }
        // Runs the caller's focus command when enabled. The "SelectedCell" border is applied only
        // when no validation text is showing, so an error border stays visible on focus.
        TextBoxFocusCommand.Execute(null);
        if (string.IsNullOrEmpty(ValidationLabelText))
        {
            Application.Current.Resources.TryGetValue("SelectedCell", out var selectedColor);
            BorderColor = (Color)selectedColor;
            if (placeholderControlInstance != null)
            {
                // Floats the placeholder: 3-unit side padding, font 14, moved 28 units up over 80
                // ms.
                placeholderControlInstance.Padding = new Thickness(3, 0, 3, 0);
                placeholderControlInstance.FontSize = 14;
                placeholderControlInstance.TranslateTo(0, -28, 80, Easing.Linear);
            }
        }
        else
        {
            if (placeholderControlInstance != null)
            {
                placeholderControlInstance.Padding = new Thickness(3, 0, 3, 0);
                placeholderControlInstance.FontSize = 14;
                placeholderControlInstance.TranslateTo(0, -28, 80, Easing.Linear);
            }
        }

        // Checked in order, so the last true flag wins: IsMobileNumber together with IsDecimal
        // ends with the numeric keyboard.
        if (IsNumber)
        {
            Keyboard = Keyboard.Numeric;
        }

        if (IsMobileNumber)
        {
            Keyboard = Keyboard.Telephone;
        }

        if (IsDecimal)
        {
            Keyboard = Keyboard.Numeric;
        }

        if (IsReEnter)
        {
            if (!string.IsNullOrEmpty(Text))
            {
                if (EmailPair != null)
                    UpdateValidationLabelText(EmailPair.Text == Text);
            }
        }
    }
    /// <summary>
    /// Drops focus and the close icon; the placeholder parameter is dereferenced, so it must be the
    /// Label whenever no validation text is showing.
    /// </summary>
    [RelayCommand]
    private void TextEntry_Unfocused(object placeholderLabel)
    {
        IsFocused = false;
        IsCloseIcon = false;
        var placeholderControlInstance = (Label)placeholderLabel;

        // With no validation text showing, the border goes back to grey; the placeholder stays up
        // if the text has non-whitespace content, and otherwise returns to 0 offset and font 18.
        if (string.IsNullOrEmpty(ValidationLabelText))
        {
            Application.Current.Resources.TryGetValue("Gray75", out var defaultColor);
            BorderColor = (Color)defaultColor;
            ValidationLabelText = string.Empty;
            ValidationLabelIsVisible = false;

            //If text empty, move placeholder, else not...
            if (!string.IsNullOrWhiteSpace(Text))
            {
                placeholderControlInstance.Padding = new Thickness(3, 0, 3, 0);
                placeholderControlInstance.FontSize = 14;
                placeholderControlInstance.TranslateTo(0, -28, 80, Easing.Linear);
            }
            else
            {
                placeholderControlInstance.FontSize = 18; //Reset placeholder font-size...
                placeholderControlInstance.TranslateTo(0, 0, 80, Easing.Linear);
            }
        }

        // Repeats the re-enter comparison so a mismatch is shown when leaving the field.
        if (IsReEnter)
        {
            if (!string.IsNullOrEmpty(Text))
            {
                if (EmailPair != null)
                    UpdateValidationLabelText(EmailPair.Text == Text);
            }
        }
    }
    /// <summary>
    /// Stores the placeholder label that SetFocus later passes to TextEntry_FocusedCommand.
    /// </summary>
    [RelayCommand]
    private void TextboxControlViewLoaded(object placeholderLabel)
    {
        //will be called while initial loading...
        LabelPlaceholder = (Label)placeholderLabel;
    }
    /// <summary>
    /// The parameter bundles the Entry, its TextChangedEventArgs and the placeholder Label; the
    /// casts throw if those are of other types.
    /// </summary>
    [RelayCommand]
    private void TextEntry_TextChanged(TextChangedCustomParam textChangedCustomParam)
    {
        var textEntry = (Entry)textChangedCustomParam.EntryControl;
        var eventArgs = textChangedCustomParam.EventArgs;

        //Entry should move above when text is available...
        if (!textEntry.IsFocused)
        {
            // Text arriving while the entry is not focused, such as a value set from code, still
            // floats the placeholder so it doesn't overlap the text.
            if (!string.IsNullOrEmpty(textChangedCustomParam.EventArgs.NewTextValue))
            {
                var placeholderControlInstance = (Label)textChangedCustomParam.PlaceHolder;
                placeholderControlInstance.Padding = new Thickness(3, 0, 3, 0);
                placeholderControlInstance.FontSize = 14;
                placeholderControlInstance.TranslateTo(0, -28, 80, Easing.Linear);
            }
        }

        // TextBoxChangeCommand receives the entry's current text on every change, through Execute.
        if (MaxLength > 0 && eventArgs.NewTextValue != null && eventArgs.NewTextValue.Length == MaxLength && ScreenName == "PinScreen")
        {
            Execute(TextBoxChangeCommand, textEntry.Text);
        }
        else
        {
            Execute(TextBoxChangeCommand, textEntry.Text);
        }

        var newText = eventArgs.NewTextValue ?? string.Empty;

        // Empty text on an unfocused field that is editable for dropdown greys both border and
        // text.
        if (string.IsNullOrEmpty(newText) && !IsFocused && IsEditableForDropdown)
        {
            Application.Current.Resources.TryGetValue("Gray75", out var defaultColor);
            BorderColor = (Color)defaultColor;
            TextColor = BorderColor;
        }
        else
        {
            if (!string.IsNullOrEmpty(newText))
            {
                //Sometimes Security role return IsEditable value as FALSE.
                if (IsEditableForDropdown)
                {
                    // Editable fields show text in "Black" and others in "Gray75Border"; with
                    // IsEditableForDropdown false, TextColor is left as it was.
                    Application.Current.Resources.TryGetValue("Black", out var backgroundColor);
                    Application.Current.Resources.TryGetValue("Gray75Border", out var borderColor);
                    TextColor = IsEditable
                        ? (Color)backgroundColor
                        : (Color)borderColor;
                }
                // Flags are tested in a fixed order: IsNumber, IsMobileNumber, IsString, IsEmail,
                // IsName, then IsDecimal, IsJobApplyEmail, IsReEnter, IsPostalCode; only the first
                // true one is applied.
                if (IsNumber)
                {
                    if (eventArgs.NewTextValue.Contains("."))
                    {
                        // A '.' puts the previous text back into the entry, while the check below
                        // still runs on newText.
                        textEntry.Text = eventArgs.OldTextValue;
                    }
                    // Accepts only digits and '+': "+3412" is valid, "12a" is not.
                    var isValid = Regex.IsMatch(newText, @"^[0-9\+]+$");
                    UpdateValidationLabelText(isValid);
                }
                else if (IsMobileNumber)
                {
                    // A configured PhoneNumberValidRegex takes over from the digits-and-plus
                    // pattern.
                    bool isValid;
                    if (!string.IsNullOrEmpty(PhoneNumberValidRegex))
                    {
                        isValid = Regex.IsMatch(newText, PhoneNumberValidRegex);
                    }
                    else
                    {
                        isValid = Regex.IsMatch(newText, @"^[0-9\+]+$");
                    }
                    UpdateValidationLabelText(isValid);
                }
                else if (IsString)
                {
                    // Accepts letters of any script, spaces, periods, hyphens, apostrophes and
                    // quote marks: "O’Brien" is valid, "R2" is not.
                    var isValid = Regex.IsMatch(newText, @"^[\p{L} \.\-''’‘""“”]+$");
                    UpdateValidationLabelText(isValid);
                }
                else if (IsEmail)
                {
                    var isValid = Regex.IsMatch(newText, @"^[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+\.[a-zA-Z0-9-.]+$");
                    UpdateValidationLabelText(isValid);
                }
                else if (IsName)
                {
                    // With none of the three name patterns set, the text counts as valid.
                    var isValid = true;
                    if (!string.IsNullOrEmpty(FirstNameValidRegex))
                    {
                        isValid = Regex.IsMatch(newText, FirstNameValidRegex);
                    }
                    else if (!string.IsNullOrEmpty(LastNameValidRegex))
                    {
                        isValid = Regex.IsMatch(newText, LastNameValidRegex);
                    }
                    else if (!string.IsNullOrEmpty(SecondSurnameValidRegex))
                    {
                        isValid = Regex.IsMatch(newText, SecondSurnameValidRegex);
                    }
                    UpdateValidationLabelText(isValid);
                }
                else
                {
                    if (IsDecimal)
                    {
                        // Decimal fields are handled only for ResId "advancePayment_txtAmount";
                        // other decimal fields get no check here.
                        if (ResId == "advancePayment_txtAmount")
                        {
                            // Strips one leading '0' or '.' and writes the result back to Text:
                            // newText "05" becomes "5", whose length of 1 skips the check below.
                            Text = RemoveLeadingZero(newText);
                            if (Text.Length > 1 && Text != null)
                            {
                                // The culture's two-letter language code picks the check: "es"
                                // uses IsValidDecimalSpanish, every other language IsValidDecimal.
                                // The check runs on newText as typed, and its result flows through
                                // Error and ValidateFields.
                                var regexPatter = CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() == "es" ? Validation.IsValidDecimalSpanish(newText) : Validation.IsValidDecimal(newText);
                                Error = regexPatter ? string.Empty : LocalizationService.GetLocalizedString("ValidationErrorMessage");
                                ValidateFields();
                            }
                        }
                    }
                    else if (IsJobApplyEmail)
                    {
                        // A configured EmailValidRegex takes over from the same default pattern
                        // used for IsEmail.
                        var isValid = !string.IsNullOrEmpty(EmailValidRegex) ? Regex.IsMatch(newText, EmailValidRegex) : Regex.IsMatch(newText, @"^[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+\.[a-zA-Z0-9-.]+$");
                        UpdateValidationLabelText(isValid);
                    }

                    else if (IsReEnter && !string.IsNullOrEmpty(Text) && EmailPair != null)
                    {
                        // Compares the Text property with the pair's text, so the result matches
                        // the focus and unfocus comparisons.
                        UpdateValidationLabelText(EmailPair.Text == Text);
                    }
                    else if (IsPostalCode)
                    {
                        // Validity comes from Validation.IsZipCodeVaild on the new text.
                        var isValid = Validation.IsZipCodeVaild(newText);
                        UpdateValidationLabelText(isValid);
                    }
                    else
                    {
                        // A field with no validation flag clears its label and is treated as
                        // valid.
                        ValidationLabelText = "";
                        ValidationLabelIsVisible = false;
                        UpdateValidationLabelText(true);
                    }
                }
            }
            else
            {
                // Emptied text on a focused field, or on one not editable for dropdown, is treated
                // as valid.
                UpdateValidationLabelText(true);
            }
        }
    }

    #endregion
}
