/*
 * Extends DocumentBase with one document's content, name, contract details and signature state. It
 * mixes fields mapped from server JSON with label and visibility properties meant for display, and
 * those properties raise PropertyChanged through the base OnPropertyChanged. Most string and
 * nullable setters ignore null, so a null assignment, including a JSON null, keeps the previous
 * value and raises nothing. The bool setters accept every value and notify on each assignment,
 * even when the value is unchanged. Setting ContractType also recomputes Ispositiongridvisiable.
 */
using Newtonsoft.Json;
using System;

namespace CalreTix.BusinessLogic.Models.Document
{
    public class DocumentList : DocumentBase
    {
        [JsonProperty("documentContent")]
        public String DocumentContent { get; set; }

        [JsonProperty("corpcompany")]
        public String Corpcompany { get; set; }

        [JsonProperty("documentType")]
        public String DocumentType { get; set; }

        [JsonIgnore()]
        private string _documentName;

        /// <summary>
        /// A null value, including an explicit JSON null, is ignored so the existing name survives;
        /// an empty string is still accepted.
        /// </summary>
        [JsonProperty("documentName")]
        public String DocumentName
        {
            get { return _documentName; }
            set
            {
                if (value != null)
                {
                    _documentName = value;
                    OnPropertyChanged("DocumentName");
                }

            }
        }

        private string _documentDisplayName;
        /// <summary>
        /// Has no JsonProperty, so Newtonsoft still serializes it under its own property name; the
        /// same null guard applies.
        /// </summary>
        public String DocumentDisplayName
        {
            get { return _documentDisplayName; }
            set
            {
                if (value != null)
                {
                    _documentDisplayName = value;
                    OnPropertyChanged("DocumentDisplayName");
                }
            }
        }

        [JsonIgnore()]
        private bool _isClientNameDisplayed;
        /// <summary>
        /// Excluded from JSON and set only in memory; unlike the string properties, every
        /// assignment notifies, including false.
        /// </summary>
        [JsonIgnore()]
        public bool IsClientNameDisplayed
        {
            get { return _isClientNameDisplayed; }
            set
            {
                _isClientNameDisplayed = value;
                OnPropertyChanged("IsClientNameDisplayed");
            }
        }

        [JsonIgnore()]
        private bool _isRemovable;
        [JsonIgnore()]
        public bool IsRemovable
        {
            get { return _isRemovable; }
            set
            {
                _isRemovable = value;
                OnPropertyChanged("IsRemovable");
            }
        }

        private String _updatedDate;

        /// <summary>
        /// This is a string kept apart from the base LastUpdateddate, and it is serialized under
        /// its property name because it has no JsonProperty.
        /// </summary>
        public String UpdateDate
        {
            get { return _updatedDate; }
            set
            {
                if (value != null)
                {
                    _updatedDate = value;
                    OnPropertyChanged("UpdateDate");
                }
            }
        }

        private string _contractDate;

        public string ContractDate
        {
            get { return _contractDate; }
            set
            {
                if (value != null)
                {
                    _contractDate = value;
                    OnPropertyChanged("ContractDate");
                }
            }
        }

        private bool? _isEmpolyernamegridvisiable;

        /// <summary>
        /// Although the type is nullable, the setter rejects null, so once given a value it cannot
        /// return to null.
        /// </summary>
        public bool? IsEmpolyernamegridvisiable
        {
            get { return _isEmpolyernamegridvisiable; }
            set
            {
                if (value != null)
                {
                    _isEmpolyernamegridvisiable = value;
                    OnPropertyChanged("IsEmpolyernamegridvisiable");
                }

            }
        }

        private string _isperiodgridvisiable;

        public string Isperiodgridvisiable
        {
            get { return _isperiodgridvisiable; }
            set
            {
                if (value != null)
                {
                    _isperiodgridvisiable = value;
                    OnPropertyChanged("Isperiodgridvisiable");

                }

            }
        }

        private bool _ispositiongridvisiable;

        /// <summary>
        /// Driven by the ContractType setter but also settable directly, so whichever write comes
        /// last wins.
        /// </summary>
        public bool Ispositiongridvisiable
        {
            get { return _ispositiongridvisiable; }
            set
            {
                _ispositiongridvisiable = value;
                OnPropertyChanged("Ispositiongridvisiable");
            }
        }

        private string _istypecontractgridvisiable;

        public string Istypecontractgridvisiable
        {
            get { return _istypecontractgridvisiable; }
            set
            {
                if (value != null)
                {
                    _istypecontractgridvisiable = value;
                    OnPropertyChanged("Istypecontractgridvisiable");

                }

            }
        }

        private string _issalarygridvisiable;

        public string Issalarygridvisiable
        {
            get { return _issalarygridvisiable; }
            set
            {
                if (value != null)
                {
                    _issalarygridvisiable = value;
                    OnPropertyChanged("Issalarygridvisiable");

                }

            }
        }

        /// <summary>
        /// The label and name properties from here down use the same null-ignoring setter and have
        /// no JsonProperty, so they serialize under their property names.
        /// </summary>
        private string _lplEmpolyerName;
        public string LplEmpolyerName
        {
            get { return _lplEmpolyerName; }
            set
            {
                if (value != null)
                {
                    _lplEmpolyerName = value;
                    OnPropertyChanged("LplEmpolyerName");

                }

            }
        }

        private string _empoylerName;
        public string EmpoylerName
        {
            get { return _empoylerName; }
            set
            {
                if (value != null)
                {
                    _empoylerName = value;
                    OnPropertyChanged("EmpoylerName");

                }

            }
        }

        private string _lblContractDate;

        public string LblContractDate
        {
            get { return _lblContractDate; }
            set
            {
                if (value != null)
                {
                    _lblContractDate = value;
                    OnPropertyChanged("LblContractDate");

                }

            }
        }

        private string _lblJobPosition;

        public string LblJobPosition
        {
            get { return _lblJobPosition; }
            set
            {
                if (value != null)
                {
                    _lblJobPosition = value;
                    OnPropertyChanged("LblJobPosition");

                }

            }
        }

        private string _lblContractType;

        public string LblContractType
        {
            get { return _lblContractType; }
            set
            {
                if (value != null)
                {
                    _lblContractType = value;
                    OnPropertyChanged("LblContractType");

                }

            }
        }

        private string _lblCurentRateSalary;

        public string LblCurentRateSalary
        {
            get { return _lblCurentRateSalary; }
            set
            {
                if (value != null)
                {
                    _lblCurentRateSalary = value;
                    OnPropertyChanged("LblCurentRateSalary");

                }

            }
        }

        [JsonProperty("documentDescription")]
        public String DocumentDescription { get; set; }

        /// <summary>
        /// These two flags live only in memory and are never sent or read.
        /// </summary>
        [JsonIgnore()]
        public bool IsDeleted { get; set; }

        [JsonIgnore()]
        public bool IsBrowserOpened { get; set; }

        [JsonProperty("client")]
        public string Client { get; set; }

        [JsonProperty("signatureUrl")]
        public String SignatureUrl { get; set; }

        [JsonProperty("pendingSignature")]
        public bool PendingSignature { get; set; }

        /// <summary>
        /// DefaultValueHandling.Ignore leaves these keys out of serialized JSON when null, and
        /// skips a JSON null on read.
        /// </summary>
        [JsonProperty("contractStartDate", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ContractStartDate { get; set; }

        [JsonProperty("contractEndDate", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ContractEndDate { get; set; }

        [JsonProperty("jobPosition", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string JobPosition { get; set; }


        [JsonIgnore()]
        private string _contractType;

        /// <summary>
        /// A null value is ignored and leaves both this property and Ispositiongridvisiable
        /// unchanged.
        /// </summary>
        [JsonProperty("contractType", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ContractType
        {
            get { return _contractType; }
            set
            {
                if (value != null)
                {
                    _contractType = value;

                    // Both sides are lowercased with the current culture, so the server value
                    // matches the literal in any casing. Example: any casing of the literal sets
                    // Ispositiongridvisiable to false, and any other non-null value, including
                    // empty, sets it to true.
                    if (_contractType.ToLower().Equals("Umowa zlecenie".ToLower()))
                    {
                        Ispositiongridvisiable = false;
                    }
                    else
                    {
                        Ispositiongridvisiable = true;
                    }
                    // Raised after the notification from Ispositiongridvisiable, so listeners see
                    // the updated grid flag before the contract type change.
                    OnPropertyChanged("ContractType");
                }
            }
        }

        [JsonProperty("salary", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Salary { get; set; }

        [JsonProperty("service", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Service { get; set; }


        /// <summary>
        /// A false value is omitted when serializing and skipped when read, so it reads as false
        /// either way; the key is the property name.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool IsInfoIconVisible { get; set; }

        /// <summary>
        /// Returns null until a non-null name has been set.
        /// </summary>
        public override string ToString()
        {
            return DocumentName;
        }
    }
}
