/*
 * Builds the list of card view models that an onboarding block shows, from row data in ArrayData
 * and layout entries in ResInterfaceList, where each entry's Type picks a role and its Action
 * carries keys. UpdateProperies rebuilds DynamicCardViewBlockModels on every call. It picks one of
 * three layouts by marker entry and fills each card's title, sub headers and texts from the row's
 * key/value pairs. When there are no rows, it shows the empty view from a NoData entry instead.
 * The shared DynamicCardViewBlockVm field holds the card being built and BindAddressCardView
 * adjusts it, so that method must run after the field is set for the current row. The edit and
 * delete commands wrap a card's data in a parameter model and execute CardViewEditCommand or
 * CardViewDeleteCommand with it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Resources;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Onboarding;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Command = Microsoft.Maui.Controls.Command;

namespace CalreTix.Core.BlockModels
{
    public partial class DynamicCardViewListBlockModel : BaseBlockModel
    {
        /// <summary>
        /// Card currently being filled in. Each pass of the build loops replaces it with a new
        /// instance before adding it to DynamicCardViewBlockModels, and BindAddressCardView works
        /// on whichever instance it holds at that moment.
        /// </summary>
        [ObservableProperty]
        private DynamicCardViewBlockModel dynamicCardViewBlockVm;

        /// <summary>
        /// Cards bound to the view. UpdateProperies replaces this collection on every call, and
        /// RowId numbers the cards from zero in ArrayData order.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<DynamicCardViewBlockModel> dynamicCardViewBlockModels;

        /// <summary>
        /// Empty-state view. IsEmpty is turned on only when ArrayData is null or empty and a NoData
        /// entry exists.
        /// </summary>
        [ObservableProperty]
        private EmptyViewBlockModel emptyViewBlockVM;

        /// <summary>
        /// Step whose first BaseWindowItemSource entry supplies field texts for the address title
        /// in BindAddressCardView. It may be null, and that method checks for this.
        /// </summary>
        private OnboardingStepViewModel _stepViewModel;

        private readonly IColors _colors;

        /// <summary>
        /// Hides the base member of the same name. The constructor stores here the same service it
        /// passes to the base constructor.
        /// </summary>
        public new ILocalizationService _localizationService { get; set; }

        /// <summary>
        /// Hides the base member of the same name. The constructor stores here the same logger it
        /// passes to the base constructor.
        /// </summary>
        public new ILogger _logger { get; set; }

        public DynamicCardViewListBlockModel(IColors colors, OnboardingStepViewModel stepViewModel, ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
            _stepViewModel = stepViewModel;
            _colors = colors;
            _localizationService = localizationService;
            _logger = logger;
            // Created up front so UpdateProperies can set IsEmpty and the texts on it without a
            // null check.
            EmptyViewBlockVM = new EmptyViewBlockModel(_localizationService, _logger);
        }

        /// <summary>
        /// Commad for onboarding add edit
        /// </summary>
        public ICommand EditCardViewCommand
        {
            get
            {
                // A new Command is built on every read of this property, so each card gets its own
                // instance tied to this list model.
                return new Command((data) =>
                {
                    // The parameter is the card that raised the command. A null parameter does
                    // nothing.
                    var responseData = (DynamicCardViewBlockModel)data;
                    if (responseData != null)
                    {
                        // RowId is the card's position in ArrayData, which tells the edit handler
                        // which row is meant. This list model is passed along with the row's
                        // key/value pairs.
                        var cardViewEditParameterModel = new CardViewEditParameterModel(responseData.KeyValuePairs, responseData.RowId, this);
                        ((Command)CardViewEditCommand).Execute(cardViewEditParameterModel);
                    }
                });
            }
        }

        /// <summary>
        /// Delete command for delete card view
        /// </summary>
        public ICommand DeleteCardViewCommand
        {
            get
            {
                // A new Command is built on every read, just as for editing.
                return new Command((data) =>
                {
                    var responseData = (DynamicCardViewBlockModel)data;
                    if (responseData != null)
                    {
                        // Unlike edit, no RowId is passed. The delete parameter carries only the
                        // row's key/value pairs and this list model.
                        var cardViewDeleteParameterModel = new CardViewDeleteParameterModel(responseData.KeyValuePairs, this);
                        ((Command)CardViewDeleteCommand).Execute(cardViewDeleteParameterModel);
                    }
                });
            }
        }

        /// <summary>
        /// The layout is chosen by the first marker found, in this order: 3Details, then 2Details,
        /// then CardViewType. If rows exist but none of these markers is present, no cards are
        /// made. Any exception is logged and swallowed, which can leave the collection partly
        /// filled.
        /// </summary>
        public override void UpdateProperies()
        {
            base.UpdateProperies();
            try
            {
                // A fresh collection on every call means old cards never carry over. When
                // IsVisible is false, the list stays empty.
                DynamicCardViewBlockModels = new ObservableCollection<DynamicCardViewBlockModel>();
                if (IsVisible)
                {
                    DynamicCardViewBlockModels.Clear();
                    if (ArrayData != null && ArrayData.Count > 0)
                    {
                        // Rows exist, so the empty view is hidden whichever layout, if any,
                        // matches.
                        EmptyViewBlockVM.IsEmpty = false;
                        if (ResInterfaceList != null && ResInterfaceList.Count > 0)
                        {
                            if (ResInterfaceList.Find(x => x.Type == "3Details") != null)
                            {
                                // The item2 and item3 Actions are split into pairs of keys.
                                // BindEmergencyContactCardView decides per row which half is the
                                // label key and which is the data key.
                                var item2Tuple = GetCardViewItem2(ResInterfaceList.Find(x => x.Type == "item2"));
                                var item3Tuple = GetCardViewItem3(ResInterfaceList.Find(x => x.Type == "item3"));
                                // RowId numbering for this layout starts at zero.
                                int arrayIndex = 0;
                                BindEmergencyContactCardView(arrayIndex, item2Tuple, item3Tuple);
                            }
                            else if (ResInterfaceList.Find(x => x.Type == "2Details") != null)
                            {
                                int txtIndex = 0;
                                // Only whether these entries exist matters here. The first one's
                                // Type string itself is used as the localization key for its sub
                                // header.
                                var costList = ResInterfaceList.Where(s => s.Type == "txtCost").ToList();
                                var discountList = ResInterfaceList.Where(s => s.Type == "txtDiscount").ToList();
                                foreach (var data in ArrayData)
                                {
                                    DynamicCardViewBlockVm = new DynamicCardViewBlockModel(_colors, _localizationService, _logger);

                                    DynamicCardViewBlockVm.IsBottomVisible = false;
                                    // This layout reads fixed row keys: Tittle, Cost and Discount.
                                    DynamicCardViewBlockVm.Title = data["Tittle"];
                                    DynamicCardViewBlockVm.IsBottomVisible = false;
                                    if (costList.Count > 0)
                                    {
                                        DynamicCardViewBlockVm.SubHeader1 = _localizationService.GetLocalizedString(costList[0].Type);
                                        DynamicCardViewBlockVm.SubText1 = data["Cost"];
                                    }

                                    if (discountList.Count > 0)
                                    {
                                        // The discount line stays blank when the row's Discount
                                        // value is null or empty, so only cards with a discount
                                        // show a second sub header.
                                        var tdata = data["Discount"];
                                        if (!string.IsNullOrEmpty(tdata) && tdata.Length > 0)
                                        {
                                            DynamicCardViewBlockVm.SubHeader2 = _localizationService.GetLocalizedString(discountList[0].Type);
                                            DynamicCardViewBlockVm.SubText2 = data["Discount"];
                                        }
                                    }

                                    // Unlike the other two layouts, no edit or delete commands are
                                    // attached to these cards.
                                    DynamicCardViewBlockVm.RowId = txtIndex;
                                    DynamicCardViewBlockVm.KeyValuePairs = data;
                                    DynamicCardViewBlockModels.Add(DynamicCardViewBlockVm);
                                    txtIndex++;
                                }
                                RaisePropertyChanged("DynamicCardViewBlockModels");
                            }
                            else if (ResInterfaceList.Find(x => x.Type == "CardViewType") != null)
                            {
                                var item2Resource = ResInterfaceList.Find(x => x.Type == "item2");
                                // item2 is optional in this layout. item2Tuple stays null when the
                                // entry is absent and is read only under the item2 check below.
                                var item2Tuple = item2Resource != null ? GetCardViewItem2(item2Resource) : null;
                                // item3Tuple is null when there is no item3 entry, and it is read
                                // only inside the item3 check below.
                                var item3Tuple = GetCardViewItem3(ResInterfaceList.Find(x => x.Type == "item3"));

                                int txtIndex = 0;
                                foreach (var data in ArrayData)
                                {
                                    DynamicCardViewBlockVm = new DynamicCardViewBlockModel(_colors, _localizationService, _logger);
                                    // The bottom area is hidden for the hdrPayrollTax header and
                                    // shown otherwise, including when there is no header. The
                                    // item3 and address steps below can override this.
                                    if(ResInterfaceList.Exists(x=> x.Type == "CardViewHeader"))
                                    {
                                        if(ResInterfaceList.Find(x => x.Type == "CardViewHeader").Action== "hdrPayrollTax")
                                        {
                                            DynamicCardViewBlockVm.IsBottomVisible = false;
                                        }
                                        else
                                        {
                                            DynamicCardViewBlockVm.IsBottomVisible = true;
                                        }
                                    }
                                    else
                                    {
                                        DynamicCardViewBlockVm.IsBottomVisible = true;
                                    }

                                    if(ResInterfaceList.Exists(x => x.Type == "CardViewHeader"))
                                    {
                                        // The localized header is only a fallback title, since
                                        // item1 and the address step override it.
                                        DynamicCardViewBlockVm.Title = LocalizationService.GetLocalizedString(ResInterfaceList.Find(x => x.Type == "CardViewHeader").Action);
                                    }

                                    if (ResInterfaceList.Exists(x => x.Type == "item1"))
                                    {
                                        // item1's Action names the row key that holds the title.
                                        var headerMappingId = ResInterfaceList.Find(a => a.Type == "item1").Action;
                                        if (!string.IsNullOrEmpty(headerMappingId))
                                        {
                                            // A null value for that key shows "-" instead of an
                                            // empty title.
                                            DynamicCardViewBlockVm.Title = data.Where(x => x.Key == headerMappingId).FirstOrDefault().Value == null ? "-" : data.Where(x => x.Key == headerMappingId).FirstOrDefault().Value;
                                        }
                                    }

                                    if (ResInterfaceList.Find(x => x.Type == "item2") != null)
                                    {
                                        // item2Tuple.Item1 is the label's localization key, and
                                        // Item2 is the row key for the value.
                                        DynamicCardViewBlockVm.SubHeader1 = LocalizationService.GetLocalizedString(item2Tuple.Item1);
                                        DynamicCardViewBlockVm.SubText1 = data.Where(x => x.Key == item2Tuple.Item2).FirstOrDefault().Value == null ? "-" : data.Where(x => x.Key == item2Tuple.Item2).FirstOrDefault().Value;
                                        // When the localized label reads IBAN in any letter case,
                                        // every character except the last four is masked.
                                        if(!string.IsNullOrEmpty(DynamicCardViewBlockVm.SubHeader1) && DynamicCardViewBlockVm.SubHeader1.ToUpper()== "IBAN")
                                        {
                                            // Example: the 10-character value ABCDEFGH12 gives
                                            // startIndex 6 and becomes ******GH12. A value shorter
                                            // than four characters gives a negative startIndex and
                                            // is left unmasked.
                                            int startIndex = DynamicCardViewBlockVm.SubText1.Length - 4;
                                            string outString = string.Empty;
                                            for (int i = 0; i < DynamicCardViewBlockVm.SubText1.Length; i++)
                                            {
                                                if (i >= startIndex)
                                                {
                                                    outString += DynamicCardViewBlockVm.SubText1[i];
                                                }
                                                else
                                                {
                                                    outString += "*";
                                                }
                                            }
                                            DynamicCardViewBlockVm.SubText1 = outString;
                                        }

                                    }

                                    if (ResInterfaceList.Find(x => x.Type == "item3") != null)
                                    {
                                        // With item3 present, the title is set again from item1's
                                        // row key, this time without the "-" fallback, so a null
                                        // value leaves the title null.
                                        var item1Tuple = ResInterfaceList.Find(x => x.Type == "item1");
                                        if (item1Tuple != null)
                                        {
                                            DynamicCardViewBlockVm.Title = data.Where(x => x.Key == item1Tuple.Action).FirstOrDefault().Value;
                                        }
                                        DynamicCardViewBlockVm.SubHeader2 = LocalizationService.GetLocalizedString(item3Tuple.Item1);
                                        // && binds tighter than ||. The bottom is hidden when
                                        // item3's label key is chkDeviantAspiration or EndDate, or
                                        // when the header is hdrPayrollTax; otherwise it is shown.
                                        if ((item3Tuple != null && item3Tuple.Item1 != null) && (item3Tuple.Item1 == "chkDeviantAspiration" || item3Tuple.Item1 == "EndDate") 
                                            || ResInterfaceList != null && ResInterfaceList.Exists(x => x.Type == "CardViewHeader") && ResInterfaceList.Find(x => x.Type == "CardViewHeader").Action == "hdrPayrollTax")
                                        {
                                            DynamicCardViewBlockVm.IsBottomVisible = false;
                                        }
                                        else
                                        {
                                            DynamicCardViewBlockVm.IsBottomVisible = true;
                                        }
                                        DynamicCardViewBlockVm.SubText2 = data.Where(x => x.Key == item3Tuple.Item2).FirstOrDefault().Value;
                                        if (!string.IsNullOrEmpty(DynamicCardViewBlockVm.SubText2))
                                        {
                                            // Boolean strings, compared case-insensitively, become
                                            // the localized Yes or No. Any other value is shown as
                                            // it is.
                                            if (DynamicCardViewBlockVm.SubText2.ToLower() == "true")
                                            {
                                                DynamicCardViewBlockVm.SubText2 = LocalizationService.GetLocalizedString(nameof(AppResources.Yes));
                                            }
                                            else if (DynamicCardViewBlockVm.SubText2.ToLower() == "false")
                                            {
                                                DynamicCardViewBlockVm.SubText2 = LocalizationService.GetLocalizedString(nameof(AppResources.No));
                                            }
                                        }
                                    }

                                    // Runs after the card's fields are set, so when the address
                                    // layout applies its title and bottom flag take precedence
                                    // over those set above.
                                    BindAddressCardView();
                                    DynamicCardViewBlockVm.RowId = txtIndex;
                                    DynamicCardViewBlockVm.KeyValuePairs = data;
                                    // These cards get edit and delete commands that pass the card
                                    // itself as the parameter.
                                    DynamicCardViewBlockVm.EditCommad = EditCardViewCommand;
                                    DynamicCardViewBlockVm.DeleteCommad = DeleteCardViewCommand;
                                    DynamicCardViewBlockModels.Add(DynamicCardViewBlockVm);
                                    txtIndex++;
                                }
                                RaisePropertyChanged("DynamicCardViewBlockModels");
                            }
                        }                        
                    }
                    else
                    {
                        // The empty view stays hidden unless a NoData entry is configured.
                        EmptyViewBlockVM.IsEmpty = false;
                        if (ResInterfaceList != null && ResInterfaceList.Count > 0)
                        {
                            if (ResInterfaceList.Exists(x => x.Type == "NoData"))
                            {
                                var noDataAction = ResInterfaceList.Find(x => x.Type == "NoData").Action;
                                EmptyViewBlockVM.IsEmpty = true;
                                if (!string.IsNullOrEmpty(noDataAction))
                                {
                                    // NoData's Action holds a warning key and an optional
                                    // description key, split by the separator constant. The
                                    // description is set only when there are exactly two parts.
                                    var messageDescription = noDataAction.Split(BusinessLogic.Constants.MivarexSeparator);
                                    if (messageDescription != null && messageDescription.Length > 0)
                                    {
                                        EmptyViewBlockVM.NoDataWarningText = _localizationService.GetLocalizedString(messageDescription[0]);
                                        if (messageDescription.Length == 2)
                                        {
                                            EmptyViewBlockVM.NoDataDescription = _localizationService.GetLocalizedString(messageDescription[1]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Raised on every call, including when IsVisible is false and the empty view was
                // not touched.
                RaisePropertyChanged("EmptyViewBlockVM");
            }
            catch (Exception ex)
            {
                // Exceptions from parsing or lookups end here, so a failing row stops the build
                // without reaching the caller.
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Action must hold two parts separated by "$MIVAREX$", in the order localization key, then
        /// data key. Unlike GetCardViewItem3, a null resInterface is not handled here.
        /// </summary>
        public Tuple<string, string> GetCardViewItem2(ResInterfaceModel resInterface)
        {
            // Example: the Action lblRelation$MIVAREX$Relation gives the pair (lblRelation,
            // Relation).
            string[] splidIds = resInterface.Action.Split("$MIVAREX$");
            return new Tuple<string, string>(splidIds[0], splidIds[1]);
        }

        /// <summary>
        /// Does the same split as GetCardViewItem2, but a null entry returns null instead of a
        /// pair, which lets callers treat item3 as optional.
        /// </summary>
        public Tuple<string, string> GetCardViewItem3(ResInterfaceModel resInterface)
        {
            if (resInterface == null)
            {
                return null;
            }
            string[] splidIds = resInterface?.Action?.Split("$MIVAREX$");
            return new Tuple<string, string>(splidIds[0], splidIds[1]);
        }

        /// <summary>
        /// Splits the value into all its parts. Null or empty input gives an empty list, never
        /// null. Example: 12$MIVAREX$13 gives the list 12, 13.
        /// </summary>
        public List<string> SplitData(string value)
        {
            List<string> splidIdsList = new List<string>();
            if (!string.IsNullOrEmpty(value))
            {
                splidIdsList = value.Split("$MIVAREX$").ToList();
            }
            return splidIdsList;
        }

        /// <summary>
        /// Fills cards for the 3Details layout, numbering RowId from arrayIndex. The title's row
        /// key comes from the second ResInterfaceList entry by position, so the order of entries
        /// matters.
        /// </summary>
        public void BindEmergencyContactCardView(int arrayIndex, Tuple<string, string> item2Tuple, Tuple<string, string> item3Tuple)
        {
            foreach (var data in ArrayData)
            {
                DynamicCardViewBlockVm = new DynamicCardViewBlockModel(_colors, _localizationService, _logger);
                DynamicCardViewBlockVm.IsBottomVisible = true;
                DynamicCardViewBlockVm.Title = data.Where(x => x.Key == ResInterfaceList[1].Action).FirstOrDefault().Value;

                // When RelationTypeResId is present, item2's Action is the label key followed by
                // the data key. When it is absent, the halves are swapped and the data key comes
                // first.
                if (ResInterfaceList.Exists(x => x.Type == "RelationTypeResId"))
                {
                    DynamicCardViewBlockVm.SubHeader1 = LocalizationService.GetLocalizedString(item2Tuple.Item1);
                    DynamicCardViewBlockVm.SubText1 = data.Where(x => x.Key == item2Tuple.Item2).FirstOrDefault().Value;
                }
                else
                {
                    DynamicCardViewBlockVm.SubHeader1 = LocalizationService.GetLocalizedString(item2Tuple.Item2);
                    DynamicCardViewBlockVm.SubText1 = data.Where(x => x.Key == item2Tuple.Item1).FirstOrDefault().Value;
                }

                // MobilePhoneResId decides the order of item3's two keys in the same way.
                if (ResInterfaceList.Exists(x => x.Type == "MobilePhoneResId"))
                {
                    DynamicCardViewBlockVm.SubHeader2 = LocalizationService.GetLocalizedString(item3Tuple.Item1);
                    DynamicCardViewBlockVm.SubText2 = data.Where(x => x.Key == item3Tuple.Item2).FirstOrDefault().Value;
                }
                else
                {
                    DynamicCardViewBlockVm.SubHeader2 = LocalizationService.GetLocalizedString(item3Tuple.Item2);
                    DynamicCardViewBlockVm.SubText2 = data.Where(x => x.Key == item3Tuple.Item1).FirstOrDefault().Value;
                }
                DynamicCardViewBlockVm.RowId = arrayIndex;
                DynamicCardViewBlockVm.KeyValuePairs = data;
                DynamicCardViewBlockVm.EditCommad = EditCardViewCommand;
                DynamicCardViewBlockVm.DeleteCommad = DeleteCardViewCommand;
                DynamicCardViewBlockModels.Add(DynamicCardViewBlockVm);
                // The change notification is raised after each added card rather than once at the
                // end.
                RaisePropertyChanged("DynamicCardViewBlockModels");
                arrayIndex++;
            }
        }

        /// <summary>
        /// Acts only when this block's Name equals the Address constant, and works on the card
        /// currently held in DynamicCardViewBlockVm. It first hides the bottom area and clears the
        /// address history flag. The title and flag are set only if a concatenated title can be
        /// built.
        /// </summary>
        public void BindAddressCardView()
        {
            if (Name == BusinessLogic.Constants.Address)
            {
                DynamicCardViewBlockVm.IsBottomVisible = false;
                DynamicCardViewBlockVm.IsAddressHistoryData = false;
                if (ResInterfaceList.Find(x => x.Type == "item1") != null)
                {
                    // Here item1's Action is a field number, matched against the text form of each
                    // field's No in the step's first window item.
                    var hiddenFieldId = ResInterfaceList.Find(x => x.Type == "item1").Action;
                    if (_stepViewModel != null && _stepViewModel.BaseWindowItemSource != null && _stepViewModel.BaseWindowItemSource.Count > 0 && _stepViewModel.BaseWindowItemSource.FirstOrDefault().Fields != null)
                    {
                        var hiddenField = _stepViewModel.BaseWindowItemSource.FirstOrDefault().Fields.Where(x => x.No.ToString() == hiddenFieldId).FirstOrDefault();
                        if (hiddenField != null && hiddenField.ResInterfaceList != null && hiddenField.ResInterfaceList.Count > 0)
                        {
                            if (hiddenField.ResInterfaceList.Exists(x => x.Type == "Concatinate"))
                            {
                                // The Concatinate Action lists the field numbers to join. Example:
                                // 12$MIVAREX$13 yields the Text of field 12, a newline, then the
                                // Text of field 13.
                                var fieldData = hiddenField.ResInterfaceList.Find(x => x.Type == "Concatinate").Action;
                                var dataList = SplitData(fieldData);
                                if (dataList != null && dataList.Count > 0)
                                {
                                    var concatinatedData = string.Empty;
                                    for (int idValue = 0; idValue < dataList.Count; idValue++)
                                    {
                                        concatinatedData += _stepViewModel.BaseWindowItemSource.FirstOrDefault().Fields.Where(x => x.No.ToString() == dataList[idValue]).FirstOrDefault().Text;
                                        // The newline goes only between parts, so the title has no
                                        // trailing line break.
                                        if (idValue != (dataList.Count - 1))
                                        {
                                            concatinatedData += Environment.NewLine;
                                        }
                                    }
                                    // The concatenated address title is shown in the primary black
                                    // color and marked as address history data.
                                    DynamicCardViewBlockVm.TitleColor = _colors.PrimaryBlack;
                                    DynamicCardViewBlockVm.Title = concatinatedData;
                                    DynamicCardViewBlockVm.IsAddressHistoryData = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
