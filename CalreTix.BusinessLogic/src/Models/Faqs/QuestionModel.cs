/*
 * Holds one FAQ question and answer plus a selection flag that raises a property change on each
 * set. The flag has no JsonIgnore, so it is written out when the object is serialized.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Faqs
{
    public class QuestionModel: BaseModel
    {
        private bool _isSectionSelected;

        [JsonProperty("question")]
        public string QuestionText { get; set; }

        [JsonProperty("answer")]
        public string Answer { get; set; }

        public bool IsSectionSelected
        {
            get => _isSectionSelected;
            set
            {
                _isSectionSelected = value;

                OnPropertyChanged(nameof(IsSectionSelected));
            }
        }

    }
}
