/*
 * Holds the bindable state for a block that shows a start label, a separator and an end label,
 * each with its own text, colour, font and margin. UpdateProperies runs the base update first. It
 * then picks a MivarexLabelType from the entry types in ResInterfaceList and fills the start text
 * from LocalizationService. It ends with UpdateUIStyleFromResInterface, so font, colour and style
 * entries win over earlier choices. Setting StartLabelText, EndLabelText or their character limits
 * recomputes the matching display text through GetMaxLimitString. A handler on the model's own
 * PropertyChanged masks Text, and EyeButtonCommand toggles Text between StoreAccountnumber and a
 * fixed masked string.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Enums;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using FontAttributes = Microsoft.Maui.Controls.FontAttributes;
using Style = Microsoft.Maui.Controls.Style;
using Thickness = Microsoft.Maui.Thickness;


namespace CalreTix.Core.BlockModels
{
    public partial class DynamicLabelBlockModel : BaseBlockModel
    {
        /// <summary>
        /// Last masked value written back to Text; the PropertyChanged handler compares Text
        /// against it so that writing the masked value does not mask it again.
        /// </summary>
        private string _displayText;
        private readonly IColors _colors;
        private string startLabelText;
        private string hyperLinkText;
        private string hyperLink;
        private Color _dynamicFontColor;
        private Color _separatorTextColor;
        private string separatorCharacter;
        /// <summary>
        /// Text actually shown for the start label: StartLabelText cut by GetMaxLimitString, or a
        /// localized string that UpdateProperies assigns directly.
        /// </summary>
        private string displayStartLabelText;
        private string activeBenefitslabel;
        private string maskedaccountnumberlabel;
        private string accountnumberlabel;
        /// <summary>
        /// The CommunityToolkit generator turns each [ObservableProperty] field into a public
        /// property with change notification, for example DisplayStartLabelText2 from this field.
        /// </summary>
        [ObservableProperty]
        private string displayStartLabelText2;
      
		private Color _startLabelTextColor;

        [ObservableProperty]
        private FontAttributes startLabelFontAttributes;

        [ObservableProperty]
        private FontAttributes separatorFontAttributes;

        [ObservableProperty]
        private FontAttributes endLabelFontAttributes;
        /// <summary>
        /// Zero, as set in the constructor, means no truncation for the start label; any positive
        /// value caps its display text.
        /// </summary>
        private int startLabelMaxCharLimit;
        private string endLabelText;
        private string displayEndLabelText;
        [ObservableProperty]
        private MivarexLabelType labelType;
        private Color _endLabelTextColor;
        private int endLabelMaxCharLimit;
        [ObservableProperty]
        private double lineHeight;
        [ObservableProperty]
        private string lineBreakMode;
        private Style _eyebuttonStyle;

        /// <summary>
        /// Font sizes and families below are the starting values until UpdateProperies or
        /// UpdateUIStyleFromResInterface replaces them.
        /// </summary>
        [ObservableProperty]
        private double separatorFontSize = 16;

        [ObservableProperty]
        private string separatorFontFamily = "Inter-Regular";

		[ObservableProperty]
		private double dynamicFontSize = 18;

		[ObservableProperty]
		private double startLabelFontSize = 16;


		[ObservableProperty]
		private string startLabelfontFamily = "Inter-Regular";

		[ObservableProperty]
		private Thickness startLabelMargin = Thickness.Zero;

		[ObservableProperty]
		private Thickness endLabelMargin = Thickness.Zero;

		[ObservableProperty]
		private Thickness separatorLabelMargin = Thickness.Zero;

		[ObservableProperty]
		private double endLabelFontSize = 16;

		[ObservableProperty]
		private string endLabelfontFamily = "Inter-Regular";


		/// <summary>
		/// Both character limits start at zero, so display texts are shown untruncated until a
		/// limit is set.
		/// </summary>
		public DynamicLabelBlockModel(IColors colors, ILocalizationService localizationService, ILogger logger)
			: base(localizationService, logger)
		{
			_colors = colors;
			_colors = colors;
			StartLabelMaxCharLimit = 0;
			EndLabelMaxCharLimit = 0;

			// Subscribing to the model's own change event lets the masking in
			// DynamicLabelBlockModel_PropertyChanged react to every later Text change.
			this.PropertyChanged += DynamicLabelBlockModel_PropertyChanged;

			// Runs in the constructor so the eye button starts in its hidden-text style before any
			// command is invoked.
			UpdateEyeIcon();

        }


        /// <summary>
        /// Reads the PasswordOff style from the running application's resources. Any exception from
        /// that lookup, such as no current application or a failed key lookup, is logged so
        /// construction still completes.
        /// </summary>
        private void UpdateEyeIcon()
        {
            try
            {
                this.EyeButtonStyle =
                    Microsoft.Maui.Controls.Application.Current.Resources["PasswordOff"] as Style;
            }
            catch (Exception exc)
            {
                Logger.Log(exc);
            }
        }
        /// <summary>
        /// Masks Text when it changes and ResInterfaceList holds a MaskCharacters entry; nothing
        /// happens for a null or empty list or for empty text.
        /// </summary>
        private void DynamicLabelBlockModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The check against _displayText means that writing back an already masked value
            // leaves it alone, which stops an endless rewrite if that write raises this event
            // again.
            if (e.PropertyName == "Text")
                if (Text != _displayText)
                {
                    if (ResInterfaceList != null && ResInterfaceList.Count > 0)
                    {
                        if (ResInterfaceList.Exists(a => a.Type == "MaskCharacters"))
                        {
                            if (!string.IsNullOrEmpty(Text))
                            {
                                // Every character before the last four becomes an asterisk, so
                                // "12345678" gives totCharCount 4 and "****5678". For text of four
                                // characters or fewer, totCharCount is zero or negative and the
                                // text stays as it is.
                                var totCharCount = Text.Length - 4;
                                _displayText = string.Empty;
                                for (var i = 0; i < Text.Length; i++)
                                {
                                    if (i >= totCharCount)
                                    {
                                        _displayText = _displayText + Text[i];
                                    }
                                    else
                                    {
                                        _displayText = _displayText + "*";
                                    }
                                }

                                // Writing back through Text updates the binding; _displayText now
                                // equals Text, so a repeat event for this value stops at the guard
                                // above.
                                Text = _displayText;
                            }
                        }
                    }
                }
        }

        public string StartLabelText
        {
            get => startLabelText;
            set
            {
                if (startLabelText != value)
                {
                    startLabelText = value;
                    // The field is assigned first so that GetMaxLimitString truncates the new text
                    // with the current StartLabelMaxCharLimit.
                    DisplayStartLabelText = GetMaxLimitString(StartLabelMaxCharLimit, StartLabelText);
                    RaisePropertyChanged(nameof(StartLabelText));
                }
            }
        }

        public string HyperLinkText
        {
            get => hyperLinkText;
            set
            {
                if (hyperLinkText != value)
                {
                    hyperLinkText = value;

                    RaisePropertyChanged(nameof(HyperLinkText));
                }
            }
        }

        public string HyperLink
        {
            get => hyperLink;
            set
            {
                if (hyperLink != value)
                {
                    hyperLink = value;
                    RaisePropertyChanged(nameof(HyperLink));
                }
            }
        }

        public Color DynamicFontColor
        {
            get
            {
                // Lazy default: a null colour is replaced once by DarkGrey from IColors and kept,
                // so bindings never receive null. The other colour getters follow the same pattern
                // with their own defaults.
                if (_dynamicFontColor == null)
                {
                    _dynamicFontColor = _colors.DarkGrey;
                }

                return _dynamicFontColor;
            }
            set => SetProperty(ref _dynamicFontColor, value);
        }

        public Color SeparatorTextColor
        {
            get
            {
                if (_separatorTextColor == null)
                {
                    _separatorTextColor = _colors.Black;
                }

                return _separatorTextColor;
            }
            set => SetProperty(ref _separatorTextColor, value);
        }

        public string SeparatorCharacter
        {
            get => separatorCharacter;
            set
            {
                if (separatorCharacter != value)
                {
                    // A leading space is always stored in front of the given value, so "|" is kept
                    // as " |".
                    separatorCharacter = " " + value;
                    RaisePropertyChanged(nameof(SeparatorCharacter));
                }
            }
        }

        public string DisplayStartLabelText
        {
            get => displayStartLabelText;
            set
            {
                if (displayStartLabelText != value)
                {
                    displayStartLabelText = value;
                    RaisePropertyChanged(nameof(DisplayStartLabelText));
                }
            }
        }

		public string ActiveBenefitslabel
		{
			get => activeBenefitslabel;
			set
			{
				if (activeBenefitslabel != value)
				{
					activeBenefitslabel = value;
					RaisePropertyChanged(nameof(ActiveBenefitslabel));
				}
			}
		}

		public string MaskedAccountnumberlabel
		{
			get => maskedaccountnumberlabel;
			set
			{
				if (maskedaccountnumberlabel != value)
				{
					maskedaccountnumberlabel = value;
					RaisePropertyChanged(nameof(MaskedAccountnumberlabel));
				}
			}
		}

		public string Accountnumberlabel
		{
			get => accountnumberlabel;
			set
			{
				if (accountnumberlabel != value)
				{
					accountnumberlabel = value;
					RaisePropertyChanged(nameof(Accountnumberlabel));
				}
			}
		}

		public Color StartLabelTextColor
        {
            get
            {
                if (_startLabelTextColor == null)
                {
                    _startLabelTextColor = _colors.Black;
                }

                return _startLabelTextColor;
            }
            set => SetProperty(ref _startLabelTextColor, value);
        }

        public int StartLabelMaxCharLimit
        {
            get => startLabelMaxCharLimit;
            set
            {
                if (startLabelMaxCharLimit != value)
                {
                    startLabelMaxCharLimit = value;
                    // Changing the limit recomputes DisplayStartLabelText from the stored text, so
                    // a limit set after the text still applies. This setter raises no change event
                    // for the limit itself.
                    DisplayStartLabelText = GetMaxLimitString(StartLabelMaxCharLimit, StartLabelText);
                }
            }
        }

        public string EndLabelText
        {
            get => endLabelText;
            set
            {
                if (endLabelText != value)
                {
                    endLabelText = value;
                    // Same order as the start label: the new text is stored, then truncated with
                    // endLabelMaxCharLimit.
                    DisplayEndLabelText = GetMaxLimitString(endLabelMaxCharLimit, EndLabelText);
                    RaisePropertyChanged(nameof(EndLabelText));
                }
            }
        }

        public string DisplayEndLabelText
        {
            get => displayEndLabelText;
            set
            {
                if (displayEndLabelText != value)
                {
                    displayEndLabelText = value;
                    RaisePropertyChanged(nameof(DisplayEndLabelText));
                }
            }
        }
    
		public Color EndLabelTextColor
        {
            get
            {
                if (_endLabelTextColor == null)
                {
                    _endLabelTextColor = _colors.BlackWhite;
                }

                return _endLabelTextColor;
            }
            set => SetProperty(ref _endLabelTextColor, value);
        }

        public int EndLabelMaxCharLimit
        {
            get => endLabelMaxCharLimit;
            set
            {
                if (endLabelMaxCharLimit != value)
                {
                    endLabelMaxCharLimit = value;
                    DisplayEndLabelText = GetMaxLimitString(endLabelMaxCharLimit, EndLabelText);
                }
            }
        }

        /// <summary>
        /// Returns the text cut to maxCharLimit characters plus "..." only when the limit is
        /// positive and the text is longer. For example, a limit of 5 turns "Hello world" into
        /// "Hello...". A limit of zero or less, text within the limit, or null text is returned
        /// unchanged.
        /// </summary>
        private string GetMaxLimitString(int maxCharLimit, string actualText)
        {
            if (maxCharLimit > 0 && actualText?.Length > maxCharLimit)
            {
                return actualText.Substring(0, maxCharLimit) + "...";
            }
            else
            {
                return actualText;
            }
        }


        /// <summary>
        /// Raises the change event on every assignment, even when the same style is set again, so
        /// the eye button always refreshes.
        /// </summary>
        public Style EyeButtonStyle
        {
            get => _eyebuttonStyle;
            set
            {
                _eyebuttonStyle = value;
                OnPropertyChanged(nameof(EyeButtonStyle));
            }
        }


        /// <summary>
        /// Runs the base update and then, only for a visible block, sets the label type and start
        /// text. Entry types in ResInterfaceList are tested in a fixed priority order, and the
        /// first match decides.
        /// </summary>
        public override void UpdateProperies()
        {
            base.UpdateProperies();

            if (IsVisible)
            {
                if (ResInterfaceList != null)
                {
                    // With TopNBottom or TopNBottomArray present, the type is LabelWithHintText.
                    // It becomes BottomLabelLink only when a BottomLabelLink entry has Action
                    // "SpainDownload" and Text is not empty.
                    if (ResInterfaceList.Exists(a => a.Type == "TopNBottom") ||
                        ResInterfaceList.Exists(a => a.Type == "TopNBottomArray"))
                    {
                        LabelType = MivarexLabelType.LabelWithHintText;

                        var actionBottomLabelLinkModel = ResInterfaceList.Find(a => a.Type == "BottomLabelLink");
                        if (actionBottomLabelLinkModel != null && !string.IsNullOrEmpty(Text))
                        {
                            if (!string.IsNullOrEmpty(actionBottomLabelLinkModel.Action) && actionBottomLabelLinkModel.Action == "SpainDownload")
                            {
                                LabelType = MivarexLabelType.BottomLabelLink;
                            }
                        }
                    }
						else if (ResInterfaceList.Exists(a => a.Type == "BottomLabelLink"))
					{
						// Reached only when neither top-and-bottom type is present; any
						// BottomLabelLink entry then selects this type regardless of its Action.
						LabelType = MivarexLabelType.BottomLabelLink;
					}
						else if (ResInterfaceList.Exists(a => a.Type == "SingleLineBlueLabel"))
					{
						LabelType = MivarexLabelType.SingleLineBlueLabel;
						ActiveBenefitslabel = LocalizationService.GetLocalizedString("txtactivebenefits");
					}
						else if (ResInterfaceList.Exists(a => a.Type == "Accountnumberlabel"))
					{
						LabelType = MivarexLabelType.Accountnumberlabel;
					}
						else if (ResInterfaceList.Exists(a => a.Type == "LabelMessage"))
					{
						// bool.Parse accepts only "true" or "false", ignoring case and surrounding
						// spaces, and throws on any other Action. A "false" Visibility entry hides
						// the block and skips setting the text.
						if (ResInterfaceList.Exists(a => a.Type == "Visibility") && !bool.Parse(ResInterfaceList.Find(a => a.Type == "Visibility").Action))
						{
							IsVisible = false;
						}
						else
						{
							// These branches write DisplayStartLabelText directly, so
							// StartLabelMaxCharLimit does not truncate these localized texts.
							if (ResInterfaceList.Exists(a => a.Action == "LblRequestAdvancePaymentQuestion"))
							{
								LabelType = MivarexLabelType.LabelMessage;
								DisplayStartLabelText = LocalizationService.GetLocalizedString("LblRequestAdvancePaymentQuestion");
							}
							else if (ResInterfaceList.Exists(a => a.Action == "LblRequestAdvancePaymentDescription"))
							{
								LabelType = MivarexLabelType.LabelMessage;
								DisplayStartLabelText = LocalizationService.GetLocalizedString("LblRequestAdvancePaymentDescription");
							}
							else
							{
								LabelType = MivarexLabelType.LabelMessage;

								// Without a ResId the label type is still LabelMessage, but the
								// start text keeps its previous value.
								if (!string.IsNullOrEmpty(ResId))
								{
									DisplayStartLabelText = LocalizationService.GetLocalizedString(ResId);
								}
							}
						}
					}
					else
					{
						// When no known entry type matches and ResId is empty, both the label type
						// and the text stay unchanged.
						if (!string.IsNullOrEmpty(ResId))
						{
							LabelType = MivarexLabelType.SingleLineLabel;
							DisplayStartLabelText = LocalizationService.GetLocalizedString(ResId);
						}
					}
				}
				else
				{
					// With no list at all, the text goes through StartLabelText, so the start
					// limit and truncation do apply here.
					StartLabelText = LocalizationService.GetLocalizedString(ResId);
					LabelType = MivarexLabelType.SingleLineLabel;
				}
				// These three ResId values switch the start label to the medium font and the
				// BlackGreyWhite colour; a later style entry can still override both.
				if (ResId == "lblGeographical" ||
                 ResId == "rdbDisabilityDegree" ||
				 ResId == "lblAcquisitionPayement"
				)
                {
                    StartLabelfontFamily = "Inter-Medium";
					DynamicFontColor = _colors.BlackGreyWhite;
				}

				// Called last so FontFamily, FontSize, TextColor and LabelStyle entries override
				// the choices made above. It also runs when the Visibility check has just hidden
				// the block.
				UpdateUIStyleFromResInterface(this);
            }
        }
        /// <summary>
        /// Reads entries from the given model's ResInterfaceList but always writes the font and
        /// colour properties of this instance.
        /// </summary>
        public void UpdateUIStyleFromResInterface(DynamicLabelBlockModel dynamicLabelBlockModel)
        {
            if (dynamicLabelBlockModel != null)
            {
                if (dynamicLabelBlockModel.ResInterfaceList != null &&
                    dynamicLabelBlockModel.ResInterfaceList.Count > 0)
                {

                    // Font family, size and colour are applied only when all three entries exist;
                    // if any one is missing, none of them changes.
                    if (dynamicLabelBlockModel.ResInterfaceList.Exists(x => x.Type == "FontFamily"))
                    {
                        if (dynamicLabelBlockModel.ResInterfaceList.Exists(x => x.Type == "FontSize"))
                        {
                            if (dynamicLabelBlockModel.ResInterfaceList.Exists(x => x.Type == "TextColor"))
                            {
                                var fontfamily = dynamicLabelBlockModel.ResInterfaceList.Find(x => x.Type == "FontFamily").Action;
                                var fontSize = dynamicLabelBlockModel.ResInterfaceList.Find(x => x.Type == "FontSize").Action;
                                var strcolor = dynamicLabelBlockModel.ResInterfaceList.Find(x => x.Type == "TextColor").Action;

                                // Only the text "Black" selects Black; any other TextColor value
                                // falls back to DarkGrey.
                                Microsoft.Maui.Graphics.Color newcolor = _colors.DarkGrey;

								if (strcolor == "Black")
                                {
                                    newcolor = _colors.Black;
                                }
                                StartLabelfontFamily = fontfamily;

								DynamicFontSize = Convert.ToDouble(fontSize);

                                DynamicFontColor = newcolor;
                            }
                        }
                    }

                    // When there is no LabelStyle entry, the font attributes keep their current
                    // values. When there is one, the same attributes go to all three labels.
                    var action = dynamicLabelBlockModel.ResInterfaceList.Find(x => x.Type == "LabelStyle");
                    if (action != null)
                    {
                        switch (action.Action)
                        {
                            case "Bold":
                                StartLabelFontAttributes = FontAttributes.Bold;
                                SeparatorFontAttributes = FontAttributes.Bold;
                                EndLabelFontAttributes = FontAttributes.Bold;
                                break;
                            case "Italic":
                                StartLabelFontAttributes = FontAttributes.Italic;
                                SeparatorFontAttributes = FontAttributes.Italic;
                                EndLabelFontAttributes = FontAttributes.Italic;
                                break;
                            case "BoldItalic":
                                StartLabelFontAttributes = FontAttributes.Bold | FontAttributes.Italic;
                                SeparatorFontAttributes = FontAttributes.Bold | FontAttributes.Italic;
                                EndLabelFontAttributes = FontAttributes.Bold | FontAttributes.Italic;
                                break;
                            // Any unrecognised LabelStyle value clears the attributes to None
                            // rather than leaving them as they were.
                            default:
                                StartLabelFontAttributes = FontAttributes.None;
                                SeparatorFontAttributes = FontAttributes.None;
                                EndLabelFontAttributes = FontAttributes.None;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command, so bindings that read it more than once
        /// get separate instances.
        /// </summary>
        public System.Windows.Input.ICommand EyeButtonCommand
        {
            get
            {
                return new Microsoft.Maui.Controls.Command(async () =>
                {
                    // Text containing "xx" counts as hidden. Revealing it switches to the
                    // PasswordOn style and restores the full number from StoreAccountnumber.
                    if (Text.ToString().Contains("xx"))
                    {
                        EyeButtonStyle =
                            Microsoft.Maui.Controls.Application.Current.Resources["PasswordOn"] as Style;

                        Text = StoreAccountnumber;
                    }
                    else
                    {
                        // Hiding switches back to PasswordOff and replaces Text with a fixed mask
                        // of x characters, which the "xx" check above recognises on the next tap.
                        EyeButtonStyle =
                            Microsoft.Maui.Controls.Application.Current.Resources["PasswordOff"] as Style;

                        var isAccNum = Text.Substring(Text.Length - 4);
                        var accountNum = "xx xxxx xxxx xxxx xxxx xxxx xxxx";
                        Text = accountNum;
                    }
                });
            }
        }
    }
}
