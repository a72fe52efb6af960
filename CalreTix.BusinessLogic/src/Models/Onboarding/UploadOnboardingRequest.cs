/*
 * Sends one onboarding document with its onboarding and process ids, document type id, file
 * extension, size and content string; FileSize, as an int, holds at most int.MaxValue.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Onboarding
{
	public class UploadOnboardingRequest
	{
		[JsonProperty("onboardingid")]
		public int OnboardingId { get; set; }
		[JsonProperty("onboardingprocessid")]
		public int OnboardingProcessId { get; set; }
		[JsonProperty("typedocid")]
		public int TypeDocId { get; set; }
		[JsonProperty("fileextension")]
		public string FileExtension { get; set; }
		[JsonProperty("filesize")]
		public int FileSize { get; set; }
		[JsonProperty("content")]
		public string Content { get; set; }
	}
}
