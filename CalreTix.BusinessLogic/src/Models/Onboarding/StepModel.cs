/*
 * Describes one onboarding step: its window number and type, set name, header, field definitions
 * and which of submit, next, back and continue are enabled. Submit, Next, Back and Continue read
 * the "enable"-prefixed keys. StepInterface is untyped, and Status has no key attribute, so it
 * uses its property name.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Onboarding
{
	public class StepModel
	{
		[JsonProperty("windowno")]
		public int WindowNo { get; set; }
		[JsonProperty("windowtype")]
		public string WindowType { get; set; }
		[JsonProperty("setName")]
		public string SetName { get; set; }
		[JsonProperty("header")]
		public string Header { get; set; }
		[JsonProperty("fieldDef")]
		public List<FieldModel> FieldDef { get; set; }
		[JsonProperty("backcontrol")]
		public int Backcontrol { get; set; }
		[JsonProperty("enableSubmit")]
		public bool Submit { get; set; }
		[JsonProperty("enableNext")]
		public bool Next { get; set; }
		[JsonProperty("enableBack")]
		public bool Back { get; set; }
        [JsonProperty("enableContinue")]
        public bool Continue { get; set; }
        [JsonProperty("stepinterface")]
		public object StepInterface { get; set; }
		public OnBoardingStepStatus Status { get; set; }
	}
}
