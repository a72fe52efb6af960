/*
 * Wraps a DeclarationModel expense entry for display. Most of its fields pass straight through as
 * read-only properties, and it adds a formatted date, a cost text and a localized status. Every
 * derived property dereferences Item, so Item must be assigned before any of them is read; setting
 * Item calls RaiseAllPropertiesChanged. The navigation commands and ShowProgressBar are set from
 * outside and carry no logic here.
 */
namespace CalreTix.Core.Models.Bindable
{
    using CalreTix.BusinessLogic.Models.Expenses;
    using CalreTix.Core.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using CalreTix.Core.Services.Interfaces;
    using Microsoft.Maui.Graphics;
    using CalreTix.Core.Services;

    public class ExpenseDeclarationBindableModel : BindableBaseModel
    {
        private DeclarationModel? _item;
        private bool _showProgressBar;

        /// <summary>
        /// The localization service is required because StatusText and IsEditable call it on every
        /// read.
        /// </summary>
        public ExpenseDeclarationBindableModel(ILocalizationService localizationService)
        {
            this.LocalizationService = localizationService;
        }

        public DeclarationModel Item
        {
            get => _item;
            set
            {
                SetProperty(ref _item, value);
                RaiseAllPropertiesChanged();
            }
        }
        public string BusinessUnit => this.Item.BusinessUnit;
        public string BusinessUnitCodeDescription => this.Item.BusinessUnitCodeDescription;
        public string Project => this.Item.Project;
        public string ProjectCodeDescription => this.Item.ProjectCodeDescription;
        public string FunctionGroup => this.Item.FunctionGroup;
        public string Function => this.Item.Function;
        public bool IsSubmit => this.Item.IsSubmit;
        public bool EditDocumentsOnly => this.Item.EditDocumentsOnly;
        public bool Posted => this.Item.Posted;
        public decimal? TotalAmount => this.Item.TotalAmount;
        /// <summary>
        /// Puts a euro sign and a space before TotalAmount's default decimal text; a null amount
        /// yields just the sign and the space.
        /// </summary>
        public string Cost => $"€ {this.Item.TotalAmount}";
        public string ApprovalStatus => this.Item.ApprovalStatus;
        public string? DisapproveReason => this.Item.DisapproveReason;
        public string? DisapproveReasonPrevious => this.Item.DisapproveReasonPrevious;
        public string? ApproveDateTime => this.Item.ApproveDateTime;
        public string? Approver => this.Item.Approver;
        public int EntryNo => this.Item.EntryNo;
        public int HourSheetNo => this.Item.HourSheetNo;
        /// <summary>
        /// Parses the stored date string through DateTimeHelper on every read and formats it with
        /// the current culture's full month name; DateTime below repeats the same parse.
        /// </summary>
        public string Date => DateTimeHelper.ConvertStringToDateTime(this.Item.Date).ToString("MMMM dd, yyyy");
        public DateTime DateTime => DateTimeHelper.ConvertStringToDateTime(this.Item.Date);
        public string? Quantity => this.Item.Quantity;
        public string? Description => this.Item.Description;
        public string WorkTypeDescriptionDetailed => this.Item.WorkTypeDescriptionDetailed;
        public string WbsCodeDescription => this.Item.WbsCodeDescription;
        public string? Wbs => this.Item.Wbs;
        public string WorkTypeCodeDescription => this.Item.WorkTypeCodeDescription;
        public string WorkType => this.Item.WorkType;
        public IEnumerable<FileAttachmentModel>? Documents => this.Item.Documents;

        public ILocalizationService LocalizationService { get; private set; }
        public string StatusText
        {
            get
            {
                // The raw status is matched exactly and case-sensitively. Disapproved is shown
                // with the Rejected text, and any other status, including null, falls to the
                // discard and gives an empty string.
                return this.Item.ApprovalStatus switch
                {
                    "Submitted" => LocalizationService.GetLocalizedString("Submitted"),
                    "Initial" => LocalizationService.GetLocalizedString("Initial"),
                    "Approved" => LocalizationService.GetLocalizedString("Approved"),
                    "Disapproved" => LocalizationService.GetLocalizedString("Rejected"),
                    _ => string.Empty
                };
            }
        }
        /// <summary>
        /// False as soon as Quantity holds any text.
        /// </summary>
        public bool IsEuroAvailable => string.IsNullOrEmpty(Quantity);
        /// <summary>
        /// Compares the localized status with the localized Approved text, so only an Approved
        /// entry reads as not editable, provided the service returns a non-empty text for Approved.
        /// </summary>
        public bool IsEditable => StatusText != LocalizationService.GetLocalizedString("Approved");
        public ICommand NavigateToExpensesDeleteViewCommand { get; set; }
        public ICommand NavigateToExpenseEditViewCommand { get; set; }
        public ICommand NavigateToExpenseDetailsViewCommand { get; set; }

        public bool ShowProgressBar
        {
            get => _showProgressBar;
            set
            {
                SetProperty(ref _showProgressBar, value);
            }
        }
    }
}
