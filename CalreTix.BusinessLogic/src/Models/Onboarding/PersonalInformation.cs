/*
 * Holds personal details for onboarding. Only GdprD has a key attribute, mapping it to "GDPR_D";
 * the rest use their property names, and the permit date stays a string.
 */
namespace CalreTix.BusinessLogic.Models.Onboarding
{
	public class PersonalInformation
	{
		public string FirstName { get; set; }

		public string Surname1 { get; set; }

		public string Surname2 { get; set; }

		public string NationalIdentityCard { get; set; }

		public int NationalIdentityCardTypeId { get; set; }

		public string PersonalEmail { get; set; }

		public string WorkEmail { get; set; }

		public string WorkPermitValidityDate { get; set; }

		[Newtonsoft.Json.JsonProperty("GDPR_D")]
		public bool GdprD { get; set; }
	}
}
