/*
 * Nested onboarding payload rooted at SpainData, which holds an id, status, personal information
 * and an OnboardingData. OnboardingData groups general data, address, file ids, family situation,
 * descendants, ancestors and education. No property here has a JsonProperty name, so a serializer
 * uses the C# names as written. Dates travel as plain strings and are never parsed here.
 */
namespace CalreTix.BusinessLogic.Models.Onboarding
{
    using System.Collections.Generic;

    public class SpainData
    {
        public long OnboardingId { get; set; }

        public OnboardingStatus OnboardingStatus { get; set; }

        public PersonalInformation PersonalInformation { get; set; }

        public OnboardingData OnboardingData { get; set; }
    }
    
    /// <summary>
    /// Onboarding address; it is a separate type from the Profile namespace's AddressData, which
    /// has no Address2.
    /// </summary>
    public class AddressData
    {
        public string CityId { get; set; }

        public string ProvinceId { get; set; }

        public string CountryId { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string PostalCode { get; set; }
    }

    public class Ancestors
    {
        public bool HaveAncestorsWithDisabilities { get; set; }

        /// <summary>
        /// Filled alongside HaveAncestorsWithDisabilities, though nothing here ties the list's
        /// length to that flag.
        /// </summary>
        public List<Ancestor> AncestorsDetails { get; set; }
    }

    public class Ancestor
    {
        /// <summary>
        /// Birth year is kept as a string, unlike ChildDetail.DescYear, which is an int.
        /// </summary>
        public string AscBirthYear { get; set; }

        public int AscDisabilityDegree { get; set; }

        public bool AscHasDisabilityGrant { get; set; }

        public int AscComputesOther { get; set; }
    }
    
    public class ChildDetail
    {
        public int DescYear { get; set; }

        public int DescAdopYear { get; set; }

        public int DescDisabilityDegree { get; set; }

        public bool DescHasDisabilityGrant { get; set; }

        public bool DescFullyComputes { get; set; }
    }

    public class Decendents
    {
        public int NumberOfChildren { get; set; }

        /// <summary>
        /// A flag kept apart from NumberOfChildren and from the length of ChildDetails; this class
        /// does not keep the three in step.
        /// </summary>
        public bool Descendants { get; set; }

        public List<ChildDetail> ChildDetails { get; set; }
    }

    public class Education
    {
        public int EducationLevelId { get; set; }
    }

    public class FamilySituation
    {
        public int FamilySituationId { get; set; }

        /// <summary>
        /// Typed as object, like DisabilityDegree, so any JSON value fits; callers must check the
        /// runtime type before use.
        /// </summary>
        public object SpouseNationalId { get; set; }

        public bool HasDisability { get; set; }

        public object DisabilityDegree { get; set; }

        public bool IsCertifiedDisability { get; set; }

        public string DateGeographicalMobility { get; set; }

        public bool ExtendsActivity65 { get; set; }

        public bool IsPayingResidence { get; set; }
    }

    public class Files
    {
        public string FileIdPic { get; set; }

        public string FileIdDni1 { get; set; }

        public string FileIdDni2 { get; set; }

        public string FileIdIban { get; set; }

        public string FileIdSs { get; set; }

        public string FileIdVl { get; set; }
    }

    public class GeneralData
    {
        public int GenderId { get; set; }

        public string NationalityId { get; set; }

        public string EntryDateCountry { get; set; }

        public string BirthDate { get; set; }

        /// <summary>
        /// Iban and NumSs are plain strings, and this model applies no format check to them.
        /// </summary>
        public string Iban { get; set; }

        public string NumSs { get; set; }

        public string EmergencyNumber { get; set; }
    }

    public class OnboardingData
    {
        public GeneralData GeneralData { get; set; }

        public AddressData AddressData { get; set; }

        public Files Files { get; set; }

        public FamilySituation FamilySituation { get; set; }

        public Decendents Decendents { get; set; }

        public Ancestors Ancestors { get; set; }

        public Education Education { get; set; }
    }
}
