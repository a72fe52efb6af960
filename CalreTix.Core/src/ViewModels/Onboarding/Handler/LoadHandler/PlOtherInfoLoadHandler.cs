/*
 * Fills the read-only "other information" fields of an onboarding step from the signed-in user's
 * office data when the load event is PLOtherInfo. It walks each field of the base window step and
 * decides what to show from the field's MappingField: a masked and spaced bank account, family
 * members with normalized birth dates, child care as a localized yes or no, examination and permit
 * validity, and active benefit cards. Fields are changed in place on the step model the caller
 * passed in, so the returned result only reports success or the wrapped error. Any other event
 * name is passed to the next handler in the chain, and any exception while filling is returned as
 * a failed result instead of being thrown.
 */
using System.Globalization;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Exceptions;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;

public class PlOtherInfoLoadHandler : LoadHandler
{
    private readonly IUserProfileService _userProfileService;
    private readonly ILocalizationService _localizsationService;

    public PlOtherInfoLoadHandler(IUserProfileService userProfileService, ILocalizationService localizationService)
    {
        _userProfileService = userProfileService;
        _localizsationService = localizationService;
    }


    /// <summary>
    /// Formats tried by TryParseExact for family member birth dates; a new array is built on every
    /// call, so once per family member.
    /// </summary>
    private string[] ListofDateormate()
    {
        string[] structuredArray = {
            "MM/dd/yyyy hh:mm:ss tt",
            "dd/MM/yyyy",
            "M/dd/yyyy hh:mm:ss tt",
            "M/d/yyyy hh:mm:ss tt",
            "yyyy-MM-ddTHH:mm:ss",
            "dd-MM-yyyy",
            "dddd, MMM dd",
            "dd MMM yyyy",
            "dd MMMM yyyy",
            "MMMM",
            "MMMM yyyy",
            "MMMM yyyy",
            "MMM yyyy",
            "HH:mm",
            "HH:mm:ss",
            "yyyy-MM-dd",   // ISO 8601 date
            "MM-yyyy"

        };
        return structuredArray;
    }
    
    public override async Task<GenericReturn> HandleRequestAsync(string loadEventName, OnboardingHandelModelParameter onboardingHandelModelParameter)
    {
        var genericReturn = new GenericReturn { Success = true };
        // Only the exact name PLOtherInfo is handled here; every other name goes to the successor
        // branch below.
        if (loadEventName is "PLOtherInfo")
        {
                try
                {
                    // With no office data nothing is filled and the result still reports success.
                    if (_userProfileService.UserProfile?.OfficeData != null)
                    {
                       
                        // Fields are updated in place; a MappingField not listed in the switch is
                        // left unchanged.
                        foreach (var field in onboardingHandelModelParameter.BaseWindowSteps.Fields)
                        {
                            System.Console.WriteLine(field.MappingField);
                            switch (field.MappingField)
                            {
                                case "bankaccount":
                                    if (!string.IsNullOrEmpty(_userProfileService.UserProfile.OfficeData?.BankAccountNumber))
                                    {
                                        // An all-zero account is shown as the localized
                                        // PLPostalOrder text with the eye icon hidden, so there is
                                        // no number to reveal.
                                        if (_userProfileService.UserProfile.OfficeData?.BankAccountNumber == "00000000000000000000000000")
                                        {
                                            field.Text = _localizsationService.GetLocalizedString(key: "PLPostalOrder");
                                            field.EyeIconIsVisible = false;
                                        }
                                        else
                                        {
                                            // The full number, spaced for reading, goes into
                                            // StoreAccountnumber while Text holds the fixed masked
                                            // string; the eye icon is turned on only in this
                                            // branch.
                                            field.StoreAccountnumber =_userProfileService.UserProfile.OfficeData.BankAccountNumber;
                                            if(!string.IsNullOrEmpty(field.StoreAccountnumber))
                                                field.StoreAccountnumber = FormatNumberWithSpaces(field.StoreAccountnumber);
                                           
                                            field.EyeIconIsVisible= true;
                                            // Substring throws for a number shorter than four
                                            // characters, and the catch below then marks the whole
                                            // load as failed.
                                            var last4Digits = _userProfileService.UserProfile.OfficeData.BankAccountNumber.Substring(_userProfileService.UserProfile.OfficeData.BankAccountNumber.Length - 4);
                                            string maskedCreditCardNumber = "xx xxxx xxxx xxxx xxxx xxxx xxxx";
                                            field.Text = maskedCreditCardNumber;
                                        }
                                    }
                                    break;
                                case "taxoffice":
                                    // The tax office field is always hidden, whatever the profile
                                    // holds.
                                    field.IsVisible=false;
                                    break;
                                case "familymembers":
                                    // A new collection replaces any earlier rows, so loading the
                                    // step again does not duplicate family members.
                                    field.ArrayData = new System.Collections.ObjectModel.ObservableCollection<Dictionary<string, string>>();
                                    if (_userProfileService.UserProfile.OfficeData.FamilyMembers != null)
                                    {
                                        foreach (var item in _userProfileService.UserProfile.OfficeData.FamilyMembers)
                                        {

                                            DateTime dateTime = new DateTime();
                                            // The null provider means the current culture is used.
                                            // When no format matches, dateTime stays
                                            // DateTime.MinValue and the row shows "-". Example:
                                            // "1990-05-17" matches yyyy-MM-dd and "05/06/2020"
                                            // matches dd/MM/yyyy as 5 June; both are then written
                                            // day first, such as 17/05/1990 where the culture's
                                            // date separator is a slash.
                                            DateTime.TryParseExact(item.DateOfBirth, ListofDateormate(), null, DateTimeStyles.None, out dateTime);
                                            var formattedDate = dateTime != DateTime.MinValue ? dateTime.ToString("dd/MM/yyyy") : "-";
                                            Dictionary<string, string> formattedData = new Dictionary<string, string>
                                            {

                                                { "familymembersName", item.Name },
                                                { "familymembersDateOfBirth", formattedDate }
                                            };

                                            field.ArrayData.Add(formattedData);
                                        }
                                    }
                                    else
                                    {
                                        // With no family member list the rows stay empty and the
                                        // field's Text is set to "-" instead.
                                        field.Text = "-";
                                    }

                                    break;
                                case "childcare":
                                    if (!string.IsNullOrEmpty(_userProfileService.UserProfile.OfficeData.ChildCare))
                                    {
                                        // Only the value "1" gives the localized Yes; any other
                                        // non-empty value gives No, and an empty value leaves Text
                                        // as it was.
                                        field.Text = _userProfileService.UserProfile.OfficeData.ChildCare == "1" ? _localizsationService.GetLocalizedString(key: "Yes") : _localizsationService.GetLocalizedString(key: "No"); 
                                    }
                                    break;

                                case "birthdate":
                                    // The birth date is shown as stored, not reparsed like the
                                    // family members' dates; an empty value becomes "-".
                                    var birthdate = string.IsNullOrEmpty(_userProfileService.UserProfile.OfficeData.DateOfBirth) ? "-" : _userProfileService.UserProfile.OfficeData.DateOfBirth;
                                    field.Text = birthdate;
                                    break;

                                case "studentExpiredate":
                                    field.Text = string.IsNullOrEmpty(_userProfileService.UserProfile.OfficeData.ExpiryStudentCard) ? "-" : _userProfileService.UserProfile.OfficeData.ExpiryStudentCard;
                                    break;


                                case "validityofsanitaryexaminations":
                                    // The sanitary and psychotest expiry fields are shown only
                                    // when their date exists, and are hidden otherwise, including
                                    // when the whole examinations object is missing.
                                    if (_userProfileService.UserProfile.OfficeData.ValidityOfMedicalExaminations != null)
                                    {
                                        if (!string.IsNullOrEmpty(_userProfileService.UserProfile.OfficeData.ValidityOfMedicalExaminations.SanitaryExpiryDate))
                                        {
                                            field.IsVisible = true;
                                            field.Text = _userProfileService.UserProfile.OfficeData.ValidityOfMedicalExaminations.SanitaryExpiryDate;
                                        }
                                        else
                                        {
                                            field.IsVisible = false;
                                        }
                                    }
                                    else
                                    {
                                        field.IsVisible = false;
                                    }

                                    break;
                                case "validityofmedicalexaminations":
                                    // Here a missing examinations object leaves the field's Text
                                    // and visibility untouched; an empty expiry date shows "-".
                                    if(_userProfileService.UserProfile.OfficeData.ValidityOfMedicalExaminations!=null)
                                    field.Text = string.IsNullOrEmpty(_userProfileService.UserProfile.OfficeData.ValidityOfMedicalExaminations.ExpiryDate) ? "-" : _userProfileService.UserProfile.OfficeData.ValidityOfMedicalExaminations.ExpiryDate;
                                    break;

                                case "validityofpsychotestexaminations":
                                    if (_userProfileService.UserProfile.OfficeData.ValidityOfMedicalExaminations != null)
                                    {
                                        if (!string.IsNullOrEmpty(_userProfileService.UserProfile.OfficeData.ValidityOfMedicalExaminations.PsychotestExpiryDate))
                                        {
                                            field.IsVisible = true;
                                            field.Text =
                                                _userProfileService.UserProfile.OfficeData.ValidityOfMedicalExaminations
                                                    .PsychotestExpiryDate;
                                        }
                                        else
                                        {
                                            field.IsVisible = false;
                                        }
                                    }
                                    else
                                    {
                                        field.IsVisible = false;
                                    }

                                    break;

                                case "residencepermitdocument":
                                    // The four permit cases share one rule: with no foreigner
                                    // permit object the field is hidden, otherwise it is shown and
                                    // any null part becomes an empty string.
                                    if (_userProfileService.UserProfile.OfficeData.ValidityOfPermitsForForeigners != null)
                                    {
                                        field.IsVisible = true; 
                                        field.Text = _userProfileService.UserProfile.OfficeData.ValidityOfPermitsForForeigners.ResidenceDocType ?? "";
                                    }
                                    else
                                    {
                                        field.IsVisible = false;
                                    }

                                    break;
	                            case "validityofresidencepermitdocument":
                                    if (_userProfileService.UserProfile.OfficeData.ValidityOfPermitsForForeigners != null)
                                    {
                                        field.IsVisible = true; 
                                        var startDate = _userProfileService.UserProfile.OfficeData.ValidityOfPermitsForForeigners.ResidenceFromDate ?? "";
                                        var toDate = _userProfileService.UserProfile.OfficeData.ValidityOfPermitsForForeigners.ResidenceToDate ?? "";
                                        // Text is the start date, the localized ToWithSpaces text,
                                        // a space, then the end date; with both dates null only
                                        // the localized text and a space remain.
                                        field.Text = startDate + _localizsationService.GetLocalizedString(key: "ToWithSpaces") + " " + toDate;
                                    }
                                    else
                                    {
                                        field.IsVisible = false;
                                    }

                                    break;
	                            case "workpermitdocument":
                                    if (_userProfileService.UserProfile.OfficeData.ValidityOfPermitsForForeigners != null)
                                    {
                                        field.IsVisible = true;
                                        field.Text = _userProfileService.UserProfile.OfficeData.ValidityOfPermitsForForeigners.WorkDocType ?? "";
                                    }
                                    else
                                    {
                                        field.IsVisible = false;
                                    }

                                    break;
	                            case "validityofworkpermitdocument":
		                            if (_userProfileService.UserProfile.OfficeData.ValidityOfPermitsForForeigners != null)
		                            {
			                            field.IsVisible = true; 
			                            var startDate = _userProfileService.UserProfile.OfficeData.ValidityOfPermitsForForeigners.WorkFromDate ?? "";
			                            var toDate = _userProfileService.UserProfile.OfficeData.ValidityOfPermitsForForeigners.WorkToDate ?? "";
			                            // Same layout as the residence range, with a space also
			                            // placed before the localized text.
			                            field.Text = startDate + " "+ _localizsationService.GetLocalizedString(key: "ToWithSpaces") +" " + toDate;
		                            }
		                            else
		                            {
			                            field.IsVisible = false;
		                            }
		                            break;
	                            case "activebenefits" :
                                     if (_userProfileService.UserProfile.OfficeData.ActiveBenefits != null)
		                            {
			                            // The benefits header is visible only when there is at
			                            // least one active benefit.
			                            field.IsVisible = _userProfileService.UserProfile.OfficeData.ActiveBenefits.Count !=0;
		                            }
		                            else
		                            {
			                            field.IsVisible = false;
		                            }

		                            break;
	                            case "activebenefitscardview":
                                    // Clear needs ArrayData to exist already; a null collection
                                    // throws and the catch marks the load as failed. When
                                    // ActiveBenefits is null the list is simply left empty.
                                    field.ArrayData.Clear();
		                            if (_userProfileService.UserProfile.OfficeData.ActiveBenefits != null)
		                            {
			                            var card = new System.Collections.ObjectModel.ObservableCollection<Dictionary<string, string>>();
			                            if (_userProfileService.UserProfile.OfficeData.ActiveBenefits.Count>0)
			                            {
				                            foreach (var item in _userProfileService.UserProfile.OfficeData.ActiveBenefits)
				                            {

					                            // Each benefit becomes one card row keyed Tittle,
					                            // Cost and Discount, with AdditionValue stored under
					                            // Discount.
					                            Dictionary<string, string> formattedData = new Dictionary<string, string>
					                            {

						                            { "Tittle", item.BenefitName },
						                            { "Cost", item.CostValue },
						                            { "Discount", item.AdditionValue }
					                            };

					                            card.Add(formattedData);
				                            }
			                            }
			                            // The collection is replaced even when there are no
			                            // benefits, which leaves an empty card list.
			                            field.ArrayData = card;
		                            }
		                            break;
                            }
                           
                        }
                    }

                }
                catch (Exception e)
                {
                    // One catch covers every field, so an exception stops the loop and fields
                    // after the failing one keep their earlier values.
                    genericReturn.Success = false;
                    genericReturn.Error = new HandleException(eventName: loadEventName, exception: e);
                }
            
        }
        else
        {
            // Without a successor the event is handled nowhere and the default success result is
            // returned.
            if (Successor != null)
                genericReturn = await Successor.HandleRequestAsync(loadEventName, onboardingHandelModelParameter);
        }
        return genericReturn;
    }

    /// <summary>
    /// Groups an account number as two digits and then blocks of four by inserting spaces at
    /// indexes 2, 7, 12, 17, 22 and 27 of the growing string; a 26-digit number becomes 32
    /// characters with six spaces. The last insert needs at least 22 original characters, so a
    /// shorter number makes Insert throw and the catch returns it without spaces, because
    /// formatedNumber is assigned only after the whole chain succeeds.
    /// </summary>
    string FormatNumberWithSpaces(string number)
    {
        string formatedNumber = number;
        try
        {
            formatedNumber = number.Insert(2, " ").Insert(7, " ").Insert(12, " ").Insert(17, " ").Insert(22, " ").Insert(27, " ");
            return formatedNumber;
        }
        catch (Exception e)
        {
            return formatedNumber;
        }
    }
}
