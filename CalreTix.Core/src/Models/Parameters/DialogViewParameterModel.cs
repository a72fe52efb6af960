/*
 * Carries what a dialog view shows: the field model, the button type, the header, label and
 * detailed message, and a link type.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.Core.Models.Bindable;

namespace CalreTix.Core.Models.Parameters
{
    public class DialogViewParameterModel
    {
        public OnboardingStepBindableModel FieldModel { get; set; }

        public TypeButton ParameterTypeButton { get; set; }

        public string HeaderText { get; set; }

        public string LabelMessage { get; set; }

        public string DetailedMessage { get; set; }

        public Enums.NavigationLink LinkType { get; set; }

        public DialogViewParameterModel(OnboardingStepBindableModel fieldModel, TypeButton typeButton, string headerText, string labelMessage, string detailedMessage = "")
        {
            // LinkType always starts as None because the constructor takes no value for it;
            // callers change it afterwards. detailedMessage defaults to an empty string.
            LinkType = Enums.NavigationLink.None;
            FieldModel = fieldModel;
            ParameterTypeButton = typeButton;
            HeaderText = headerText;
            LabelMessage = labelMessage;
            DetailedMessage = detailedMessage;
        }
    }
}
