/*
 * Models the screening questions for a job. JobQuestionsResponse wraps a status, a message and the
 * question list, which sits under the data key. QuestionAnswer pairs a question's text with the
 * answer given. Several question fields are typed object, so they hold whatever JSON token
 * arrives.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.SearchJob
{
    public class ScreenQuestionModel
    {
        [JsonProperty("questionId")]
        public int QuestionId { get; set; }
        [JsonProperty("questionType")]
        public object QuestionType { get; set; }
        /// <summary>
        /// Mandatory and AutomaticRejection are strings, not bools, so callers must compare text
        /// values.
        /// </summary>
        [JsonProperty("mandatory")]
        public string Mandatory { get; set; }
        [JsonProperty("sortOrder")]
        public string SortOrder { get; set; }
        [JsonProperty("industry")]
        public object Industry { get; set; }
        [JsonProperty("editType")]
        public string EditType { get; set; }
        [JsonProperty("question")]
        public string Question { get; set; }
        [JsonProperty("sectionHeading")]
        public object SectionHeading { get; set; }
        [JsonProperty("listofAnswers")]
        public List<string> ListOfAnswers { get; set; }
        [JsonProperty("expectedAnswer")]
        public string ExpectedAnswer { get; set; }
        [JsonProperty("automaticRejection")]
        public string AutomaticRejection { get; set; }
        [JsonProperty("score")]
        public int Score { get; set; }
    }

    public class JobQuestionsResponse
    {
        [JsonProperty("status")]
        public int Status { get; set; }
        [JsonProperty("message")]
        public object Message { get; set; }
        [JsonProperty("data")]
        public List<ScreenQuestionModel> ScreenQuestionModels { get; set; }
    }

    public class QuestionAnswer
    {
        [JsonProperty("question")]
        public string Question { get; set; }
        [JsonProperty("answer")]
        public string Answer { get; set; }
        /// <summary>
        /// JsonIgnore keeps this flag out of the JSON in both directions, so it stays false unless
        /// code sets it.
        /// </summary>
        [JsonIgnore]
        public bool IsMandatory { get; set; }
    }
}
