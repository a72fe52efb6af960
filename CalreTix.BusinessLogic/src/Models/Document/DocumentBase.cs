/*
 * Carries the fields shared by document models: the ID, the type ID and the last-updated date.
 * Setting the date raises PropertyChanged so bound views refresh, and subclasses raise their own
 * notifications through OnPropertyChanged.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalreTix.BusinessLogic.Models.Document
{
    public class DocumentBase : INotifyPropertyChanged
    {
        [JsonProperty("documentId")]
        public string DocumentId { get; set; }

        [JsonIgnore()]
        private DateTime _lastUpdatedDate;

        [JsonProperty("lastUpdateddate")]
        public DateTime LastUpdateddate
        {
            get => _lastUpdatedDate;
            set
            {
                _lastUpdatedDate = value;
                OnPropertyChanged(nameof(LastUpdateddate));
            }
        }

        [JsonProperty("documentTypeId")]
        public string DocumentTypeId { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When name is omitted, CallerMemberName fills in the calling property's name.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
