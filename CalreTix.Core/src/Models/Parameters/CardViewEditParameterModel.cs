/*
 * Carries a card's key-value pairs, its row number and the base window block model to an edit
 * step.
 */
using CalreTix.Core.BlockModels;

namespace CalreTix.Core.Models.Parameters
{
    public class CardViewEditParameterModel
    {
        public CardViewEditParameterModel(Dictionary<string, string> keyValuePairs, int row, BaseBlockModel baseWindowBindableModel)
        {
            KeyValuePairs = keyValuePairs;
            Row = row;
            BaseWindowBindableModel = baseWindowBindableModel;
        }
        public Dictionary<string, string> KeyValuePairs { get; set; }

        /// <summary>
        /// Row is stored as given; nothing here checks its range.
        /// </summary>
        public int Row { get; set; }

        public BaseBlockModel BaseWindowBindableModel { get; set; }
    }
}
