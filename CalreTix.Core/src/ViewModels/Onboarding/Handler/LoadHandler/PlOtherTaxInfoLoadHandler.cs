/*
 * Fills the fields of the tax information screen from the profile's office data when the event
 * name is "PLOtherTaxInfo", and otherwise forwards the request along the handler chain.
 * HandleRequestAsync walks the step's fields in order and switches on each field's mapping name.
 * Two private lookups turn the stored relief and cost codes into labels in the device language,
 * and date ranges are joined with a localized separator. Rows whose data is missing either show
 * "-" or are hidden, depending on the row. Any exception stops the walk and is returned as a
 * failed result that wraps it.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Exceptions;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;

/// <summary>
/// Fills the "PLOtherTaxInfo" screen fields and hands every other event name to the successor.
/// </summary>
public class PLOtherTaxInfoLoadHandler : LoadHandler
{
    /// <summary>
    /// Supplies every displayed value; each case reads UserProfile.OfficeData again instead of
    /// keeping a local copy.
    /// </summary>
    public readonly IUserProfileService UserProfileService;
    /// <summary>
    /// Never assigned in the constructor, so this stays null.
    /// </summary>
    public readonly ISqLiteService _sqLiteService;
    /// <summary>
    /// Used only to read the device language, which picks the column in both lookup tables.
    /// </summary>
    public readonly IEssentialsService _essentialsService;
    /// <summary>
    /// Supplies the localized separator for date ranges and the labels for the declaration type.
    /// </summary>
    public readonly ILocalizationService _localizationService;
    public PLOtherTaxInfoLoadHandler(IUserProfileService userProfileService, IEssentialsService essentialsService, ILocalizationService localizationService)
    {
        UserProfileService = userProfileService;
        _essentialsService = essentialsService;
        _localizationService = localizationService;
        
    }

    /// <summary>
    /// Maps a stored relief code to its label in the device language. An unknown code makes the
    /// indexer throw, and the catch turns that into an empty string. Any language other than pl,
    /// uk, en or en-US also gives an empty string.
    /// </summary>
    async Task<string> GetDictionaryValueOfTaxrelief(string dictionaryvalue)
    {
	    // The try also covers the language call, so a failure there gives an empty label instead
	    // of failing the screen load.
	    try
	    {
		    // Keys must match the stored values exactly, including Polish diacritics, since lookup
		    // is an ordinal dictionary lookup.
		    var taxReductionDictionary = new Dictionary<string, Dictionary<string, string>>
		    {
			    {
				    "Pojedyncza ulga 1 płatnik", new Dictionary<string, string>()
				    {
					    { "pl", "1/ 12 kwoty zmniejszającej podatek" }, { "uk", "1/12 від суми зменшення податку" },
					    { "en", "1/12 of the tax reducing amount" }
				    }
			    },
			    {
				    "Pojedyncza ulga 2 płatników", new Dictionary<string, string>()
				    {
					    { "pl", "1/ 24 kwoty zmniejszającej podatek" }, { "uk", "1/24 від суми зменшення податку" },
					    { "en", "1/24 of the tax reducing amount" }
				    }
			    },
			    {
				    "Pojedyncza ulga 3 płatników", new Dictionary<string, string>()
				    {
					    { "pl", "1/ 36 kwoty zmniejszającej podatek" }, { "uk", "1/36 від суми зменшення податку" },
					    { "en", "1/36 of the tax reducing amount" }
				    }
			    },
			    {
				    "Podwójna ulga 1 płatnik", new Dictionary<string, string>()
				    {
					    { "pl", "2 x 1/ 12 kwoty zmniejszającej podatek" },
					    { "uk", "2 х 1/12 від суми зменшення податку" },
					    { "en", "2 x 1/12 of the tax reducing amount" }
				    }
			    },
			    {
				    "Podwójna ulga 2 płatników", new Dictionary<string, string>()
				    {
					    { "pl", "2 x 1/ 24 kwoty zmniejszającej podatek" },
					    { "uk", "2 х 1/24 від суми зменшення податку" },
					    { "en", "2 x 1/24 of the tax reducing amount" }
				    }
			    },
			    {
				    "Podwójna ulga 3 płatników", new Dictionary<string, string>()
				    {
					    { "pl", "2 x 1/ 36 kwoty zmniejszającej podatek" },
					    { "uk", "2 х 1/36 від суми зменшення податку" },
					    { "en", "2 x 1/36 of the tax reducing amount" }
				    }
			    },
			    {
				    "Brak ulgi", new Dictionary<string, string>()
				    {
					    { "pl", "Brak ulgi" }, { "uk", "Відсутність податкових пільг" },
					    { "en", "no relief" }
				    }
			    },
		    };
		    var defaultLanguage = await _essentialsService.GetDeviceLanguage();

		    // The indexer is used rather than TryGetValue, so a code that is not in the table
		    // throws KeyNotFoundException and ends up in the catch.
		    var innerDictionary = taxReductionDictionary[dictionaryvalue];

		    if (defaultLanguage == "pl")
		    {
			    // For example, the code "Podwójna ulga 2 płatników" on a device that reports "en"
			    // returns "2 x 1/24 of the tax reducing amount".
			    return innerDictionary["pl"];
		    }
		    else if (defaultLanguage == "uk")
		    {
			    return innerDictionary["uk"];
		    }
		    else if (defaultLanguage == "en" || defaultLanguage == "en-US")
		    {
			    return innerDictionary["en"];
		    }

		    // Regional forms such as "pl-PL" also end up here, because each comparison checks for
		    // an exact match.
		    return String.Empty;
	    }
	    catch
	    {
		    return String.Empty;
	    }
    }
    
    /// <summary>
    /// Works the same way as the tax relief lookup: an unknown code or an unsupported language
    /// yields an empty string, not "-".
    /// </summary>
    async Task<string> GetDictionaryValueOfCostOfgettingincome(string dictionaryvalue)
    {
	    // As in the relief lookup, the table is rebuilt on every call and the whole lookup sits
	    // inside the try.
	    try
	    {
		    var costDictionary = new Dictionary<string, Dictionary<string, string>>
		    {
			    {
				    "Brak", new Dictionary<string, string>()
				    {
					    { "pl", "Brak" }, { "en", "NO" }, { "uk", "Брак" }
				    }
			    },
			    {
				    "Normalne", new Dictionary<string, string>()
				    {
					    { "pl", "Normalny" }, { "en", "Normal" }, { "uk", "Нормальний" }
				    }
			    },
			    {
				    "Podwyższone", new Dictionary<string, string>()
				    {
					    { "pl", "Podwyższony" }, { "en", "Raised" }, { "uk", "Підвищений" }
				    }
			    },
		    };
		    var defaultLanguage = await _essentialsService.GetDeviceLanguage();

		    // Keys are the stored codes, not the labels: "Normalne" on a "pl" device becomes
		    // "Normalny", and on "en" it becomes "Normal".
		    var innerDictionary = costDictionary[dictionaryvalue];

		    if (defaultLanguage == "pl")
		    {
			    return innerDictionary["pl"];
		    }
		    else if (defaultLanguage == "uk")
		    {
			    return innerDictionary["uk"];
		    }
		    else if (defaultLanguage == "en" || defaultLanguage == "en-US")
		    {
			    return innerDictionary["en"];
		    }
		    return String.Empty;
	    }
	    catch
	    {
		    return String.Empty;
	    }
    }
    /// <summary>
    /// Fields are handled one at a time and the lookups are awaited inside the loop, so each relief
    /// or cost field is finished before the next field starts.
    /// </summary>
    public override async Task<GenericReturn> HandleRequestAsync(string loadEventName, OnboardingHandelModelParameter onboardingHandelModelParameter)
    {
        // Starts as a success, so a load without office data, in which no field is touched, still
        // reports Success true.
        var genericReturn = new GenericReturn { Success = true };
        if (loadEventName is "PLOtherTaxInfo")
        {
            try
            {
	            
				
	            // Without office data no field is changed.
	            if (UserProfileService.UserProfile?.OfficeData != null)
                {

                    // Every field of the base step is visited; a field whose mapping matches no
                    // case keeps its current text and visibility.
                    foreach (var field in onboardingHandelModelParameter.BaseWindowSteps.Fields)
                    {
                        // Each case compares the mapping string exactly and case-sensitively, so
                        // names such as "taxofffice" and "retunrsforseniors" must match the
                        // field's MappingField as spelled.
                        switch (field.MappingField)
                        {
                            case "taxrelief":
                                 // A missing relief block and an empty code both show "-"; only a
                                 // non-empty code reaches the lookup.
                                 if(UserProfileService.UserProfile.OfficeData.PLTaxReliefs!=null)
                                 {
                                     if (!string.IsNullOrEmpty(UserProfileService.UserProfile.OfficeData.PLTaxReliefs.Value))
                                     {

                                         // The label can come back empty, as described for the
                                         // lookup method, and the field then shows empty text
                                         // rather than "-".
                                         var taxreliefString = await GetDictionaryValueOfTaxrelief(UserProfileService.UserProfile.OfficeData.PLTaxReliefs.Value);
                                         field.Text = taxreliefString;
                                     }
                                     else
                                     {
                                         field.Text = "-";
                                     }
                                 }
                                 else
                                 {
                                     field.Text = "-";
                                 }
                                break;
                            case "costofgettingincome":
                                // Works like taxrelief: a missing block or an empty code shows
                                // "-", and otherwise the field shows the lookup label, which may
                                // be empty.
                                if (UserProfileService.UserProfile.OfficeData.PLCostOfGettingIncomedetail != null)
                                {
                                    if (!string.IsNullOrEmpty(UserProfileService.UserProfile.OfficeData.PLCostOfGettingIncomedetail.Value))
                                    {
                                        var costString = await GetDictionaryValueOfCostOfgettingincome(UserProfileService.UserProfile.OfficeData.PLCostOfGettingIncomedetail.Value);
                                        field.Text = costString;
                                    }
                                    else
                                    {
                                        field.Text = "-";
                                    }
                                }
                                else
                                {
                                    field.Text = "-";
                                }
                                break;
                            // A null Value passes this check because null is not equal to "0", so
                            // a block with no value but both dates is still shown.
                            case "retunrsforseniors":
                                // A value of "0" hides the row even when both dates are set.
                                if (UserProfileService.UserProfile.OfficeData.PLReliefForSeniors != null &&  UserProfileService.UserProfile.OfficeData.PLReliefForSeniors.Value!="0")
                                {
                                    // The dates are checked only for null, so empty strings pass
                                    // and give text with nothing on one or both sides of the
                                    // separator.
                                    if (UserProfileService.UserProfile.OfficeData.PLReliefForSeniors.FromDate != null && UserProfileService.UserProfile.OfficeData.PLReliefForSeniors.ToDate != null)
                                    {
                                            // The row stays visible only when both dates are
                                            // present; a missing date hides it instead of showing
                                            // "-".
                                            field.Text = UserProfileService.UserProfile.OfficeData.PLReliefForSeniors?.FromDate + " "+ _localizationService.GetLocalizedString(key: "ToWithSpaces") +" " + UserProfileService.UserProfile.OfficeData.PLReliefForSeniors?.ToDate; ;
                                    }
                                    else
                                    {
                                        // No case in this handler sets IsVisible back to true, so
                                        // a row hidden here stays hidden on a later load of the
                                        // same field object unless other code shows it.
                                        field.IsVisible = false;
                                    }
                                }
                                else
                                {
                                    field.IsVisible = false;
                                }
                                break;
                            case "retunrstoreturntothecountry":
                                // A missing block or a missing date hides the row; this relief
                                // never shows "-".
                                if (UserProfileService.UserProfile.OfficeData.PLReliefForReturnToCountry != null)
                                {
                                    if (UserProfileService.UserProfile.OfficeData.PLReliefForReturnToCountry.FromDate != null && UserProfileService.UserProfile.OfficeData.PLReliefForReturnToCountry.ToDate != null)
                                    {
                                        // With FromDate "A" and ToDate "B", the text is "A", a
                                        // space, the localized ToWithSpaces text, a space, then
                                        // "B".
                                        field.Text = UserProfileService.UserProfile.OfficeData.PLReliefForReturnToCountry.FromDate + " "+_localizationService.GetLocalizedString(key: "ToWithSpaces") + " " + UserProfileService.UserProfile.OfficeData.PLReliefForReturnToCountry.ToDate;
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
                            case "reliefoftaxdeclaration":
                                // A null or empty declaration shows "-" here, while in the address
                                // case below an empty, non-null declaration hides the row instead.
                                if (!string.IsNullOrEmpty(UserProfileService.UserProfile.OfficeData.PLTaxDeclaration))
                                {
                                    // Any non-empty value other than exactly "Normal" is shown as
                                    // electronic.
                                    if(UserProfileService.UserProfile?.OfficeData.PLTaxDeclaration == "Normal")
                                        field.Text = _localizationService.GetLocalizedString(key: "PLNormal");
                                    else
                                        field.Text = _localizationService.GetLocalizedString(key: "PLElectronic");
                                }
                                else
                                {
                                    field.Text = "-";
                                }
                                break;
                            case "reliefforafamilyof4plus":
                                // Same rule as the return-to-country relief: both dates must be
                                // non-null for the row to stay visible.
                                if (UserProfileService.UserProfile.OfficeData.PLReliefForBigFamily != null)
                                {
                                    if (UserProfileService.UserProfile.OfficeData.PLReliefForBigFamily.FromDate != null && UserProfileService.UserProfile.OfficeData.PLReliefForBigFamily.ToDate != null)
                                    {
                                        field.Text = UserProfileService.UserProfile.OfficeData.PLReliefForBigFamily.FromDate + " "+_localizationService.GetLocalizedString(key: "ToWithSpaces") + " " + UserProfileService.UserProfile.OfficeData.PLReliefForBigFamily.ToDate; ;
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
                            case "taxsettlementaddress":
                                // The address is shown only for the "Normal" declaration with a
                                // correspondence address; other cases hide the row, and a null
                                // value shows "-".
                                if (UserProfileService.UserProfile.OfficeData?.PLTaxDeclaration != null)
                                {
                                    // A "Normal" declaration without a correspondence address is
                                    // hidden, just like any other declaration.
                                    if(UserProfileService.UserProfile?.OfficeData.PLTaxDeclaration == "Normal" && UserProfileService.UserProfile.OfficeData.AddressCorrespondence != null)
                                    {
                                        // This uses the city, province and country ids as they are
                                        // stored, not names.
                                        string AddressCorrespondenceAddress = UserProfileService.UserProfile.OfficeData?.AddressCorrespondence.Address1+"\n";
                                        // Null parts are concatenated as empty strings, so a
                                        // missing city or province id leaves a blank on that line
                                        // rather than throwing.
                                        AddressCorrespondenceAddress +=UserProfileService.UserProfile.OfficeData?.AddressCorrespondence.CityId + " "+ UserProfileService.UserProfile.OfficeData?.AddressCorrespondence.ProvinceId +"\n";
                                        AddressCorrespondenceAddress += UserProfileService.UserProfile.OfficeData?.AddressCorrespondence.CountryId + "\n";
                                        AddressCorrespondenceAddress += UserProfileService.UserProfile.OfficeData?.AddressCorrespondence.PostalCode;
                                        // The result has four lines: the first address line, the
                                        // city id and province id, the country id, and the postal
                                        // code.
                                        field.Text = AddressCorrespondenceAddress;
                                    }
                                    else
                                    {
                                        field.IsVisible = false;
                                    }
                                }
                                else
                                {
                                    field.Text = "-";
                                }
                                break;
                            case "taxofffice":
                                // Only null falls back to "-"; an empty tax office is shown as
                                // empty text.
                                field.Text = UserProfileService.UserProfile.OfficeData.TaxOffice ?? "-";
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Fields filled before the exception keep their new values, and the fields after
                // it are left as they were.
                genericReturn.Success = false;
                genericReturn.Error = new HandleException(eventName: loadEventName, exception: e);
            }
            
        }
        else
        {
            // Without a successor the request ends here, and the initial Success true is returned
            // even though no handler matched.
            if (Successor != null)
                genericReturn = await Successor.HandleRequestAsync(loadEventName, onboardingHandelModelParameter);
        }
        return genericReturn;
    }
	
}
