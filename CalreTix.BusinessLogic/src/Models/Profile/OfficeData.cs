/*
 * Profile office data as exchanged in JSON: personal fields, residence and correspondence
 * addresses, family members, benefits, validity records for medical examinations and foreigners'
 * permits, and tax relief records. Properties without JsonProperty keep their C# names; the rest
 * use the camelCase keys given. Every date is a string, so nothing here checks or parses it.
 */
namespace CalreTix.BusinessLogic.Models.Profile
{
    #region using directives
    using Newtonsoft.Json;
    using System.Collections.Generic;

    #endregion

    public class OfficeData
    {
        /// <summary>
        /// On output the key stays DateOfBirth, while on input Newtonsoft's case-insensitive
        /// matching also accepts other casings.
        /// </summary>
        public string DateOfBirth { get; set; }

        public string Phone { get; set; }

        /// <summary>
        /// This AddressData is the Profile type, with no Address2, not the onboarding class of the
        /// same name.
        /// </summary>
        [JsonProperty("addressResidence")]
        public AddressData AddressResidence { get; set; }

        [JsonProperty("addressCorrespondence")]
        public AddressData AddressCorrespondence { get; set; }

        [JsonProperty("familyMembers")]
        public List<FamilyMember> FamilyMembers { get; set; }

        public string BankAccountNumber { get; set; }

        public string TaxOffice { get; set; }

        public string ExpiryStudentCard { get; set; }

        public string ChildCare { get; set; }

        [JsonProperty("activeBenefits")]
        public List<ActiveBenefit> ActiveBenefits { get; set; }

        [JsonProperty("validityOfMedicalExaminations")]
        public PLValidityOfMedicalExaminations ValidityOfMedicalExaminations { get; set; }

        [JsonProperty("validityOfPermitsForForeigners")]
        public PLValidityOfPermitsForForeigners ValidityOfPermitsForForeigners { get; set; }

        /// <summary>
        /// From here on, each C# name carries a PL prefix that its JSON key lacks; PLTaxReliefs
        /// maps to taxRelief, for instance.
        /// </summary>
        [JsonProperty("taxRelief")]
        public TaxRelief PLTaxReliefs { get; set; }
        [JsonProperty("costOfGettingIncome")]
        public CostOfGettingIncome PLCostOfGettingIncomedetail { get; set; }

        [JsonProperty("reliefForSeniors")]
        public ReliefForSeniors PLReliefForSeniors { get; set; }

        [JsonProperty("reliefForReturnToCountry")]
        public ReliefForReturnToCountry PLReliefForReturnToCountry { get; set; }

        [JsonProperty("reliefForBigFamily")]
        public ReliefForBigFamily PLReliefForBigFamily { get; set; }

        /// <summary>
        /// Unlike the relief entries, the tax declaration is a bare string rather than an object
        /// with dates.
        /// </summary>
        [JsonProperty("taxDeclaration")]
        public string PLTaxDeclaration { get; set; }
    }

    /// <summary>
    /// ReliefForBigFamily, ReliefForReturnToCountry and ReliefForSeniors share one
    /// value/fromDate/toDate shape but are separate types, so none can be assigned to another's
    /// property.
    /// </summary>
    public class ReliefForBigFamily
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("fromDate")]
        public string FromDate { get; set; }

        [JsonProperty("toDate")]
        public string ToDate { get; set; }
    }

    public class ReliefForReturnToCountry
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("fromDate")]
        public string FromDate { get; set; }

        [JsonProperty("toDate")]
        public string ToDate { get; set; }
    }

    public class ReliefForSeniors
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("fromDate")]
        public string FromDate { get; set; }

        [JsonProperty("toDate")]
        public string ToDate { get; set; }
    }

    /// <summary>
    /// CostOfGettingIncome and TaxRelief have a start date but no end date.
    /// </summary>
    public class CostOfGettingIncome
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("fromDate")]
        public string FromDate { get; set; }
    }

    public class TaxRelief
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("fromDate")]
        public string FromDate { get; set; }
    }

    public class ActiveBenefit
    {
        [JsonProperty("benefitName")]
        public string BenefitName { get; set; }

        [JsonProperty("startDate")]
        public string StartDate { get; set; }

        /// <summary>
        /// Cost and addition values are strings, so any arithmetic on them must parse them first.
        /// </summary>
        [JsonProperty("costValue")]
        public string CostValue { get; set; }

        [JsonProperty("additionValue")]
        public string AdditionValue { get; set; }
    }

    public class FamilyMember
    {
        public string Name { get; set; }

        public string DateOfBirth { get; set; }
    }

    public class AddressData
    {
        public string CountryId { get; set; }

        public string ProvinceId { get; set; }

        public string CityId { get; set; }

        public string Address1 { get; set; }

        public string PostalCode { get; set; }
    }
}
