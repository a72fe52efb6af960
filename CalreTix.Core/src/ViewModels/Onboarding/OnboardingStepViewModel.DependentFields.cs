/*
 * Shows or hides the fields of an onboarding step that are named in a dependency list: each
 * matching field becomes visible and editable together, or hidden, locked and cleared, and its
 * bindings are then notified.
 */
using System;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels.Base;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using CalreTix.BusinessLogic.Models.Onboarding;
using CommunityToolkit.Mvvm.Input;

namespace CalreTix.Core.ViewModels.Onboarding
{
    public partial class OnboardingStepViewModel : BaseViewModel<OnboardingStepsParamenterModel, OnboardingFormReturnParameterModel>
    {
        #region Method

        /// <summary>This method applies the visibility and editability of dependent fields.</summary>
        /// <param name="tupleParameter">DependentList, IsVisiable</param>
        /// <param name="onboardingStepBindableModel">The step whose fields depend on the change.</param>
        async void DependentFieldChangingAction(DependentFieldParameterModel tupleParameter, OnboardingStepBindableModel onboardingStepBindableModel)
        {
            if (tupleParameter.DependentList != null)
            {
                // Fields are matched by MappingField, so a name in the list with no matching field
                // in the step is skipped.
                var dependentFields = onboardingStepBindableModel.Fields.FindAll(f => tupleParameter.DependentList.Contains(f.MappingField));

                if (dependentFields != null && dependentFields.Any())
                {
                    foreach (var field in dependentFields)
                    {
                        // Visibility and editability follow one flag, so a shown dependent field
                        // is always editable and a hidden one never is.
                        field.IsVisible = tupleParameter.IsVisiable;
                        field.IsEditable = tupleParameter.IsVisiable;
                        // Hiding clears the text, so an earlier entry does not stay in a field the
                        // user cannot see.
                        if (!tupleParameter.IsVisiable)
                            field.Text = string.Empty;
                        // Notifications are awaited in turn, so IsEditable is raised after
                        // IsVisible, one field at a time.
                        await field.RaisePropertyChanged(nameof(field.IsVisible));
                        await field.RaisePropertyChanged(nameof(field.IsEditable));
                    }
                }
            }
        }
        #endregion
    }
}
