/*
 * One phone contact's name parts, display name, and lists of phone numbers and email addresses.
 */
namespace CalreTix.BusinessLogic.Models.Onboarding
{
    #region using directives

    using System.Collections.Generic;

    #endregion

    public class MobilePhoneContactModel
    {
        public string Id { get; set; }

        public string NamePrefix { get; set; }

        public string GivenName { get; set; }

        public string MiddleName { get; set; }

        public string FamilyName { get; set; }

        public string NameSuffix { get; set; }

        public string DisplayName { get; set; }

        public List<string> PhonesNumberList { get; set; }

        public List<string> ContactEmailList { get; set; }

        /// <summary>
        /// Typed as object, so any value can be attached; readers must cast it to use it.
        /// </summary>
        public object PopupData { get; set; }
    }
}
