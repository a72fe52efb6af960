/*
 * Plain holder for an onboarding card: its child index, header text, block model and a
 * descendant-added flag.
 */
using CalreTix.Core.BlockModels;

namespace CalreTix.Core.Models.Onboarding
{
    public class CardViewModel
    {
        public int ChildIndex{ get; set; }

        public string CardviewHeader { get; set; }

        public BaseBlockModel BindableModel { get; set; }

        public bool IsDescendentAdded { get; set; }
    }
}
