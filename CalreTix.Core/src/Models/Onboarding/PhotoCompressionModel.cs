/*
 * Describes one photo compression choice: its quality, size and pixel dimensions.
 */
namespace CalreTix.Core.Models.Onboarding
{
    public class PhotoCompressionModel
    {
        public string Name { get; set; }
        public string QualitySize { get; set; }
        public int CompressionQuality { get; set; }
        public int PhotoSize { get; set; }
        public int PixelWidth { get; set; }
        public int PixelHeight { get; set; }

        public override string ToString()
        {
            // Returning Name makes any control that shows items through ToString display the
            // choice's name.
            return Name;
        }
    }
}
