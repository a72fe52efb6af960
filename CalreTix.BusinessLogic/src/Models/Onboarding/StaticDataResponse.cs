/*
 * Holds lookup lists keyed by string, each entry a StaticData item with an id, description, name
 * and ISO code. RadioCollection holds a separate id and description choice with a selection mark.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Onboarding
{
	public class StaticDataResponse
	{
		public IDictionary<string, List<StaticData>> StaticData { get; set; }
	}

	public class RadioCollection
	{
		public int Id { get; set; }

		public string Description { get; set; }

		public bool IsSelected { get; set; }
	}

	public class StaticData
	{
		/// <summary>
		/// Has no key attribute, so it is read and written as "IndustryId".
		/// </summary>
		public string IndustryId { get; set; }

		[JsonProperty("id")]
		public string Id { get; set; }

		/// <summary>
		/// With DefaultValueHandling.Ignore, a null value is left out when serialized instead of
		/// being written as null.
		/// </summary>
		[JsonProperty("description", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Description { get; set; }

		[JsonProperty("name", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Name { get; set; }

		[JsonProperty("isoCode", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string IsoCode { get; set; }

		[JsonIgnore]
		public bool IsSelected { get; set; }

		/// <summary>
		/// The text a picker shows for the entry.
		/// </summary>
		[JsonIgnore]
		public string Text => Description;

		#region Skill
		public List<SearchJob.Skill> LoadSkill { get; set; }

		#endregion

		public override string ToString()
		{
			return this.Description;
		}
	}
}
