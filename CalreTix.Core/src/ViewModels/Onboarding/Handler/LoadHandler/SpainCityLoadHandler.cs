/*
 * Fills the city dropdown of the base onboarding step for the event LoadSpainCity, using the
 * province selected in the field named by the city's DependentFieldId. Fetched cities become
 * StaticData options, then the city's Text is matched to restore a selection or cleared. Other
 * events go to the next handler.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Exceptions;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;

public class SpainCityLoadHandler : LoadHandler
{
    private readonly IUserProfileService _userProfileService;
    public SpainCityLoadHandler(IUserProfileService userProfileService)
    {
        _userProfileService = userProfileService;
    }

    public override async Task<GenericReturn> HandleRequestAsync(string loadEventName, OnboardingHandelModelParameter onboardingHandelModelParameter)
    {
        var genericReturn = new GenericReturn { Success = true };
        if (loadEventName is "LoadSpainCity")
        {
            try
            {
	            OnboardingStepBindableModel onboardingStepBindableModel =  onboardingHandelModelParameter.BaseWindowSteps;
                var city = onboardingStepBindableModel.Fields.Find(s => s.No == onboardingHandelModelParameter.FieldId);
                // Reset first, so IsReload ends true only when cities were loaded or a selection
                // was restored.
                city.IsReload = false;
                var province = onboardingStepBindableModel.Fields.Find(s => s.No.ToString() == city.DependentFieldId);
                
		        // With no province selected the city keeps its options and text, and the result
		        // still reports success.
		        if (province.DropdownSelectedItem == null) return genericReturn;
		        // The explicit cast throws if the service returns something other than a List of
		        // CityModel; the catch turns that into a failed result.
		        var cityList = (List<BusinessLogic.Models.Profile.CityModel>?)
			        await _userProfileService.GetCitiesAsync(province.DropdownSelectedItem.Id);
				 if (cityList!=null && cityList.Count>0)
				 {
					 city.Item.StaticData = cityList.Select(a => new BusinessLogic.Models.Onboarding.StaticData { Id = a.Id, Description = a.Name }).ToList();
					 city.IsReload = true;
				 }
				
				// Text may hold an option's Id or its Description; either way it becomes the
				// Description and that option is selected.
				var sd = city.StaticData.FirstOrDefault(sd => sd.Id == city.Text || sd.Description == city.Text);
				if (sd != null)
				{
					city.IsReload = true;
					city.Text = sd.Description;
					city.DropdownSelectedItem = sd;
                    city.IsReload = true;
				}
				else
				{
					city.Text= String.Empty;
					city.UpdateProperies();

				}
				
			}
            catch (Exception e)
            {
                genericReturn.Success = false;
                genericReturn.Error = new HandleException(eventName: loadEventName, exception: e);

            }
        }
        else
        {
            if (Successor != null)
                genericReturn = await Successor.HandleRequestAsync(loadEventName, onboardingHandelModelParameter);
        }
        return genericReturn;
    }
}
