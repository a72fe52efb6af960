/*
 * Pairs two card strings, both set through the constructor and freely settable afterwards.
 */
namespace CalreTix.Core.Models.Parameters
{
    public class CardViewItemParameterModel
    {
        public CardViewItemParameterModel(string cardItem1, string cardItem2)
        {
            CardItem1 = cardItem1;
            CardItem2 = cardItem2;
        }

        public string CardItem1 { get; set; }

        public string CardItem2 { get; set; }
    }
}
