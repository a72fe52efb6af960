/*
 * Width and Heigth pair in whole units, set by the constructor and settable afterwards.
 */
namespace CalreTix.Core.Models
{
    public class SizeModel
    {
        public SizeModel(int width, int height)
        {
            Width = width;
            Heigth = height;
        }
        public int Width { get; set; }
        public int Heigth { get; set; }
    }
}
