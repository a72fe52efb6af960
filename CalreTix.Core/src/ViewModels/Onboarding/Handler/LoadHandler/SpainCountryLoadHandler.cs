/*
 * Handles one link in a chain of onboarding load handlers. For the "LoadSpainCountry" event it
 * fills a country dropdown field with countries from the profile service and chooses its selected
 * entry. Any other event goes to the successor. Errors come back inside the returned GenericReturn
 * instead of being thrown.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
using System.Linq;
using System.Threading.Tasks;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler
{
    public class SpainCountryLoadHandler : global::CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler.LoadHandler
    {
        private readonly IUserProfileService _userProfileService;

        public SpainCountryLoadHandler(IUserProfileService userProfileService)
        {
            _userProfileService = userProfileService;
        }

        /// <summary>
        /// The result starts with Success = true, so an unmatched event with no successor still
        /// reports success.
        /// </summary>
        public async override Task<GenericReturn> HandleRequestAsync(string loadEventName, OnboardingHandelModelParameter onboardingHandelModelParameter)
        {
            GenericReturn genericReturn = new GenericReturn() { Success = true };
            if (loadEventName == "LoadSpainCountry")
            {
                try
                {
                    var basewindow = ((global::CalreTix.Core.Models.Bindable.OnboardingStepBindableModel)onboardingHandelModelParameter.BaseWindowSteps);
                    // The field is found by matching No to FieldId; if none matches, country is
                    // null and the next member access throws, which ends up as a failure result.
                    var country = basewindow.Fields.Find(s => s.No == onboardingHandelModelParameter.FieldId);

                    var results = await _userProfileService.GetCountriesAsync();       
                    // An explicit cast throws if the service returns something other than a List,
                    // and that exception is caught below.
                    var countriesCollection = (System.Collections.Generic.List<global::CalreTix.BusinessLogic.Models.Profile.CountryModel>)results;
                    // Item.StaticData is replaced only for a non-empty list; otherwise the
                    // existing entries are kept.
                    if (countriesCollection != null && countriesCollection.Count > 0)
                    {
                        country.Item.StaticData = countriesCollection.Select(a => new BusinessLogic.Models.Onboarding.StaticData()
                        {
                            Id = a.Id,
                            Description = a.Name
                        }).ToList();

                        country.IsReload = true;
                    }

                    // Text may hold either an Id or a Description, so both are tried; when neither
                    // matches, the entry with Id "724" is used instead.
                    var selectedItemData = country.StaticData.FirstOrDefault(sd => sd.Id == country.Text || sd.Description == country.Text) ??
                        country.StaticData.FirstOrDefault(sd => sd.Id == "724");

                    if (selectedItemData != null)
                    {
                        country.IsReload = true;
                        // Text is rewritten to the description, so a stored Id becomes the display
                        // name.
                        country.Text = selectedItemData.Description;
                        country.DropdownSelectedItem = selectedItemData;
                        country.IsReload = true;
                    }
                    else
                    {
                        // Text is cleared when there is no match and no fallback entry.
                        country.Text = string.Empty;
                    }
                }
                catch (System.Exception ex)
                {
                    genericReturn.Success = false;
                    genericReturn.Error = new Exceptions.HandleException(loadEventName, ex);
                }

                // Any exception is caught, and this event then reports Success = false to the
                // caller.
                return genericReturn;
            }
            else
            {
                if (Successor != null)
                {
                    genericReturn = await Successor.HandleRequestAsync(loadEventName, onboardingHandelModelParameter);
                }
            }

            return genericReturn;
        }
    }
}
