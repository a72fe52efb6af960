namespace CalreTix.BusinessLogic.Models.Onboarding
{
    #region using directives

    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;

    #endregion

    ///<Summary>
    /// Defines the <see cref="FieldModel" />.
    ///</Summary>
    public class FieldModel
    {
        private string _resInterface;

        ///<Summary>
        /// Gets or sets the No.
        ///</Summary>
        [JsonProperty("no")]
        public int No { get; set; }

        ///<Summary>
        /// Gets or sets the Type.
        ///</Summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        ///<Summary>
        /// Gets or sets the SetName.
        ///</Summary>
        [JsonProperty("setName")]
        public string SetName { get; set; }

        ///<Summary>
        /// Gets or sets the ResId.
        ///</Summary>
        [JsonProperty("resid")]
        public string ResId { get; set; }

        ///<Summary>
        /// Gets or sets the IsKey.
        ///</Summary>
        [JsonProperty("isKey")]
        public bool IsKey { get; set; }

        ///<Summary>
        /// Gets or sets the IsRequired.
        ///</Summary>
        [JsonProperty("isRequired")]
        public bool IsRequired { get; set; }

        ///<Summary>
        /// Gets or sets the IsEditable.
        ///</Summary>
        [JsonProperty("isReadOnly")]
        public bool IsEditable { get; set; }

        ///<Summary>
        /// Gets or sets a value indicating whether IsVisible.
        ///</Summary>
        [JsonProperty("isVisible")]
        public bool IsVisible { get; set; }

        ///<Summary>
        /// Gets or sets the MappingField.
        ///</Summary>
        [JsonProperty("mappingfield")]
        public string MappingField { get; set; }

        ///<Summary>
        /// Gets or sets the DisplayOrder.
        ///</Summary>
        [JsonProperty("displayOrder")]
        public int DisplayOrder { get; set; }

        ///<Summary>
        /// Gets or sets the Validators.
        ///</Summary>
        [JsonProperty("validators")]
        public string Validators { get; set; }

        ///<Summary>
        /// Gets or sets the MaxLength.
        ///</Summary>
        [JsonProperty("maxLength")]
        public string MaxLength { get; set; }

        ///<Summary>
        /// Gets or sets the DependentFieldId.
        ///</Summary>
        [JsonProperty("dependentFieldIds")]
        public string DependentFieldId { get; set; }

        ///<Summary>
        /// Gets or sets the ResInterface.
        ///</Summary>
        [JsonProperty("resinterface")]
        public string ResInterface
        {
            get => _resInterface; set
            {
                _resInterface = value;
                // The list is rebuilt on every assignment, including during deserialization, so
                // ResInterfaceList always reflects the last raw string set.
                this.ResInterfaceList = this.GetValueFromResInterface(_resInterface);
            }
        }

        /// <summary>
        /// Parses the resinterface JSON text into a list of type/action pairs; empty, null or
        /// malformed input yields null rather than throwing, so readers of ResInterfaceList must
        /// handle null.
        /// </summary>
        private List<ResInterfaceModel> GetValueFromResInterface(string resInterface)
        {
            try
            {
                if (!string.IsNullOrEmpty(resInterface))
                {
                    var resInterfaceData =
                        JsonConvert.DeserializeObject<List<ResInterfaceModel>>(resInterface);
                    return resInterfaceData;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        [JsonProperty("fieldListValues")]
        public string FieldListValues { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The members from here down without a JsonIgnore attribute are still serialized by
        /// Newtonsoft.Json under their own names.
        /// </summary>
        public bool CheckBoxSelected { get; set; }

        public bool IsChecked { get; set; }

        public List<StaticData> StaticData { get; set; }

        public List<RadioCollection> RadioCollections { get; set; }
        ///<Summary>
        /// Gets or sets the ArrayData.
        ///</Summary>
        [JsonIgnore]
        public ObservableCollection<Dictionary<string, string>> ArrayData { get; set; }
        ///<Summary>
        /// Gets or sets the ResInterfaceList.
        ///</Summary>
        [JsonIgnore]
        public List<ResInterfaceModel> ResInterfaceList { get; set; }

        [JsonIgnore]
        public AttachmentModel SelectedFileData { get; set; }

        [JsonIgnore]
        public bool IsDocumentUploaded { get; set; }
        [JsonIgnore]
        public List<StaticData> ChildrenItemSource { get; set; }
        [JsonIgnore]
        public List<int> SelectedDescendentIndex { get; set; }
    }
}
