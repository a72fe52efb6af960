/*
 * Wraps one onboarding form field, held as a FieldModel in Item, for binding. It combines
 * read-only pass-through properties, user-entered state such as Text, Error and dropdown
 * selections, and commands supplied from outside. Item must be set first, because the pass-through
 * getters and the seeded setters all read from it. The seeded setters go through
 * SetPropertySeededFromItem, which reseeds the backing field from Item before storing the new
 * value. JSON in Item.ResInterface is parsed on demand into ResInterfaceList, and StaticData may
 * return a sorted copy of Item's list.
 */
namespace CalreTix.Core.Models.Bindable
{
    using Microsoft.Maui.Controls;
    using CalreTix.BusinessLogic.Models.Onboarding;
    using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
    using CalreTix.Core.Enums;
    using CalreTix.Core.Models.Parameters;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Input;
    using CalreTix.Core.BlockModels;
    using System.Linq;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using Newtonsoft.Json;

    public class OnboardingFieldBindableModel : BindableBaseModel
    {
        /// <summary>
        /// ArrayData, SelectedFileData and SelectedDescendentIndex start with empty instances, so
        /// their getters return non-null before any assignment, unlike the other reference-typed
        /// fields.
        /// </summary>
        private ObservableCollection<Dictionary<string, string>> _arrayData = new ObservableCollection<Dictionary<string, string>>();
        private FieldModel _item;
        private string _text;
        private int _index;
        private string _error;
        private string _windowType;
        private bool _isVisible;
        private bool _isEditable;
        private bool _isCheckBoxSelected;
        private List<RadioCollection> _radioCollections;
        private List<StaticData> _childrenItemSource;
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
            get => _item;
            set
            {
                SetProperty(ref _item, value);
                RaiseAllPropertiesChanged();
            }
        }
        /// <summary>
        /// No and the other pass-through properties read Item on every access and raise no change
        /// of their own; only the RaiseAllPropertiesChanged call in Item's setter covers them.
        /// </summary>
        public int No => Item.No;
        public string Text
        {
            get => _text;
            set
            {
                // IsDirty is set only when the text changes away from a non-empty value, so a
                // first fill from null or empty leaves it false. A change from "a" to "b" sets it,
                // and nothing in this class clears it again.
                if (value != _text && !string.IsNullOrEmpty(_text))
                {
                    IsDirty = true;
                }
                SetProperty(ref _text, value);
            }
        }

        public bool IsDirty { get; set; } = false;

        public int Index
        {
            get => _index;
            set => SetProperty(ref _index, value);
        }
        public string Error
        {
            get => _error;
            set => SetProperty(ref _error, value);
        }
        public string WindowType
        {
            get => _windowType;
            set => SetProperty(ref _windowType, value);
        }

        /// <summary>
        /// This setter first copies Item.IsVisible into the field and then stores value. The
        /// notification fires when value differs from Item's flag or from the previous value, and
        /// Item itself is not updated. IsEditable, IsCheckBoxSelected, RadioCollections, ArrayData,
        /// ChildrenItemSource, SelectedFileData and IsDocumentUploaded follow the same pattern.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                // Reads Item.IsVisible before anything is stored, so assigning IsVisible while
                // Item is null throws a NullReferenceException; the same holds for every seeded
                // setter below.
                SetPropertySeededFromItem(ref _isVisible, Item.IsVisible, value);
            }
        }

        public bool IsEditable
        {
            get => _isEditable;
            set
            {
                SetPropertySeededFromItem(ref _isEditable, Item.IsEditable, value);
            }
        }

        public bool IsCheckBoxSelected
        {
            get => _isCheckBoxSelected;
            set
            {
                SetPropertySeededFromItem(ref _isCheckBoxSelected, Item.CheckBoxSelected, value);
            }
        }

        public string Type => Item.Type;
        public string SetName => Item.SetName;
        public string Name => Item.Name;
        public string ResId => Item.ResId;
        public bool IsKey => Item.IsKey;
        public bool IsRequired => Item.IsRequired;
        public string MappingField => Item.MappingField;
        public int DisplayOrder => Item.DisplayOrder;
        public string Validators => Item.Validators;
        public string MaxLength => Item.MaxLength;
        public string DependentFieldId => Item.DependentFieldId;
        public object FieldListValues => Item.FieldListValues;

        public List<RadioCollection> RadioCollections
        {
            get => _radioCollections;
            set
            {
                SetPropertySeededFromItem(ref _radioCollections, Item.RadioCollections, value);
            }
        }

        public ObservableCollection<Dictionary<string, string>> ArrayData
        {
            get => _arrayData;
            set
            {
                SetPropertySeededFromItem(ref _arrayData, Item.ArrayData, value);
            }
        }

        /// <summary>
        /// Deserializes Item.ResInterface on every read and builds a new list each time; null or
        /// empty text gives null.
        /// </summary>
        public List<ResInterfaceModel> ResInterfaceList => GetValueFromResInterface(Item.ResInterface);

        public List<StaticData> ChildrenItemSource
        {
            get => _childrenItemSource;
            set
            {
                SetPropertySeededFromItem(ref _childrenItemSource, Item.ChildrenItemSource, value);
            }
        }
        public List<StaticData> StaticData
        {
            get
            {
                // When sorting applies, it runs on every read and returns a new list, so edits to
                // that list do not reach Item.StaticData. When sorting is skipped, Item's own
                // list, which may be null, is returned.
                if (Item.StaticData != null
                    && Item.StaticData.Any()
                    && CanBeOrderbyDescription(Item))
                {
                    // OrderBy is a stable sort, so entries with equal descriptions keep their
                    // original relative order.
                    return Item.StaticData
                        .OrderBy(o => o.Description)
                        .ToList();
                }
                return Item.StaticData;
            }
            set
            {
                // Writes straight through to Item and raises no change notification.
                Item.StaticData = value;
            }
        }
        /// <summary>
        /// Returns false only for the family situation endpoint path, which keeps that list in the
        /// order Item supplies; every other field is sorted by Description.
        /// </summary>
        private bool CanBeOrderbyDescription(FieldModel item)
        {
            /// familysituation ordered by code, not by description
            if (item.FieldListValues == "/StaticDataAPI/v1/familysituation/familysituation")
            {
                return false;
            }
            return true;
        }
        public string Hint { get; set; }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked != value)
                {
                    SetProperty(ref _isChecked, value);
                }
            }
        }

        public string StoreSelectedDropDownValues
        {
            get => _storeSelectedDropDownValues;
            set => SetProperty(ref _storeSelectedDropDownValues, value);
        }

        public string SavedDocumentName
        {
            get => _savedDocumentName;
            set => SetProperty(ref _savedDocumentName, value);
        }
        public int StoreSelectedDropDownIndex
        {
            get => _storeSelectedDropDownIndex;
            set => SetProperty(ref _storeSelectedDropDownIndex, value);
        }
        /// <summary>
        /// ButtonType, the commands and the date range below are plain auto-properties set from
        /// outside this class, and none of them raises a change notification.
        /// </summary>
        public ButtonType ButtonType { get; set; }
        public ICommand ButtonClickCommand { get; set; }
        public Command<CardViewEditParameterModel> CardViewEditCommand { get; set; }
        public Command<CardViewDeleteParameterModel> CardViewDeleteCommand { get; set; }

        public Command<AddChildParameterModel> AddChildCommand { get; set; }
        public Command<AddChildParameterModel> AddAncestorCommand { get; set; }
        public Command<DocumentPreviewParameterModel> PreviewDocumentCommand { get; set; }
        public Command<OnboardingFieldBindableModel> CloseSelectedDocumentCommand { get; set; }

        private List<ResInterfaceModel> GetValueFromResInterface(string resInterface)
        {
            try
            {
                return !string.IsNullOrEmpty(resInterface) ? JsonConvert.DeserializeObject<List<ResInterfaceModel>>(resInterface) : null;
            }
            catch 
            {
                // Any exception thrown while parsing is swallowed, so callers cannot tell
                // malformed JSON apart from missing data.
                return null;
            }
        }
        public AttachmentModel SelectedFileData
        {
            get => _selectedFileData;
            set
            {
                SetPropertySeededFromItem(ref _selectedFileData, Item.SelectedFileData, value);
            }
        }

        public bool IsDocumentUploaded
        {
            get => _isDocumentUploaded;
            set
            {
                SetPropertySeededFromItem(ref _isDocumentUploaded, Item.IsDocumentUploaded, value);
            }
        }

        /// <summary>
        /// Writes the value held by Item into the field, then sets the new value. The change is
        /// raised when the new value differs from Item's or from the field's previous value.
        /// </summary>
        private void SetPropertySeededFromItem<T>(ref T field, T itemValue, T value, [CallerMemberName] string propertyName = null)
        {
            // Example: Item.IsVisible is true, the field holds false and value is true. After
            // seeding, SetProperty compares true with true and returns false, but previous (false)
            // differs from value (true), so RaisePropertyChanged still fires under the caller's
            // property name.
            var previous = field;
            field = itemValue;
            if (!SetProperty(ref field, value, propertyName) && !EqualityComparer<T>.Default.Equals(previous, value))
                RaisePropertyChanged(propertyName);
        }
        public Command<DependentFieldParameterModel> EnableDependentFieldsCommand { get; set; }
        /// <summary>
        /// Date can be assigned only within this assembly, while MaxDate and MinDate are public.
        /// </summary>
        public DateTime Date { get; internal set; }
        public DateTime MaxDate { get; set; }
        public DateTime MinDate { get; set; }
        /// <summary>
        /// Only replacing the list notifies; adding indices to the existing list raises nothing.
        /// </summary>
        public List<int> SelectedDescendentIndex
        {
            get => _selectedDescendentIndex;
            set => SetProperty(ref _selectedDescendentIndex, value);
        }
        public StaticData DropdownSelectedItem { get; set; }
        public Command<DependentFieldParameterModel> DropdownSelectedCommand { get; set; }
        /// <summary>
        /// IsReload and the scenario flags below use plain SetProperty and are not seeded from
        /// Item.
        /// </summary>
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
            set => SetProperty(ref _isRectificationMyDocumentScenario, value);
        }

        public bool IsDocumentCloseClicked
        {
            get => _isDocumentCloseClicked;
            set => SetProperty(ref _isDocumentCloseClicked, value);
        }

        public bool IsSalarySlipScenario 
        { 
            get => _isSalarySlipScenario; 
            set => SetProperty(ref _isSalarySlipScenario,value);
        }
    }
}
