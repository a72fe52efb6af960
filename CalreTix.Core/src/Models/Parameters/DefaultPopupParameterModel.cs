/*
 * Bundles everything a default onboarding popup needs: the popup's and the base window's step data
 * and the header and submit text. It also holds visibility switches for the table, header,
 * message, cancel and save elements, and identifiers for the process, the onboarding, the user and
 * the dependent field.
 */
using CalreTix.Core.Models.Bindable;

namespace CalreTix.Core.Models.Parameters
{
    public class DefaultPopupParameterModel
    {
        public OnboardingStepBindableModel PopupStepData { get; set; }

        public OnboardingStepBindableModel BaseWindowStepData { get; set; }

        public bool IsTableViewVisible { get; set; }

        public bool IsHeaderVisible { get; set; }

        public bool IsMessageLabelVisible { get; set; }

        public string HeaderTitle { get; set; }

        public bool IsUploadPopup { get; set; }

        /// <summary>
        /// Not a constructor parameter, so it stays false unless set after construction.
        /// </summary>
        public bool IsAddAddressPopup { get; set; }

        public string DependentFieldId { get; set; }

        public int ProcessId { get; set; }

        public int OnboardingId { get; set; }

        public int Number { get; set; }

        public string UserEmail { get; set; }

        public bool IsAddressHistory { get; set; }

        public bool IsSaveButtonVisible { get; set; }

        public string? SubmitText { get; set; }

        public string? ButtonFieldNo { get; set; }

        public bool IsCancelVisible { get; set; }

        /// <summary>
        /// The thirteen required parameters are positional and several share a type, so callers
        /// must keep their order; for example, userEmail comes before isAddressHistory. The
        /// optional ones default to "Submit" as submit text, no button field number, and visible
        /// cancel and save buttons. An explicit null submitText is stored as null.
        /// </summary>
        public DefaultPopupParameterModel(OnboardingStepBindableModel popupStepData, OnboardingStepBindableModel baseWindowStepData, bool isTableViewVisible, bool isHeaderVisible, bool isMessageLabelVisible, string headerTitle, bool isUploadPopup, string dependentFieldId, int processId, int onboardingId, int number, string userEmail, bool isAddressHistory, string submitText = "Submit", string? buttonFieldNo = null, bool isCancelVisible = true, bool isSaveButtonVisible = true)
        {
            PopupStepData = popupStepData;
            BaseWindowStepData = baseWindowStepData;
            IsTableViewVisible = isTableViewVisible;
            IsHeaderVisible = isHeaderVisible;
            IsMessageLabelVisible = isMessageLabelVisible;
            HeaderTitle = headerTitle;
            IsUploadPopup = isUploadPopup;
            DependentFieldId = dependentFieldId;
            ProcessId = processId;
            OnboardingId = onboardingId;
            Number = number;
            SubmitText = submitText;
            UserEmail = userEmail;
            IsAddressHistory = isAddressHistory;
            ButtonFieldNo = buttonFieldNo;
            IsCancelVisible = isCancelVisible;
            IsSaveButtonVisible = isSaveButtonVisible;
        }
    }
}
