/*
 * Builds the items shown for a repeatable child section: one dashed add-button per expected child,
 * with a summary card in place of each child that already has saved data. UpdateProperies rebuilds
 * the list. BindDataToButtonControl first appends the placeholder buttons, then BindDataToCardView
 * swaps cards into their slots by each row's ChildIndex, using key names read from
 * ResInterfaceList entries. Taps on buttons and cards are wrapped in parameter models and
 * forwarded to AddChildCommand, CardViewEditCommand and CardViewDeleteCommand. ValidateFields
 * mirrors Error into the validation label and into a border color taken from the application
 * resources.
 */
using System.Windows.Input;
using CalreTix.Core.Enums;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CalreTix.Core.BlockModels
{
    public partial class MivarexButtonListBlockModel : BaseBlockModel
    {
        /// <summary>
        /// Holds only the most recently built button; each builder method overwrites it, so the
        /// list below is what the view shows.
        /// </summary>
        [ObservableProperty]
        private MivarexButtonControlBlockModel mivarexButtonBlockVm;

        /// <summary>
        /// Like the button field above, this is overwritten for every card built, so after binding
        /// it holds the last card.
        /// </summary>
        [ObservableProperty]
        private DynamicCardViewBlockModel mivarexCardViewVm;

        /// <summary>
        /// Mixes placeholder buttons and cards; slot i belongs to child i+1, which is what the
        /// RemoveAt and Insert calls in this class rely on.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<BaseBlockModel> mivarexButtonBlockModelList;

        [ObservableProperty]
        string validationMessage;

        /// <summary>
        /// These three properties raise change notifications by hand through RaisePropertyChanged,
        /// unlike the generated observable properties above.
        /// </summary>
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

        /// <summary>
        /// Passed into every button and card this block creates.
        /// </summary>
        private readonly IColors _colors;

        public ILocalizationService _localizationService { get; set; }

        public ILogger _logger { get; set; }

        public MivarexButtonListBlockModel(IColors colors, ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
            _colors = colors;
            _localizationService = localizationService;
            _logger = logger;
            // Starts with an empty list so bindings have a collection before UpdateProperies first
            // runs.
            MivarexButtonBlockModelList = new ObservableCollection<BaseBlockModel>();
        }

        /// <summary>
        /// The command parameter must be a MivarexButtonControlBlockModel; any other type throws at the
        /// cast. The child title and 1-based ChildIndex are passed on to AddChildCommand.
        /// </summary>
        public ICommand AddDescendantCommand => new Command(data =>
        {
            if(data != null)
            {
                var buttonControl = (MivarexButtonControlBlockModel)data;
                if (buttonControl != null)
                {
                    var addChildParameter = new Models.Parameters.AddChildParameterModel(LocalizationService.GetLocalizedString(ResId), buttonControl.ChildIndex, null);
                    AddChildCommand.Execute(addChildParameter);
                }
            }
        });
        public override void UpdateProperies()
        {
            base.UpdateProperies();
            // The list is rebuilt on each call. Placeholder buttons are added first, so the card
            // binding below can swap them in place.
            MivarexButtonBlockModelList = new ObservableCollection<BaseBlockModel>();
            try
            {
                // A hidden block, or one with no children, keeps the empty list built just above.
                if (ChildrenItemSource != null && ChildrenItemSource.Count > 0 && IsVisible)
                {
                    // The child count comes from the first child's Description, which must parse
                    // as an integer; otherwise the exception is caught and logged below and the
                    // list may be left partly built. BindDataToCardView walks all of ArrayData, so
                    // it runs once after the placeholders are built.
                    for (int i = 0; i < int.Parse(ChildrenItemSource[0].Description); i++)
                    {
                        // Example: a Description of "3" gives buttons with ChildIndex 1, 2 and 3,
                        // each named with the localized title followed by its number.
                        BindDataToButtonControl(i);
                    }
                    if (ArrayData != null && ArrayData.Count > 0)
                        BindDataToCardView();
                }
            }
            catch(Exception ex )
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// The index is 1-based and must lie between 1 and the list count, or RemoveAt throws. For
        /// example, index 2 replaces slot 1, such as a deleted child's card, with a fresh
        /// placeholder numbered 2.
        /// </summary>
        public void UpdateDescendantUIAfterDelete(int index)
        {
            MivarexButtonBlockVm = new MivarexButtonControlBlockModel(_colors, null, _localizationService, _logger);
            MivarexButtonBlockVm.ButtonName = LocalizationService.GetLocalizedString(ResId) + " " + index;
            MivarexButtonBlockVm.ButtonType = ButtonType.DashedBorderButton;
            MivarexButtonBlockVm.AddCommad = AddDescendantCommand;
            MivarexButtonBlockVm.ChildIndex = index;
            if (IsRequired)
                MivarexButtonBlockVm.ButtonName = MivarexButtonBlockVm.ButtonName + " *";

            MivarexButtonBlockModelList.RemoveAt(index - 1);
            MivarexButtonBlockModelList.Insert(index-1, MivarexButtonBlockVm);
        }

        public Tuple<string, string> GetCardViewItem2(CalreTix.BusinessLogic.Models.Onboarding.ResInterfaceModel resInterface)
        {
            // Action must hold two parts split by "$MIVAREX$"; the first part is the key looked up in
            // each saved row. Without the separator, itemParts[1] throws.
            var itemParts = resInterface.Action.Split("$MIVAREX$");
            return new Tuple<string, string>(itemParts[0], itemParts[1]);
        }
        /// <summary>
        /// A null entry returns null, which BindDataToCardView treats as having no second sub-line
        /// on the card.
        /// </summary>
        public Tuple<string, string> GetCardViewItem3(CalreTix.BusinessLogic.Models.Onboarding.ResInterfaceModel resInterface)
        {
            if (resInterface == null)
                return null;
            var itemParts = resInterface?.Action?.Split("$MIVAREX$");
            return new Tuple<string, string>(itemParts[0], itemParts[1]);
        }

        /// <summary>
        /// Takes a zero-based i and numbers the button i+1. A required block gets " *" appended to
        /// the name.
        /// </summary>
        public void BindDataToButtonControl(int i)
        {
            MivarexButtonBlockVm = new MivarexButtonControlBlockModel(_colors, null, _localizationService, _logger);
            MivarexButtonBlockVm.ButtonName = LocalizationService.GetLocalizedString(ResId) + " " + (i + 1);
            MivarexButtonBlockVm.ButtonType = ButtonType.DashedBorderButton;
            MivarexButtonBlockVm.AddCommad = AddDescendantCommand;
            MivarexButtonBlockVm.ChildIndex = i+1;
            if (IsRequired)
                MivarexButtonBlockVm.ButtonName = MivarexButtonBlockVm.ButtonName + " *";

            MivarexButtonBlockModelList.Add(MivarexButtonBlockVm);
        }
        public void BindDataToCardView()
        {
            // Cards are built only when a "3Details" entry exists. An "item2" entry is then
            // needed, because GetCardViewItem2 reads its Action with no null check.
            if(ResInterfaceList != null && ResInterfaceList.Count > 0)
            {
                if (ResInterfaceList.Find(x => x.Type == "3Details") != null)
                {
                    var item2Tuple = GetCardViewItem2(ResInterfaceList.Find(x => x.Type == "item2"));
                    var item3Tuple = GetCardViewItem3(ResInterfaceList.Find(x => x.Type == "item3"));
                    // Counts rows in ArrayData order and is stored as each card's RowId, which the
                    // edit command passes back later.
                    var rowIndex = 0;
                    foreach (var item in ArrayData)
                    {
                        MivarexCardViewVm = new DynamicCardViewBlockModel(_colors, _localizationService, _logger);
                        MivarexCardViewVm.IsBottomVisible = true;
                        // Turns the row's 1-based ChildIndex into a list slot. For example, "2"
                        // gives oldIndex 1. A missing or non-numeric value throws here.
                        var oldIndex = int.Parse(item.Where(x => x.Key == "ChildIndex")?.FirstOrDefault().Value) - 1;
                        if (MivarexButtonBlockModelList != null && MivarexButtonBlockModelList.Count>0)
                        {
                            // Removing the placeholder and inserting the card at the same slot
                            // keeps every other child in its position.
                            MivarexButtonBlockModelList.RemoveAt(oldIndex);

                            var childIndex = item.Where(x => x.Key == "ChildIndex")?.FirstOrDefault().Value;
                            MivarexCardViewVm.Title = LocalizationService.GetLocalizedString("Child") + " " + childIndex;
                            // The sub-header shows the localized key name, and the sub-text below
                            // shows that key's value from the same row.
                            MivarexCardViewVm.SubHeader1 = LocalizationService.GetLocalizedString(item.Where(x=> x.Key == item2Tuple.Item1).FirstOrDefault().Key); 
                            if (item3Tuple != null)
                                MivarexCardViewVm.SubHeader2 = LocalizationService.GetLocalizedString(item.Where(x=> x.Key == item3Tuple.Item1).FirstOrDefault().Key); 
                            MivarexCardViewVm.SubText1 = item.Where(x=> x.Key == item2Tuple.Item1).FirstOrDefault().Value;
                            if (item3Tuple != null)
                                MivarexCardViewVm.SubText2 = item.Where(x => x.Key == item3Tuple.Item1).FirstOrDefault().Value;
                            MivarexCardViewVm.RowId = rowIndex;
                            // Keeping the whole row on the card lets the edit and delete commands
                            // send it back without a lookup.
                            MivarexCardViewVm.KeyValuePairs = item;
                            var cardViewEditCommandParameter = new Models.Parameters.CardViewEditParameterModel(item, rowIndex, MivarexCardViewVm);
                            MivarexCardViewVm.EditCommad = EditCardViewCommand;
                            MivarexCardViewVm.DeleteCommad = DeleteCardViewCommand;
                            rowIndex++;
                            if(MivarexButtonBlockModelList != null && MivarexButtonBlockModelList.Count > 0)
                            {
                                // Example: with three buttons and ChildIndex "3", oldIndex is 2
                                // and the count after removal is 2, so 3 > 2 and the card is
                                // appended at the end.
                                if(oldIndex+1 > MivarexButtonBlockModelList.Count)
                                    MivarexButtonBlockModelList.Add(MivarexCardViewVm);
                                else
                                    MivarexButtonBlockModelList.Insert(oldIndex, MivarexCardViewVm);
                            }
                            else
                                MivarexButtonBlockModelList.Add(MivarexCardViewVm);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// A new command object is made on every read of this property. The tapped card's row and
        /// RowId are forwarded, but this list block, not the card, is passed as the third argument.
        /// </summary>
        public ICommand EditCardViewCommand => new Command(data =>
        {
            if (data != null)
            {
                var cardView = (DynamicCardViewBlockModel)data;
                if (cardView != null)
                {
                    var CardViewEditParameter = new Models.Parameters.CardViewEditParameterModel(cardView.KeyValuePairs, cardView.RowId, this);
                    CardViewEditCommand.Execute(CardViewEditParameter);
                }
            }
        });

        /// <summary>
        /// Only the row data and this block are forwarded, so the receiver must find the child from
        /// the row contents.
        /// </summary>
        public ICommand DeleteCardViewCommand => new Command(data =>
        {
            if (data != null)
            {
                var cardView = (DynamicCardViewBlockModel)data;
                if (cardView != null)
                {
                    var CardViewDeleteParameter = new Models.Parameters.CardViewDeleteParameterModel(cardView.KeyValuePairs, this);
                    CardViewDeleteCommand.Execute(CardViewDeleteParameter);
                }
            }
        });

        public override void ValidateFields()
        {
            base.ValidateFields();
            // Reads Error as it stands after base.ValidateFields. Any non-empty value switches the
            // block to its invalid look.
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

        private void UpdateValidationLabelText(bool isValid)
        {
            try
            {

                if (isValid)
                {
                    // The "SelectedCell" and "LightError" resource keys pick the border color. A
                    // resource of another type throws at the cast, which is caught and logged,
                    // leaving the label text and visibility unchanged.
                    Application.Current.Resources.TryGetValue("SelectedCell", out var color);
                    BorderColor = (Color)color;
                    ValidationLabelText = "";
                    ValidationLabelIsVisible = false;
                }
                else
                {
                    Application.Current.Resources.TryGetValue("LightError", out var color);
                    BorderColor = (Color)color;
                    // Copies ValidationMessage, which ValidateFields sets just before this call,
                    // so the label shows the current error.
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
}
