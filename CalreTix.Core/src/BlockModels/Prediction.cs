/*
 * Plain data classes whose lower-case property names match the JSON fields of a Google Places
 * autocomplete response. GooglePrediction holds the status and the list of predictions. Each
 * Prediction carries its description, ids, matched ranges, split main and secondary text, terms
 * and types.
 */
using System.Collections.Generic;

namespace CalreTix.Core.BlockModels
{
	public class Prediction
	{
        public string description { get; set; }
        public List<MatchedSubstring> matched_substrings { get; set; }
        public string place_id { get; set; }
        public string reference { get; set; }
        public StructuredFormatting structured_formatting { get; set; }
        public List<Term> terms { get; set; }
        public List<string> types { get; set; }
    }

    public class GooglePrediction
    {
        public List<Prediction> predictions { get; set; }
        public string status { get; set; }
    }
    public class StructuredFormatting
    {
        public string main_text { get; set; }
        public List<MainTextMatchedSubstring> main_text_matched_substrings { get; set; }
        public string secondary_text { get; set; }
    }

    public class Term
    {
        /// <summary>
        /// Position in the description text where this term's value starts.
        /// </summary>
        public int offset { get; set; }
        public string value { get; set; }
    }

}
