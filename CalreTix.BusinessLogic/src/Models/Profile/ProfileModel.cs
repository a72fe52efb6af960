/*
 * Models a candidate profile with personal data, a nested ProfileAddressModel, onboarding state,
 * office data and job preferences. Properties without JsonProperty bind by their own names, and
 * the rest use explicit keys. Two of those keys differ from the property name: onboarding fills
 * OnboardingStatus, and languages fills GetSelectedLanguage.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.Profile
{
    public class ProfileModel
    {
        public string FirstName { get; set; }

        public string LastNameAffix { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime: a missing key leaves DateTime.MinValue, and a JSON null
        /// makes Newtonsoft throw instead of binding.
        /// </summary>
        public DateTime DateOfBirth { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string UserType { get; set; }

        public ProfileAddressModel Address { get; set; }

        public string NationalIdentityCard { get; set; }

        public string CandidateId { get; set; }

        /// <summary>
        /// This is also a value type, so when the key is absent it stays 0, which cannot be told
        /// apart from a real id of 0.
        /// </summary>
        public int NationalIdentityCardTypeId { get; set; }

        [JsonProperty("onboarding")]
        public OnboardingStatus OnboardingStatus { get; set; }

        public OfficeData OfficeData { get; set; }

        [JsonProperty("tso")]
        public bool Tso { get; set; }

        public string Branchdetails { get; set; }

        public string Skillset { get; set; }

        [JsonProperty("protectedCategory")]
        public string ProtectedCategory { get; set; }

        [JsonProperty("workingStatus")]
        public string WorkingStatus { get; set; }

        [JsonProperty("incomeSupport")]
        public string IncomeSupport { get; set; }

        [JsonProperty("professionalPositionlevel")]
        public string ProfessionalPositionlevel { get; set; }

        [JsonProperty("jobType")]
        public string JobType { get; set; }

        [JsonProperty("industryList")]
        public List<string> IndustryList { get; set; }

        [JsonProperty("languages")]
        public GetLanguage GetSelectedLanguage { get; set; }
    }

    /// <summary>
    /// Holds up to three language and level pairs in fixed numbered slots, and any unused slot
    /// stays null.
    /// </summary>
    public class GetLanguage
    {
        [JsonProperty("language1")]
        public string Language1 { get; set; }

        [JsonProperty("level1Language")]
        public string Level1Language { get; set; }

        [JsonProperty("language2")]
        public string Language2 { get; set; }

        [JsonProperty("level2Language")]
        public string Level2Language { get; set; }

        [JsonProperty("language3")]
        public string Language3 { get; set; }

        [JsonProperty("level3Language")]
        public string Level3Language { get; set; }
    }

    /// <summary>
    /// Has no JSON attributes, so keys match these names case-insensitively, and both flags default
    /// to false when absent.
    /// </summary>
    public class OnboardingStatus
    {
        public string StatusId { get; set; }

        public string Description { get; set; }

        public bool OnboardingEnabled { get; set; }

        public bool RectificationEnabled { get; set; }
    }
}
