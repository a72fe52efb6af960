/*
 * Holds display data for one feature cell: its index, image resource, header and description text,
 * plus two flags for link state and image visibility.
 */
namespace CalreTix.BusinessLogic.Models.Profile
{
    public class SelmeTecFeatureModel
    {
        public int FeatureIndex { get; set; }
        public string ImageResource { get; set; }
        public string CellHeader { get; set; }
        public string CellDescription { get; set; }
        public bool IsAccountUnlinked { get; set; }
        public bool IsNavigationImageVisible { get; set; }
    }
}
