/*
 * Wraps one onboarding step, held as a StepModel in Item, with its header, its list of field
 * blocks, navigation flags read from Item and the step interface parsed from JSON.
 */
namespace CalreTix.Core.Models.Bindable
{
    using CalreTix.Core.BlockModels;
    using CalreTix.BusinessLogic.Models.Onboarding;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Input;

    public class OnboardingStepBindableModel : BindableBaseModel
    {
        private StepModel _item;
        private string _header = null;

        private List<BaseBlockModel> _fields;

        public StepModel Item
        {
            get => _item;
            set
            {
                // Setting Item also calls RaiseAllPropertiesChanged. WindowNo, Status and the
                // other pass-through properties read Item on each access, so Item must be set
                // before they are bound.
                SetProperty(ref _item, value);
                RaiseAllPropertiesChanged();
            }
        }

        public int WindowNo => Item.WindowNo;
        public int OrderNo { get; set; }
        public string WindowType { get; set; }

        public string Header
        {
            get => _header;
            set
            {
                // Header and Fields assign and raise a change on every set, even when the same
                // value is assigned again, unlike the SetProperty-based setters.
                _header = value;
                RaisePropertyChanged("Header");
            }
        }

        public List<BaseBlockModel> Fields
        {
            get => _fields;
            set
            {
                _fields = value;
                RaisePropertyChanged("Fields");
            }
        }
        public int Backcontrol => Item.Backcontrol;
        public bool Submit => this.Item.Submit;
        public bool Next => Item.Next;
        public bool Back => Item.Back;
        public bool Continue => Item.Continue;
        public OnBoardingStepStatus Status => this.Item.Status;
        public List<ResInterfaceModel> SetupInterfaceList => GetValueFromResInterface(Item.StepInterface);
        public ICommand ItemTappedCommand { get; set; }
        public ICommand RefreshDataCommand { get; set; }

        private List<ResInterfaceModel> GetValueFromResInterface(object resInterface)
        {
            try
            {
                // Parses the text form of StepInterface, taken through ToString. Null input or any
                // parse failure returns null, and the parse repeats on each read of
                // SetupInterfaceList.
                return resInterface != null ? JsonConvert.DeserializeObject<List<ResInterfaceModel>>(resInterface.ToString()) : null;
            }
            catch 
            {
                return null;
            }
        }
    }
}
