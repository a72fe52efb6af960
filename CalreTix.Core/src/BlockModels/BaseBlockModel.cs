/*
 * Holds the bindable state of one form-field block, much of it read from or seeded by the
 * FieldModel assigned to Item. Subclasses hook in through three virtual methods: UpdateProperies
 * runs after Text, IsChecked, Hint, SavedDocumentName, StaticData or a non-empty ArrayData is set;
 * ValidateFields runs after every Error assignment; DisableField runs after every IsEditable
 * assignment. Item has to be assigned before No is read and before the setters that read from Item
 * run, since they dereference it without a null check. The command properties are open slots for
 * the block's owner; BaseBlockModel itself never executes them.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.Resources;
using CalreTix.Core.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Enums;
using CalreTix.BusinessLogic.Models.Onboarding;
using Newtonsoft.Json;
using FieldModel = CalreTix.BusinessLogic.Models.Onboarding.FieldModel;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;

namespace CalreTix.Core.BlockModels
{
    public class BaseBlockModel : ObservableObject
    {
        private bool _eyeIconIsVisible = true;
        private FieldModel _item;
        private string _text;
        private int _index;
        private string _error;
        private string _windowType;
        private string _storeAccountnumber;
        private bool _isVisible = true;
        private bool _isEditable = true;
        private bool _isCheckBoxSelected;
        private List<RadioCollection> _radioCollections;
        /// <summary>
        /// Starts as an empty collection so bindings read a non-null value before any assignment.
        /// </summary>
        private ObservableCollection<Dictionary<string, string>> _arrayData = new ObservableCollection<Dictionary<string, string>>();
        private List<StaticData> _childrenItemSource;
        private List<StaticData> _staticData;
        private string _hint;
        private bool _isChecked;
        private string _storeSelectedDropDownValues;
        private string _savedDocumentName;
        private int _storeSelectedDropDownIndex;
        private AttachmentModel _selectedFileData = new AttachmentModel();
        private bool _isDocumentUploaded;
        private List<int> _selectedDescendentIndex = new List<int>();
        private bool _isReload;
        private bool _isRectificationMyDocumentScenario;
        private bool _isDocumentCloseClicked;
        private bool _isSalarySlipScenario;

        public FieldModel Item
        {
            get { return _item; }
            set
            {
                // The item is stored before ResId is read, so Hint localizes the new item's
                // resource id. Hint's setter also runs UpdateProperies, which therefore sees the
                // new Item but the old IsVisible and IsEditable. Those two are then copied
                // straight into their fields, so no change event or DisableField call follows from
                // them. With a null item both keep their previous values.
                _item = value;
                Hint = LocalizationService.GetLocalizedString(ResId);
                if (_item != null)
                {
                    _isVisible = Item.IsVisible;
                    _isEditable = Item.IsEditable;
                }
                RaisePropertyChanged(nameof(Item));
            }
        }

        public virtual void UpdateProperies() { }

        public virtual void ValidateFields() { }

        public virtual void DisableField() { }

        public ILocalizationService LocalizationService { get; private set; }

        /// <summary>
        /// Throws while Item is null, unlike the Item?-based accessors further down.
        /// </summary>
        public int No { get => Item.No; }

        public string Text
        {
            get => _text;
            set
            {
                // Marks the block dirty only when existing non-empty text is replaced: null to "a"
                // leaves IsDirty false, while "a" to "b" sets it. Nothing in this class clears it
                // again.
                if (value != _text && !string.IsNullOrEmpty(_text))
                {
                    IsDirty = true;
                }
                if (_text != value)
                {
                    SetProperty(ref _text, value);
                    RaisePropertyChanged(nameof(Text));
                    // Runs only on an actual change, after the notification has gone out.
                    UpdateProperies();
                }
            }
        }

        public bool IsDirty { get; set; }

        public int Index
        {
            get { return _index; }
            set { SetProperty(ref _index, value); }
        }

        public string Error
        {
            get { return _error; }
            set
            {
                SetProperty(ref _error, value);
                // Runs on every assignment, even an unchanged one, so subclasses can refresh their
                // error display from Error each time.
                ValidateFields();
            }
        }

        public string WindowType
        {
            get { return _windowType; }
            set
            {
                SetProperty(ref _windowType, value);
            }
        }

        public string StoreAccountnumber
        {
            get { return _storeAccountnumber; }
            set
            {
                SetProperty(ref _storeAccountnumber, value);
            }
        }

        public bool EyeIconIsVisible
        {
            get => _eyeIconIsVisible;
            set
            {
                SetProperty(ref _eyeIconIsVisible, value);
                RaisePropertyChanged(nameof(_eyeIconIsVisible));
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                SetProperty(ref _isVisible, value);
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        public bool IsEditable
        {
            get
            {
                return _isEditable;
            }
            set
            {
                SetProperty(ref _isEditable, value);
                RaisePropertyChanged(nameof(IsEditable));
                // Called on every assignment, whether or not the value changed.
                DisableField();
            }
        }

        public bool IsCheckBoxSelected
        {
            get
            {
                return _isCheckBoxSelected;
            }
            set
            {
                // The value from Item is written first and then replaced; a change event is
                // raised whenever the new value differs from the previous one.
                SetPropertySeededFromItem(ref _isCheckBoxSelected, Item.CheckBoxSelected, value);
            }
        }

        /// <summary>
        /// While Item is null, these pass-through accessors return an empty string, false or 0
        /// (FieldListValues returns null). They raise no change events of their own.
        /// </summary>
        public string Type => Item?.Type ?? string.Empty;

        public string SetName => Item?.SetName ?? string.Empty;

        public string Name => Item?.Name ?? string.Empty;

        public string ResId => Item?.ResId ?? string.Empty;

        public bool IsKey => Item?.IsKey ?? false;

        public bool IsRequired => Item?.IsRequired ?? false;

        public string MappingField => Item?.MappingField ?? string.Empty;

        public int DisplayOrder => Item?.DisplayOrder ?? 0;

        public string Validators => Item?.Validators ?? string.Empty;

        public string MaxLength => Item?.MaxLength ?? string.Empty;

        public string DependentFieldId => Item?.DependentFieldId ?? string.Empty;

        public object FieldListValues => Item?.FieldListValues ?? null;

        public List<RadioCollection> RadioCollections
        {
            get
            {
                return _radioCollections;
            }
            set
            {
                // Same pattern: seeding from Item first; a change is still raised when the value
                // differs from the previous one. Item must not be null.
                SetPropertySeededFromItem(ref _radioCollections, Item.RadioCollections, value);
            }
        }

        public ObservableCollection<Dictionary<string, string>> ArrayData
        {
            get
            {
                return _arrayData;
            }
            set
            {
                // Seeding the field from Item.ArrayData makes SetProperty compare value with
                // Item's collection rather than with the previous one. Assigning the collection
                // Item already holds makes SetProperty raise nothing, but the explicit
                // RaisePropertyChanged below still notifies. Item must be set.
                _arrayData = Item.ArrayData;
                SetProperty(ref _arrayData, value);
                RaisePropertyChanged(nameof(ArrayData));
                // Null or empty collections skip UpdateProperies.
                if (value != null && value.Count > 0)
                {
                    UpdateProperies();
                }
            }
        }

        public List<ResInterfaceModel> ResInterfaceList => Item?.ResInterfaceList;

        private List<ResInterfaceModel> GetValueFromResInterface(string resInterface)
        {
            // Returns null both for null or empty input and for JSON that fails to deserialize, so
            // a caller cannot tell these cases apart.
            try
            {
                if (!string.IsNullOrEmpty(resInterface))
                {
                    return JsonConvert.DeserializeObject<List<ResInterfaceModel>>(resInterface);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        public List<StaticData> ChildrenItemSource
        {
            get
            {
                return _childrenItemSource;
            }
            set
            {
                // Same seeding as ArrayData, but with no explicit notification: if value equals
                // Item.ChildrenItemSource, no change event is raised even when the previous value
                // was different.
                _childrenItemSource = Item.ChildrenItemSource;
                SetProperty(ref _childrenItemSource, value);
            }
        }

        public List<StaticData> StaticData
        {
            get
            {
                // Each read returns a new list sorted by Description, which leaves the order of
                // Item.StaticData untouched. Null or empty lists and the excluded endpoint come
                // back as stored, and a null Item gives null.
                if (Item != null)
                {
                    if (Item.StaticData != null && Item.StaticData.Any() && CanBeOrderbyDescription(Item))
                    {
                        return Item.StaticData.OrderBy(o => o.Description).ToList();
                    }
                    else
                    {
                        return Item.StaticData;
                    }
                }
                return null;
            }
            set
            {
                // Writes through to Item, which must not be null, so the getter's sorting also
                // applies to the new list. Every set raises a change event and runs
                // UpdateProperies.
                Item.StaticData = value;
                RaisePropertyChanged(nameof(StaticData));
                UpdateProperies();
            }
        }

        private bool CanBeOrderbyDescription(FieldModel item)
        {
            // Only this one FieldListValues path opts out of sorting, so its entries keep their
            // stored order.
            if (item.FieldListValues == "/StaticDataAPI/v1/familysituation/familysituation")
            {
                return false;
            }
            return true;
        }

        public string Hint
        {
            get => _hint;
            set
            {
                // The field is assigned first, so SetProperty finds no difference and raises
                // nothing. The explicit RaisePropertyChanged is what notifies, and UpdateProperies
                // runs on every set.
                _hint = value;
                SetProperty(ref _hint, value);
                RaisePropertyChanged(nameof(Hint));
                UpdateProperies();
            }
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // The guard means UpdateProperies runs only on a real change.
                if (_isChecked != value)
                {
                    SetProperty(ref _isChecked, value);
                    RaisePropertyChanged(nameof(IsChecked));
                    UpdateProperies();
                }
            }
        }

        public string StoreSelectedDropDownValues
        {
            get => _storeSelectedDropDownValues;
            set
            {
                SetProperty(ref _storeSelectedDropDownValues, value);
            }
        }

        public string SavedDocumentName
        {
            get { return _savedDocumentName; }
            set
            {
                SetProperty(ref _savedDocumentName, value);
                // UpdateProperies runs on every assignment, even one that leaves the name
                // unchanged.
                UpdateProperies();
            }
        }

        public int StoreSelectedDropDownIndex
        {
            get => _storeSelectedDropDownIndex;
            set
            {
                SetProperty(ref _storeSelectedDropDownIndex, value);
            }
        }

        public ButtonType ButtonType { get; set; }

        public ICommand ButtonClickCommand { get; set; }

        public Command<CardViewEditParameterModel> CardViewEditCommand { get; set; }

        public Command<CardViewDeleteParameterModel> CardViewDeleteCommand { get; set; }

        public Command<AddChildParameterModel> AddChildCommand { get; set; }

        public Command<AddChildParameterModel> AddAncestorCommand { get; set; }

        public Command<BaseBlockModel> PreviewDocumentCommand { get; set; }

        public Command<MivarexButtonControlBlockModel> CloseSelectedDocumentCommand { get; set; }

        public AttachmentModel SelectedFileData
        {
            get
            {
                return _selectedFileData;
            }
            set
            {
                // Seeding from Item first; a change is still raised when the value differs from
                // the previous one. Item must not be null here.
                SetPropertySeededFromItem(ref _selectedFileData, Item.SelectedFileData, value);
            }
        }

        public bool IsDocumentUploaded
        {
            get { return _isDocumentUploaded; }
            set
            {
                SetPropertySeededFromItem(ref _isDocumentUploaded, Item.IsDocumentUploaded, value);
            }
        }

        public Command<DependentFieldParameterModel> EnableDependentFieldsCommand { get; set; }

        public DateTime Date { get; internal set; }

        public DateTime MaxDate { get; set; }

        public DateTime MinDate { get; set; }

        public List<int> SelectedDescendentIndex
        {
            get => _selectedDescendentIndex;
            set => SetProperty(ref _selectedDescendentIndex, value);
        }

        public StaticData DropdownSelectedItem { get; set; }

        public Command<DependentFieldParameterModel> DropdownSelectedCommand { get; set; }

        public bool IsReload
        {
            get => _isReload;
            set
            {
                SetProperty(ref _isReload, value);
            }
        }

        public bool IsRectificationMyDocumentScenario
        {
            get => _isRectificationMyDocumentScenario;
            set
            {
                SetProperty(ref _isRectificationMyDocumentScenario, value);
            }
        }

        public bool IsDocumentCloseClicked
        {
            get => _isDocumentCloseClicked;
            set
            {
                SetProperty(ref _isDocumentCloseClicked, value);
            }
        }

        public bool IsSalarySlipScenario
        {
            get => _isSalarySlipScenario;
            set
            {
                SetProperty(ref _isSalarySlipScenario, value);
            }
        }

        public ILogger Logger { get; private set; }

        public BaseBlockModel(ILocalizationService localizationService, ILogger logger)
        {
            // Item is not set here and stays null until the owner assigns it, so members that
            // dereference Item must not be used before then.
            LocalizationService = localizationService;
            Logger = logger;
        }

        public Task RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Raises the event synchronously and returns an already completed Task; callers in
            // this file ignore it.
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the value held by Item into the field, then sets the new value. The change is
        /// raised when the new value differs from Item's or from the field's previous value.
        /// </summary>
        private void SetPropertySeededFromItem<T>(ref T field, T itemValue, T value, [CallerMemberName] string propertyName = null)
        {
            // Example: previous false, Item true, value true. SetProperty sees true to true and
            // returns false, but previous differs from value, so the event is raised by hand. With
            // previous, Item and value all true, nothing is raised.
            var previous = field;
            field = itemValue;
            if (!SetProperty(ref field, value, propertyName) && !EqualityComparer<T>.Default.Equals(previous, value))
                RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Encode die landcode voor de API query
        /// </summary>
        public string GetCountryCodes(string country)
        {
            // The flag is constant, so only the country decides the result. "US" in any casing
            // yields "country:US|country:pr" with the caller's casing kept; any other code yields
            // just "country:" plus the escaped code. A null country throws at ToUpper.
            const bool includePrForUs = true;
            if (country.ToUpper() == "US" && includePrForUs)
                return $"country:{Uri.EscapeDataString(country)}|country:pr";

            return $"country:{Uri.EscapeDataString(country)}";
        }
    }
}
