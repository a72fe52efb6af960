/*
 * Carries the data for deleting a card: its key-value pairs, the owning block model and a dialog
 * message.
 */
using CalreTix.Core.BlockModels;

namespace CalreTix.Core.Models.Parameters
{
    public class CardViewDeleteParameterModel
    {
        public CardViewDeleteParameterModel(Dictionary<string, string> keyValuePairs, BaseBlockModel bindableModel)
        {
            KeyValuePairs = keyValuePairs;
            BindableModel = bindableModel;
        }
        public Dictionary<string, string> KeyValuePairs { get; set; }

        public BaseBlockModel BindableModel { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public string DialogMessage { get; set; }
    }
}
