/*
 * Loads skill options into a dropdown of an onboarding popup step when the event is
 * LoadSkillsDropdown. The field is found in PopupWindowSteps by the request's FieldId, the skills
 * master data is fetched, and each entry becomes a StaticData option with Name as its description;
 * IsReload is then set. Other event names go to the next handler in the chain.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Exceptions;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using Microsoft.Maui.ApplicationModel;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;

public class SkillsLoadHandler : LoadHandler
{

    private readonly ISearchJobService _searchJobService;

    public SkillsLoadHandler(ISearchJobService searchJobService)
    {
        _searchJobService = searchJobService;
    }

    public override async Task<GenericReturn> HandleRequestAsync(string loadEventName, OnboardingHandelModelParameter onboardingHandelModelParameter)
    {
            var genericReturn = new GenericReturn { Success = true };
            if (loadEventName is "LoadSkillsDropdown")
            {
                // Every exception here is caught and reported as Success false, so the result
                // shows when the skills were not loaded.
                try
                {
                    OnboardingStepBindableModel onboardingStepBindableModel =
                        onboardingHandelModelParameter.PopupWindowSteps;
                    // Find returns null when no field has the requested id; the dereference below
                    // then throws and is caught below.
                    var skill = onboardingStepBindableModel.Fields.Find(s => s.No == onboardingHandelModelParameter.FieldId);
                    // The three arguments are fixed and do not depend on the user or the field.
                    var masterData = await _searchJobService.GetSkillsMasterdataAsync("US", false, "Retain");
                    // A null or empty list leaves the field's options and IsReload untouched, and
                    // the result still reports success.
                    if (masterData!=null && masterData.Count > 0)
                    {
		                   skill.StaticData =masterData.Select(a => new BusinessLogic.Models.Onboarding.StaticData { Id = a.Id, Description = a.Name }).ToList();
		                   skill.IsReload = true;
                    }
                   
                }
                catch (Exception e)
                {
                    genericReturn.Success = false;
                    genericReturn.Error = new HandleException(loadEventName, e);
                }

            }
            else
            {
                // With no successor the default success result is returned.
                if (Successor != null)
                    genericReturn = await Successor.HandleRequestAsync(loadEventName, onboardingHandelModelParameter);
            }
			return genericReturn;
    }

}
