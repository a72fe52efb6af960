/*
 * Fills the step's display fields from the current user profile when the "PLConstactInfo" load
 * event reaches this link of the handler chain; other events are passed to the Successor. Each
 * field is matched on its MappingField against a fixed set of keys and given formatted profile
 * text, and fields with any other key are not touched. Errors while reading the profile, such as a
 * missing OfficeData, are caught and returned as a failed GenericReturn.
 */
namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;

using BusinessLogic.Services.Interfaces;
using Models.Parameters;

/// <summary>
/// Handles "PLConstactInfo" by copying the user profile into fields, chosen by MappingField. If
/// there is no profile, the fields are left unchanged.
/// </summary>
public class PlConstactInfoLoadHandler : LoadHandler
{
    /// <summary>
    /// The profile is read from this service at the moment the event is handled, not when the
    /// handler is built.
    /// </summary>
    public readonly IUserProfileService UserProfileService;

    public PlConstactInfoLoadHandler(IUserProfileService userProfileService)
    {
        UserProfileService = userProfileService;
    }

    public override async Task<GenericReturn> HandleRequestAsync(string loadEventName, OnboardingHandelModelParameter onboardingHandelModelParameter)
    {
        var result = new GenericReturn { Success = true };
        if (loadEventName == "PLConstactInfo")
        {
            try
            {
                // With no profile the method returns success and changes nothing.
                if (UserProfileService.UserProfile != null)
                {
                    // Every field is visited, so two fields sharing a MappingField both receive
                    // the same text.
                    foreach (var bindableField in onboardingHandelModelParameter.BaseWindowSteps.Fields)
                    {
                        // Matching is exact and case-sensitive; a MappingField such as "Email"
                        // hits no case and is left as is.
                        switch (bindableField.MappingField)
                        {
                            case "mobileNumber":
                                // Empty values show "-" for phone, email, birth date and a missing
                                // correspondence address.
                                bindableField.Text = !string.IsNullOrEmpty(UserProfileService.UserProfile.OfficeData.Phone) ? UserProfileService.UserProfile.OfficeData.Phone : "-";
                                break;
                            // The email comes from the profile itself, while the other values come
                            // from OfficeData.
                            case "email":
                                bindableField.Text = !string.IsNullOrEmpty(UserProfileService.UserProfile.Email) ? UserProfileService.UserProfile.Email : "-";
                                break;
                            case "residenceaddress":
                                // The address is built as: line 1, then "city province", then
                                // country, then postal code, each on its own line. A null
                                // OfficeData or address throws, and the catch reports it as a
                                // failed load.
                                var residenceaddress = UserProfileService.UserProfile.OfficeData.AddressResidence.Address1 + "\n";
                                // CityId and ProvinceId are written as stored, joined by one
                                // space, with no lookup to names.
                                residenceaddress += UserProfileService.UserProfile.OfficeData.AddressResidence.CityId + " " + UserProfileService.UserProfile.OfficeData.AddressResidence.ProvinceId + "\n";
                                residenceaddress += UserProfileService.UserProfile.OfficeData.AddressResidence.CountryId + "\n";
                                residenceaddress += UserProfileService.UserProfile.OfficeData.AddressResidence.PostalCode;
                                bindableField.Text = residenceaddress;
                                break;
                            case "correspondeanceaddress":
                                // Only the address is checked here; a null OfficeData still throws
                                // and fails the load.
                                if (UserProfileService.UserProfile.OfficeData.AddressCorrespondence == null)
                                {
                                    bindableField.Text = "-";
                                    // This break leaves the switch, so the address lines below are
                                    // skipped.
                                    break;
                                }
                                var correspondenceaddress = UserProfileService.UserProfile.OfficeData.AddressCorrespondence.Address1 + "\n";
                                correspondenceaddress += UserProfileService.UserProfile.OfficeData.AddressCorrespondence.CityId + " " + UserProfileService.UserProfile.OfficeData.AddressCorrespondence.ProvinceId + "\n";
                                correspondenceaddress += UserProfileService.UserProfile.OfficeData.AddressCorrespondence.CountryId + "\n";
                                correspondenceaddress += UserProfileService.UserProfile.OfficeData.AddressCorrespondence.PostalCode;
                                bindableField.Text = correspondenceaddress;
                                break;
                            case "birthdate":
                                // The birth date is a string and is shown as stored, without the
                                // dd/MM/yyyy formatting used for dates elsewhere.
                                var birthdate = UserProfileService.UserProfile.OfficeData.DateOfBirth;
                                bindableField.Text = !string.IsNullOrEmpty(birthdate) ? birthdate : "-";
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Fields handled before the failure keep their new text.
                result.Success = false;
                result.Error = new Exceptions.HandleException(loadEventName, ex);
            }
        }
        else
        {
            if (Successor != null)
            {
                // When no successor exists, an unmatched event returns the default success result.
                result = await Successor.HandleRequestAsync(loadEventName, onboardingHandelModelParameter);
            }
        }

        return result;
    }
}
