/*
 * Fills a province dropdown from the user profile service once a country has been picked in
 * another field of the same onboarding step. It is one link in a chain of load handlers: any event
 * name other than LoadSpainProvinces goes to the Successor. With no successor, the default success
 * result is returned untouched. The province field is found by the field id in the parameter, and
 * the country field through the province field's DependentFieldId.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Exceptions;
using CalreTix.Core.Models.Parameters;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;

public class SpainProvinceLoadHandler : LoadHandler
{
    private readonly IUserProfileService _userProfileService;

    public SpainProvinceLoadHandler(IUserProfileService userProfileService)
    {
        _userProfileService = userProfileService;
    }

    public override async Task<GenericReturn> HandleRequestAsync(string loadEventName,
        OnboardingHandelModelParameter onboardingHandelModelParameter)
    {
        var genericReturn = new GenericReturn { Success = true };
        if (loadEventName == "LoadSpainProvinces")
        {
            try
            {
                var baseWindowSteps = onboardingHandelModelParameter.BaseWindowSteps;

                // Find returns null when no field has the id, and the next member access then
                // throws; the catch turns this into a failed result.
                var provinces = baseWindowSteps.Fields.Find(s => s.No == onboardingHandelModelParameter.FieldId);
                // IsReload stays false unless a non-empty list was loaded or the current text
                // matched an entry.
                provinces.IsReload = false;

                var spainCountryCode = baseWindowSteps.Fields.Find(s => s.No.ToString() == provinces.DependentFieldId);
                // With no country chosen, the call still reports success and leaves the province
                // list as it was.
                if (spainCountryCode.DropdownSelectedItem == null) return genericReturn;

                var result = await _userProfileService.GetProvincesAsync(spainCountryCode.DropdownSelectedItem.Id);

                var provinceList = result?.ToList();

                if (provinceList != null && provinceList.Count > 0)
                {
                    // Each province becomes a StaticData entry whose Id is the province id and
                    // whose Description is its name.
                    provinces.Item.StaticData = provinceList.Select(a => new CalreTix.BusinessLogic.Models.Onboarding.StaticData
                    {
                        Id = a.Id, Description = a.Name
                    }).ToList();
                    provinces.IsReload = true;                    
                }

                // The stored text may hold either an id or a display name, so both are compared. A
                // match normalizes Text to the name and selects that entry; otherwise the text is
                // cleared and the block's properties are refreshed.
                var data = provinces.StaticData.FirstOrDefault(sd => sd.Id == provinces.Text || sd.Description == provinces.Text);
                if (data != null)
                {
                    provinces.IsReload = true;
                    provinces.Text = data.Description;
                    provinces.DropdownSelectedItem = data;
                    provinces.IsReload = true;
                }
                else
                {
                    provinces.Text = string.Empty;
                    provinces.UpdateProperies();
                }
            }
            catch (Exception exception)
            {
                // Errors are reported through the result instead of being rethrown, and the event
                // name is kept in the wrapped exception.
                genericReturn.Success = false;
                genericReturn.Error = new HandleException(loadEventName, exception);
            }
        }
        else if (Successor != null)
        {
            genericReturn = await Successor.HandleRequestAsync(loadEventName, onboardingHandelModelParameter);
        }

        return genericReturn;
    }
}
