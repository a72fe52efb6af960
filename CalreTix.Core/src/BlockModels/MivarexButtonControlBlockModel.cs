/*
 * Drives one button block of an onboarding step. It builds the button caption from localized
 * resource ids and the block's "Header" entry, adds a trailing " *" when the field is required,
 * and shows a file-name view instead when a document is already saved. Every tap command goes
 * through one dispatcher, which runs the first command that is set, in a fixed order. Base-class
 * validation errors are turned into a border color and an error label. Ancestor data is turned
 * into card view models row by row, and each card's edit and delete actions are routed back
 * through this block.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Enums;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Onboarding;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels
{
	public partial class MivarexButtonControlBlockModel : BaseBlockModel
	{
		#region private variables
		/// <summary>
		/// The preview and close commands forward to this view model, passing this block as the
		/// parameter; when it is null, those commands do nothing.
		/// </summary>
		private readonly OnboardingStepViewModel _onboardingStepViewModel;
		private readonly IColors _colors;
		private int buttonFontSize = 20;
		private string buttonFontFamily = "Inter-Regular";
		private Microsoft.Maui.Graphics.Color buttonBorderColor;
		private Microsoft.Maui.Graphics.Color _backgroundColor;
		private Microsoft.Maui.Graphics.Color buttonTextColor;
		private Microsoft.Maui.Graphics.Color buttonBackColor;
		private int _childIndex;
		private string buttonName;
		private Microsoft.Maui.Graphics.Color _borderColor;
		private Microsoft.Maui.Graphics.Color _textColor;
		private string _validationLabelText;
		private bool _validationLabelIsVisible;
		private bool _isSelectedDocumentRemoved;
		private bool _isOnbDocumentUploaded;
		#endregion

		#region observable properties
		[ObservableProperty]
		string validationMessage;
		[ObservableProperty]
		private ButtonType buttonType = ButtonType.DisabledButton;
		[ObservableProperty]
		SelectedFileViewControlBlockModel selectedFileBlockVm;
		[ObservableProperty]
		DynamicCardViewBlockModel mivarexCardViewVm;
		[ObservableProperty]
		private bool isPrimaryButtonVisible;
		#endregion

		#region properties
		/// <summary>
		/// Set in the constructor from the same service handed to the base class, and passed on to
		/// every card view model built for ancestor data.
		/// </summary>
		public ILocalizationService _localizationService
		{
			get;
			set;
		}

		public ILogger _logger
		{
			get;
			set;
		}

		/// <summary>
		/// Second in the tap priority; it runs only when PrimaryButtonTapCommand is null, and it
		/// receives this block as its parameter.
		/// </summary>
		public ICommand AddCommad
		{
			get;
			set;
		}

		public Microsoft.Maui.Graphics.Color ButtonBorderColor
		{
			get { return buttonBorderColor; }
			set
			{
				buttonBorderColor = value;
				RaisePropertyChanged("ButtonBorderColor");
			}
		}

		public Microsoft.Maui.Graphics.Color BackgroundColor
		{
			get { return _backgroundColor; }
			set
			{
				_backgroundColor = value;
				RaisePropertyChanged("BackgroundColor");
			}
		}

		public Microsoft.Maui.Graphics.Color ButtonTextColor
		{
			get { return buttonTextColor; }
			set
			{
				buttonTextColor = value;
				RaisePropertyChanged("ButtonTextColor");
			}
		}

		public Microsoft.Maui.Graphics.Color ButtonBackColor
		{
			get { return buttonBackColor; }
			set
			{
				buttonBackColor = value;
				RaisePropertyChanged("ButtonBackColor");
			}
		}

		public int ButtonFontSize
		{
			get { return buttonFontSize; }
			set
			{
				this.buttonFontSize = value;
				RaisePropertyChanged("ButtonFontSize");
			}
		}

		public string ButtonFontFamily
		{
			get { return buttonFontFamily; }
			set
			{
				buttonFontFamily = value;
				RaisePropertyChanged("ButtonFontFamily");
			}
		}

		public int ChildIndex
		{
			get { return _childIndex; }
			set
			{
				_childIndex = value;
				RaisePropertyChanged("ChildIndex");
			}
		}

		public string ButtonName
		{
			get { return buttonName; }
			set
			{
				buttonName = value;
				RaisePropertyChanged("ButtonName");
			}
		}

		public Microsoft.Maui.Graphics.Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				_borderColor = value;
				RaisePropertyChanged("BorderColor");
			}
		}

		public Microsoft.Maui.Graphics.Color TextColor
		{
			get { return _textColor; }
			set
			{
				_textColor = value;
				RaisePropertyChanged("TextColor");
			}
		}

		public string ValidationLabelText
		{
			get
			{
				return _validationLabelText;
			}
			set
			{
				_validationLabelText = value;
				RaisePropertyChanged("ValidationLabelText");
			}
		}

		public bool ValidationLabelIsVisible
		{
			get { return _validationLabelIsVisible; }
			set
			{
				_validationLabelIsVisible = value;
				RaisePropertyChanged("ValidationLabelIsVisible");
			}
		}

		public bool IsSelectedDocumentRemoved
		{
			get
			{
				return _isSelectedDocumentRemoved;
			}
			set
			{
				// Setting true resets the block to its upload state: upload button type, preview
				// hidden, caption rebuilt from the "Header" entry's Action. Setting false only
				// stores the value. Assumes ResInterfaceList holds a "Header" entry, since Find
				// returns null when none matches.
				SetProperty(ref _isSelectedDocumentRemoved, value);
				if (_isSelectedDocumentRemoved)
				{
					ButtonType = ButtonType.UploadButton;
					SelectedFileBlockVm.IsPreviewAvailable = false;
					if (IsRequired)
					{
						ButtonName = LocalizationService.GetLocalizedString(ResInterfaceList.Find(x => x.Type == "Header").Action) + " *";
					}
					else
					{
						ButtonName = LocalizationService.GetLocalizedString(ResInterfaceList.Find(x => x.Type == "Header").Action);
					}
				}
			}
		}

		public bool IsOnbDocumentUploaded
		{
			get { return _isOnbDocumentUploaded; }
			set
			{
				SetProperty(ref _isOnbDocumentUploaded, value);
			}
		}

		/// <summary>
		/// Highest tap priority; it is executed with a null parameter, and while it is set no other
		/// command runs.
		/// </summary>
		public ICommand PrimaryButtonTapCommand
		{
			get;
			set;
		}

		/// <summary>
		/// The five generated tap commands all call the same dispatcher, so the button behaves the
		/// same whatever visual type it shows.
		/// </summary>
		[RelayCommand]
		void PrimaryButton_Tapped()
		{
			ExecuteButtonTapped();
		}

		[RelayCommand]
		void PrimaryBlueButton_Tapped()
		{
			ExecuteButtonTapped();
		}

		[RelayCommand]
		void ImageButton_Tapped()
		{
			ExecuteButtonTapped();
		}

		[RelayCommand]
		void UploadButton_Tapped()
		{
			ExecuteButtonTapped();
		}

		[RelayCommand]
		void DashedBorderButton_Tapped()
		{
			ExecuteButtonTapped();
		}

		/// <summary>
		/// The getter returns a new Command on every read; the constructor captures one instance
		/// for the selected-file block.
		/// </summary>
		public ICommand PreviewCommand
		{
			get
			{
				return new Microsoft.Maui.Controls.Command(() =>
				{
					if (_onboardingStepViewModel != null)
						_onboardingStepViewModel.PreviewDocumentCommand.Execute(this);
				});
			}
		}

		public ICommand CloseDocumentCommand
		{
			get
			{
				return new Microsoft.Maui.Controls.Command(() =>
				{
					if (_onboardingStepViewModel != null)
						_onboardingStepViewModel.CloseSelectedDocumentCommand.Execute(this);
				});
			}
		}
		#endregion

		#region constructor
		public MivarexButtonControlBlockModel(IColors colors,
			OnboardingStepViewModel onboardingStepViewModel, ILocalizationService localizationService, ILogger logger)
			: base(localizationService, logger)
		{
			this._colors = colors;
			_onboardingStepViewModel = onboardingStepViewModel;
			_localizationService = localizationService;
			_logger = logger;
			// The file block gets this block's preview and close commands, so its preview and
			// remove actions reach the onboarding step view model with this block as the
			// parameter.
			SelectedFileBlockVm = new SelectedFileViewControlBlockModel(colors, localizationService, logger)
			{
				PreviewDocumentCommand = PreviewCommand,
				RemoveAttachCommand = CloseDocumentCommand,
			};
		}
		#endregion

		#region public methods
		/// <summary>
		/// The base update runs first, and nothing else happens unless the block is visible. The
		/// caption starts from ResId, and the three named ids add " *" when required. For example,
		/// a required "btnAddMore" with no Header entry ends up as the localized text followed by "
		/// *".
		/// </summary>
		public override void UpdateProperies()
		{
			base.UpdateProperies();
			if (IsVisible)
			{
				ButtonName = LocalizationService.GetLocalizedString(ResId);
				//Employee details page
				if (ResId == "btnEmergencyContact")
				{
					ButtonName = LocalizationService.GetLocalizedString(ResId);
					if (IsRequired)
					{
						ButtonName += " *";
					}
				}
				else if (ResId == "btnAddMore")
				{
					ButtonName = LocalizationService.GetLocalizedString(ResId);
					if (IsRequired)
					{
						ButtonName += " *";
					}
				}
				else if (ResId == "btnAddressHistory")
				{
					ButtonName = LocalizationService.GetLocalizedString(ResId);
					if (IsRequired)
					{
						ButtonName += " *";
					}
				}

				// A "Header" entry overrides the caption. For DocumentNameButton it fills the file
				// view instead (file name from SavedDocumentName, placeholder from the Header
				// Action) and leaves ButtonName as it was set above.
				if (ResInterfaceList != null && ResInterfaceList.Count > 0)
				{
					if (ResInterfaceList.Exists(x => x.Type == "Header"))
					{
						if (ButtonType == ButtonType.DocumentNameButton)
						{
							SelectedFileBlockVm.IsPreviewAvailable = true;
							SelectedFileBlockVm.FileName = SavedDocumentName;
							if (IsRequired)
							{
								SelectedFileBlockVm.Placeholder = LocalizationService.GetLocalizedString(ResInterfaceList.Find(x => x.Type == "Header").Action) + " *";
							}
							else
							{
								SelectedFileBlockVm.Placeholder = LocalizationService.GetLocalizedString(ResInterfaceList.Find(x => x.Type == "Header").Action);
							}
						}
						else
						{
							if (IsRequired)
							{
								ButtonName = LocalizationService.GetLocalizedString(ResInterfaceList.Find(x => x.Type == "Header").Action) + " *";
							}
							else
							{
								ButtonName = LocalizationService.GetLocalizedString(ResInterfaceList.Find(x => x.Type == "Header").Action);
							}
						}
					}
				}
				//Family details page
				if (MappingField == "hdrDescendents")
				{
					ButtonName = LocalizationService.GetLocalizedString(ResId);
					if (IsRequired)
					{
						ButtonName += " *";
					}
				}
			}
		}

		public override void ValidateFields()
		{
			base.ValidateFields();
			// Error is filled by the base validation. ValidationMessage must be set before the
			// label update, because the label text is read from it.
			if (!string.IsNullOrEmpty(Error))
			{
				ValidationMessage = this.Error;
				UpdateValidationLabelText(false);
			}
			else
			{
				ValidationMessage = string.Empty;
				UpdateValidationLabelText(true);
			}
		}

		/// <summary>
		/// Runs only when a "2Details" entry exists. The "Item2" entry's Action names the data key
		/// shown as the subheader and subtext. RowId counts the dictionaries in ArrayData from
		/// zero, so three entries give rows 0, 1 and 2.
		/// </summary>
		public void BindAnscestorDataToCardView()
		{
			if (ResInterfaceList != null && ResInterfaceList.Count > 0)
			{
				if (ResInterfaceList.Find(x => x.Type == "2Details") is not null)
				{
					Tuple<string, string> item2 = GetCardViewItem2(ResInterfaceList.Find(x => x.Type == "Item2"));
					int row = 0;
					foreach (Dictionary<string, string> data in ArrayData)
					{
						MivarexCardViewVm = new DynamicCardViewBlockModel(_colors, _localizationService, _logger);
						MivarexCardViewVm.IsBottomVisible = true;
						// When no "Item1" key exists, FirstOrDefault returns a default pair, so
						// Title becomes null instead of throwing.
						MivarexCardViewVm.Title = data.Where(x => x.Key == "Item1")?.FirstOrDefault().Value;
						// The subheader is the localized form of the key itself, while the subtext
						// holds that key's value.
						MivarexCardViewVm.SubHeader1 = LocalizationService.GetLocalizedString(data.Where(x => x.Key == item2.Item1).FirstOrDefault().Key);
						MivarexCardViewVm.SubText1 = data.Where(x => x.Key == item2.Item1).FirstOrDefault().Value;
						MivarexCardViewVm.RowId = row;
						MivarexCardViewVm.KeyValuePairs = data;
						MivarexCardViewVm.EditCommad = EditCardViewCommand;
						MivarexCardViewVm.DeleteCommad = DeleteCardViewCommand;
						row += 1;
					}
				}
			}
		}

		public Tuple<string, string> GetCardViewItem2(ResInterfaceModel resInterface)
		{
			// Action must hold two parts joined by "$MIVAREX$"; the first part is the data key
			// shown on the card, and an Action with no separator makes keys[1] throw
			// IndexOutOfRangeException.
			string[] keys = resInterface.Action.Split("$MIVAREX$");
			// Only the first two parts are returned; anything after a second separator is ignored.
			return new Tuple<string, string>(keys[0], keys[1]);
		}
		#endregion

		#region reusable card position
		/// <summary>
		/// Expects the tapped card view model as the parameter. It packs the card's data, row id
		/// and this block, then passes them on to CardViewEditCommand. A null parameter is skipped,
		/// and a parameter of another type makes the cast throw.
		/// </summary>
		public ICommand EditCardViewCommand
		{
			get
			{
				return new Microsoft.Maui.Controls.Command<object>((data) =>
				{
					DynamicCardViewBlockModel dynamicCardViewBlockModel = (DynamicCardViewBlockModel)data;
					if (dynamicCardViewBlockModel != null)
					{
						var parameter = new CardViewEditParameterModel(dynamicCardViewBlockModel.KeyValuePairs, dynamicCardViewBlockModel.RowId, this);
						CardViewEditCommand.Execute(parameter);
					}
				});
			}
		}

		/// <summary>
		/// Works like the edit command but carries no row id, so the card is identified only by its
		/// key-value data.
		/// </summary>
		public ICommand DeleteCardViewCommand
		{
			get
			{
				return new Microsoft.Maui.Controls.Command<object>((data) =>
				{
					DynamicCardViewBlockModel dynamicCardViewBlockModel = (DynamicCardViewBlockModel)data;
					if (dynamicCardViewBlockModel != null)
					{
						var parameter = new CardViewDeleteParameterModel(dynamicCardViewBlockModel.KeyValuePairs, this);
						CardViewDeleteCommand.Execute(parameter);
					}
				});
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// A valid state uses the "SelectedCell" resource as the border color and hides the label.
		/// An invalid state uses "LightError" and shows ValidationMessage. Any exception is logged
		/// and swallowed, so assignments made before it stay in place.
		/// </summary>
		private void UpdateValidationLabelText(bool isValid)
		{
			try
			{
				if (isValid)
				{
					Application.Current.Resources.TryGetValue("SelectedCell", out var selectedCell);
					BorderColor = (Microsoft.Maui.Graphics.Color)selectedCell;
					ValidationLabelText = "";
					ValidationLabelIsVisible = false;
				}
				else
				{
					Application.Current.Resources.TryGetValue("LightError", out var lightError);
					BorderColor = (Microsoft.Maui.Graphics.Color)lightError;
					ValidationLabelText = ValidationMessage;
					ValidationLabelIsVisible = true;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		/// <summary>
		/// Runs exactly one command, the first one available in this order:
		/// PrimaryButtonTapCommand, AddCommad, AddAncestorCommand (only when MappingField is
		/// "hdrAncestors"), then ButtonClickCommand. If none is set, the tap does nothing.
		/// </summary>
		private void ExecuteButtonTapped()
		{
			if (PrimaryButtonTapCommand != null)
			{
				PrimaryButtonTapCommand.Execute(null);
			}
			else
			{
				if (AddCommad != null)
				{
					AddCommad.Execute(this);
				}
				else
				{
					if (AddAncestorCommand != null && MappingField == "hdrAncestors")
					{
						// The second argument is 1 when No equals 143 and 2 otherwise, and No is
						// also passed as text. For example, No = 143 gives (caption, 1, "143").
						AddChildParameterModel parameter = new AddChildParameterModel(LocalizationService.GetLocalizedString(ResId), No == 143 ? 1 : 2, No.ToString());
						AddAncestorCommand.Execute(parameter);
					}
					else
					{
						if (ButtonClickCommand != null)
						{
							ButtonClickCommand.Execute(null);
						}
					}
				}
			}
		}
		#endregion
	}
}
