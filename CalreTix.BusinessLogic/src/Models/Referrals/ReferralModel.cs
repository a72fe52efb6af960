using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Referrals
{
    /// <summary>
    /// The model to store the records from the service response
    /// </summary>
    public class ReferralModel
    {
        /// <summary>
        /// stores the first name of referred person.
        /// </summary>
        [JsonProperty("firstname")] public string Firstname { get; set; }

        /// <summary>
        /// stores the last name of the referred person.
        /// </summary>
        [JsonProperty("lastname")] public string Lastname { get; set; }

        /// <summary>
        /// stores the mail id of the referred person.
        /// </summary>
        [JsonProperty("email")] public string Email { get; set; }

        /// <summary>
        /// stores the date on which requst is raised.
        /// </summary>
        [JsonProperty("referredDate")] public string ReferredDate { get; set; }

        /// <summary>
        /// stores the status of the requst.
        /// </summary>
        [JsonProperty("status")] public string Status { get; set; }

        /// <summary>
        /// The properties from here down have no attribute, so they are computed or set for display
        /// and are not meant to come from the service.
        /// </summary>
        [JsonProperty("mobile")] public string Mobile { get; set; }
        public string FormatedDateText { get; set; }
        /// <summary>
        /// A null part becomes an empty string, leaving a stray space. For example, Firstname "Ana"
        /// with a null Lastname gives "Ana ".
        /// </summary>
        public string NameTodisplay => Firstname + " " + Lastname;
        public string DateToDisplay { get; set; }
        /// <summary>
        /// Name, email and mobile joined with spaces, usable as a single string for searching or
        /// display.
        /// </summary>
        public string Data => NameTodisplay + " " + Email + " " + Mobile;
    }

    /// <summary>
    /// The referral form, bound to the UI. Each setter raises change notification through BaseModel
    /// so the bindings refresh.
    /// </summary>
    public class ReferralRequestModel : BaseModel
    {
        private string _firstname;
        private string _lastname;
        private string _email;
        private string _comments;
        private string _mobile;
        [JsonProperty("bhid")] public string Bhid { get; set; }

        [JsonProperty("firstname")]
        public string Firstname
        {
            get => this._firstname;
            set
            {
                this._firstname = value;
                // The literal must match the property name, or bound views won't update. Renaming
                // the property needs this string changed as well.
                OnPropertyChanged("Firstname");
            }
        }

        [JsonProperty("lastname")]
        public string Lastname
        {
            get => this._lastname;
            set
            {
                this._lastname = value;
                OnPropertyChanged("Lastname");
            }
        }

        [JsonProperty("email")]
        public string Email
        {
            get => this._email;
            set
            {
                this._email = value;
                OnPropertyChanged("Email");
            }
        }

        [JsonProperty("comments")]
        public string Comments
        {
            get => this._comments;
            set
            {
                this._comments = value;
                OnPropertyChanged("Comments");
            }
        }

        [JsonProperty("mobile")]
        public string Mobile
        {
            get => this._mobile;
            set
            {
                this._mobile = value;
                OnPropertyChanged("Mobile");
            }
        }
    }
}
